using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BraroVo.Helper;

/// <summary>
/// Reads and writes TimeSpan as its constant text form, e.g. "01:30:00" or "1.02:00:00".
/// </summary>
public class TimeSpanConverter : JsonConverter<TimeSpan>
{
    public override TimeSpan Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        => TimeSpan.Parse(reader.GetString()!, CultureInfo.InvariantCulture);

    public override void Write(Utf8JsonWriter writer, TimeSpan value, JsonSerializerOptions options)
        => writer.WriteStringValue(value.ToString("c", CultureInfo.InvariantCulture));
}
