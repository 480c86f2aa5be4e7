using System;
using System.Collections.Generic;

internal sealed partial class ImportContext
{
    private void aph(AppContext appContext)
    {
        context = appContext;
    }

    private void aph(string source)
    {
        firstText = source;
    }

    public bool LoadSettings()
    {
        throw new NotImplementedException("ImportContext");
    }

    public string GetErrorMessage()
    {
        throw new NotImplementedException("ImportContext");
    }

    public string GetTitle()
    {
        throw new NotImplementedException("ImportContext");
    }

    public string GetDescription()
    {
        throw new NotImplementedException("ImportContext");
    }

    public int GetUnit()
    {
        throw new NotImplementedException("ImportContext");
    }

    public int GetYear()
    {
        throw new NotImplementedException("ImportContext");
    }

    public int GetOffset()
    {
        throw new NotImplementedException("ImportContext");
    }

    public string GetOffsetText()
    {
        throw new NotImplementedException("ImportContext");
    }

    public void GetPeriod(out DateTime start, out DateTime end)
    {
        throw new NotImplementedException("ImportContext");
    }

    public bool BuildReport(ReportController controller, out List<ImportRow> rows, out List<ImportEntry> entries, out List<ImportTotal> totals)
    {
        throw new NotImplementedException("ImportContext");
    }
}
