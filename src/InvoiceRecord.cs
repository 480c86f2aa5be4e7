/*
 * Carries one document's values as plain get/set properties over private fields, with no
 * validation, defaults or logic. Whatever a caller assigns, including null strings, is returned
 * unchanged.
 */
using System;

internal sealed class InvoiceRecord
{
    private DateTime datumVystaveni;

    private string popis;

    private int moduleType;

    private int moduleID;

    private int moduleYear;

    private decimal cenaCelkemSDPH;

    private string cisloDokladu;

    private string mena;

    private string odbDodNazev;

    /// <summary>
    /// Stored as given, so the value keeps any time of day and its DateTimeKind.
    /// </summary>
    public DateTime DatumVystaveni
    {
        get
        {
            return datumVystaveni;
        }
        set
        {
            datumVystaveni = value;
        }
    }

    public string Popis
    {
        get
        {
            return popis;
        }
        set
        {
            popis = value;
        }
    }

    public int ModuleType
    {
        get
        {
            return moduleType;
        }
        set
        {
            moduleType = value;
        }
    }

    public int ModuleID
    {
        get
        {
            return moduleID;
        }
        set
        {
            moduleID = value;
        }
    }

    public int ModuleYear
    {
        get
        {
            return moduleYear;
        }
        set
        {
            moduleYear = value;
        }
    }

    /// <summary>
    /// A decimal, so the amount keeps its exact decimal digits without binary rounding.
    /// </summary>
    public decimal CenaCelkemSDPH
    {
        get
        {
            return cenaCelkemSDPH;
        }
        set
        {
            cenaCelkemSDPH = value;
        }
    }

    public string CisloDokladu
    {
        get
        {
            return cisloDokladu;
        }
        set
        {
            cisloDokladu = value;
        }
    }

    public string Mena
    {
        get
        {
            return mena;
        }
        set
        {
            mena = value;
        }
    }

    public string OdbDodNazev
    {
        get
        {
            return odbDodNazev;
        }
        set
        {
            odbDodNazev = value;
        }
    }
}
