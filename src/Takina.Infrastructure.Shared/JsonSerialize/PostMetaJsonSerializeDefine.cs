using System.Text.Json;
using System.Text.Json.Serialization;

namespace Takina.Infrastructure.Shared.JsonSerialize;

/// <summary>
/// Reads a post's meta.json: camelCase names, cover types by name.
/// </summary>
public static class PostMetaJsonSerializeDefine
{
    public static readonly JsonSerializerOptions SerializerOptions = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter() }
    };
}
