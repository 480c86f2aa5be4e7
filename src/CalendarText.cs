using System.Globalization;

/// <summary>
/// Calendar texts for the reports.
/// </summary>
internal static class CalendarText
{
    internal static class Month
    {
        /// <summary>
        /// The name of a month from 1 to 12 in the current culture.
        /// </summary>
        public static string GetName(int month)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);
        }
    }
}
