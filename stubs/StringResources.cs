// Stand-in for the program's hidden string store. The real store is not part of this source; this
// one decodes nothing and gives each id back as its own number in invariant text, so that
// acq(-798634445) is "-798634445". Names that the code gives only through it are these texts.
using System.Globalization;

internal static class StringResources
{
    public static string acq(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }

    public static string GetString(int id)
    {
        return acq(id);
    }
}
