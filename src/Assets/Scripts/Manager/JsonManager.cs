/*
 * Converts objects to and from JSON with System.Text.Json, including public fields as well as
 * properties.
 */
using System.Text.Json;

/// <summary>
/// Json 读写
/// </summary>
public static class JsonManager
{
    #region Fields
    private static readonly JsonSerializerOptions m_Options = new JsonSerializerOptions { IncludeFields = true };
    #endregion

    #region Public Methods
    public static T FromJson<T>(string json)
    {
        return JsonSerializer.Deserialize<T>(json, m_Options);
    }

    public static string ToJson(object obj)
    {
        // Serializing by the runtime type keeps members of derived classes; a null object becomes
        // the JSON text null.
        return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), m_Options);
    }
    #endregion
}
