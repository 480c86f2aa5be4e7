/// <summary>
/// How the search terms of the invoice report must be found: any of them, all of them, or the
/// whole text as one phrase. Stored as a number in the settings.
/// </summary>
internal enum MatchMode
{
    Any = 0,
    All = 1,
    Phrase = 2
}
