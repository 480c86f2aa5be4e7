using System;
using System.Globalization;

/// <summary>
/// One value of a row, or of a filter or an entry. The engine gives every value as text, or none
/// for a null; the typed reads convert it, and a null reads as empty, zero or DateTime.MinValue.
/// </summary>
public sealed class FieldValue
{
    private static readonly string[] dateFormats = { "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm" };
    private static readonly string[] timeFormats = { @"hh\:mm\:ss", @"hh\:mm" };

    // 0 for null, 1 for text, 2 for a whole number.
    private readonly int kind;
    private readonly string text;

    internal FieldValue(int kind, string text)
    {
        this.kind = kind;
        this.text = text;
    }

    public static FieldValue FromText(string value)
    {
        return new FieldValue(value == null ? 0 : 1, value);
    }

    public static FieldValue FromInt(int value)
    {
        return new FieldValue(2, value.ToString(CultureInfo.InvariantCulture));
    }

    public string GetText()
    {
        return text ?? string.Empty;
    }

    /// <summary>
    /// A date; a number, such as a sum, reads the OLE Automation way, as days since 30 Dec 1899.
    /// </summary>
    public DateTime GetDate()
    {
        double days;
        if (string.IsNullOrEmpty(text))
        {
            return DateTime.MinValue;
        }
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out days))
        {
            return DateTime.FromOADate(days);
        }
        return DateTime.ParseExact(text, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
    }

    public decimal GetDecimal()
    {
        return string.IsNullOrEmpty(text) ? 0m : decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    public int GetInt()
    {
        return string.IsNullOrEmpty(text) ? 0 : (int)decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Whether the engine has no value here: true for a null.
    /// </summary>
    public bool IsNull()
    {
        return text == null;
    }

    /// <summary>
    /// A time of day, or the time part of a date and time.
    /// </summary>
    public TimeSpan GetTime()
    {
        if (string.IsNullOrEmpty(text))
        {
            return TimeSpan.Zero;
        }
        TimeSpan time;
        if (TimeSpan.TryParseExact(text, timeFormats, CultureInfo.InvariantCulture, out time))
        {
            return time;
        }
        return GetDate().TimeOfDay;
    }

    internal void Write(BinaryRecordWriter writer)
    {
        writer.Write(kind);
        if (kind != 0)
        {
            writer.Write(text);
        }
    }
}
