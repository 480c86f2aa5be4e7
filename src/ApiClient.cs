using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// A sectioned settings document in JSON, each section an object of keys and values. Its source is
/// a settings file's path, the document's own text, or empty for a new document.
/// </summary>
internal sealed class ApiClient
{
    private JObject document;
    private string finished;

    public ApiClient(string source, bool flag)
    {
        if (string.IsNullOrEmpty(source))
        {
            document = new JObject();
        }
        else if (source.TrimStart().StartsWith("{"))
        {
            document = JObject.Parse(source);
        }
        else
        {
            document = JObject.Parse(File.ReadAllText(source));
        }
    }

    public bool GetValue(string section, string key, bool defaultValue)
    {
        string text = Read(section, key);
        bool value;
        int number;
        if (bool.TryParse(text, out value))
        {
            return value;
        }
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
        {
            return number != 0;
        }
        return defaultValue;
    }

    public int GetValue(string section, string key, int defaultValue)
    {
        int value;
        return int.TryParse(Read(section, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public string GetValue(string section, string key, string defaultValue)
    {
        return Read(section, key) ?? defaultValue;
    }

    public void SetValue(string section, string key, string value, bool flag)
    {
        JObject values = document[section] as JObject;
        if (values == null)
        {
            values = new JObject();
            document[section] = values;
        }
        values[key] = value;
    }

    /// <summary>
    /// Completes the document; ToJson then gives its finished text.
    /// </summary>
    public void Finish()
    {
        finished = document.ToString(Formatting.None);
    }

    public string ToJson()
    {
        return finished ?? document.ToString(Formatting.None);
    }

    /// <summary>
    /// Releases the document.
    /// </summary>
    public void Close()
    {
        document = null;
    }

    /// <summary>
    /// A value as invariant text, or null when the section or the key is missing.
    /// </summary>
    private string Read(string section, string key)
    {
        JObject values = document[section] as JObject;
        JValue value = values == null ? null : values[key] as JValue;
        if (value == null || value.Value == null)
        {
            return null;
        }
        return Convert.ToString(value.Value, CultureInfo.InvariantCulture);
    }
}
