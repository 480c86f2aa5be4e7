using System.Globalization;

/// <summary>
/// Calendar texts for the reports.
/// </summary>
internal static class ch
{
    internal static class ci
    {
        /// <summary>
        /// The name of a month from 1 to 12 in the current culture.
        /// </summary>
        public static string ya(int month)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);
        }
    }
}
