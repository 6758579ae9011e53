using BraroVo.Helper;
using Xunit;

namespace BraroVo.Tests;

public class ExtensionsTests
{
    [Theory]
    [InlineData("ABC1234", true)]
    [InlineData("ABC1D23", true)]
    [InlineData("AB12345", false)]
    [InlineData("ABC12D3", false)]
    public void PlateRuleAcceptsOldAndMercosulPlates(string plate, bool valid)
        => Assert.Equal(valid, Extensions.ValidPlate.IsMatch(plate));
}
