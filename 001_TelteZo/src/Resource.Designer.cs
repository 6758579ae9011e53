using _Microsoft.Android.Resource.Designer;

#nullable enable

namespace TelteZo;

public class Resource
    : ResourceConstant
{
}
