using System.Text.Json;
using System.Text.Json.Serialization;

namespace Takina.Infrastructure.Shared.JsonSerialize;

/// <summary>
/// Reads the numbered catalogue files: camelCase names, thumbnail types by name.
/// </summary>
public static class CatalogJsonSerializeDefine
{
    public static readonly JsonSerializerOptions SerializerOptions = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter() }
    };
}
