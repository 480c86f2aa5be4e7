/*
 * Parses formulas of codes joined by "+" and "-" (asterisks removed first) and sums, for each
 * array slot, the values that a product table holds for those codes. The constructor sizes four
 * parallel arrays to capacity + 1 slots. ApplyFormula clears the arrays, has ParseFormula split
 * the formula into one item per code per slot, and adds or subtracts each item into its slot.
 * ParseFormula gets each item's numbers from GetProductValues, which looks codes up after
 * NormalizeCode pads them. ValidateFormula parses with Guid.Empty, so it checks only characters
 * and code shapes, never the table, and records the first problem in the error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

internal sealed class FormulaCalculator
{
    /// <summary>
    /// Supplies the engine session whose GetAccountLength() sets the code length used by
    /// validation, padding and the lookup pattern.
    /// </summary>
    AppContext _context;
    /// <summary>
    /// Filtered with DataTable.Select on the product id column "cguidradap" and a code column;
    /// GetProductValues reads only the first matching row.
    /// </summary>
    DataTable _productTable;
    /// <summary>
    /// Read once by InitializeArrays; changing it afterwards does not resize the arrays.
    /// </summary>
    int _capacity;

    /// <summary>
    /// Parallel arrays indexed by slot; ApplyFormula and ParseFormula take the slot count from the
    /// amounts array's length, so the other three must be at least as long.
    /// </summary>
    decimal[] _amounts;
    decimal[] _weights;
    decimal[] _volumes;
    string[] _labels;

    /// <summary>
    /// Set only on a failed ValidateFormula and not cleared by a later success, so read it only
    /// after a false result.
    /// </summary>
    string _errorMessage;

    public FormulaCalculator(AppContext context, DataTable productTable, int capacity)
    {
        this.SetContext(context);
        this.SetProductTable(productTable);
        this.SetCapacity(capacity);
        InitializeArrays();
    }

    public AppContext GetContext()
    {
        return _context;
    }
    public void SetContext(AppContext context)
    {
        _context = context;
    }
    public DataTable GetProductTable()
    {
        return _productTable;
    }
    public void SetProductTable(DataTable productTable)
    {
        _productTable = productTable;
    }

    public int GetCapacity()
    {
        return _capacity;
    }
    public void SetCapacity(int capacity)
    {
        _capacity = capacity;
    }

    public decimal[] GetAmounts()
    {
        return _amounts;
    }
    public void SetAmounts(decimal[] amounts)
    {
        _amounts = amounts;
    }

    public decimal[] GetWeights()
    {
        return _weights;
    }
    public void SetWeights(decimal[] weights)
    {
        _weights = weights;
    }

    public decimal[] GetVolumes()
    {
        return _volumes;
    }
    public void SetVolumes(decimal[] volumes)
    {
        _volumes = volumes;
    }

    public string[] GetLabels()
    {
        return _labels;
    }
    public void SetLabels(string[] labels)
    {
        _labels = labels;
    }

    public string GetErrorMessage()
    {
        return _errorMessage;
    }
    private void SetErrorMessage(string errorMessage)
    {
        _errorMessage = errorMessage;
    }

    /// <summary>
    /// Slot 0 collects the three quantity columns; each higher slot collects only its own amount
    /// column, so its weight and volume stay 0. For "A-B" with A's slot-0 amount 5 and B's 2,
    /// amounts[0] ends at 5 - 2 = 3. Always returns true.
    /// </summary>
    public bool ApplyFormula(string formula, Guid productId)
    {
        // The reset is needed because the label format appends to the previous label and the
        // arrays add to their old values.
        for (int i = 0; i <= GetAmounts().Length - 1; i++)
        {
            GetAmounts()[i] = 0;
            GetWeights()[i] = 0;
            GetVolumes()[i] = 0;
            GetLabels()[i] = string.Empty;
        }

        // Asterisks are dropped before parsing, so they never reach a code or a table lookup.
        string cleanFormula = formula.Replace("*", string.Empty);
        List<InvoiceSummary> items = ParseFormula(cleanFormula, productId);
        foreach (InvoiceSummary item in items)
        {
            switch (item.GetOperation())
            {
                case "+":
                    GetAmounts()[item.GetIndex()] = GetAmounts()[item.GetIndex()] + item.GetAmount();
                    GetWeights()[item.GetIndex()] = GetWeights()[item.GetIndex()] + item.GetWeight();
                    GetVolumes()[item.GetIndex()] = GetVolumes()[item.GetIndex()] + item.GetVolume();
                    break;
                case "-":
                    GetAmounts()[item.GetIndex()] = GetAmounts()[item.GetIndex()] - item.GetAmount();
                    GetWeights()[item.GetIndex()] = GetWeights()[item.GetIndex()] - item.GetWeight();
                    GetVolumes()[item.GetIndex()] = GetVolumes()[item.GetIndex()] - item.GetVolume();
                    break;
                // ParseFormula only produces "+" or "-" as operations, so this branch adds nothing
                // for its output.
                default:
                    break;
            }
            // The label joins the previous label, the operation and the amount. The operation is
            // left out while the label is still empty, so a slot's first term carries no sign.
            GetLabels()[item.GetIndex()] = string.Format(StringResources.acq(-798622482), GetLabels()[item.GetIndex()], string.IsNullOrEmpty(GetLabels()[item.GetIndex()]) ? string.Empty : item.GetOperation(), item.GetAmount().ToString());
        }
        return true;
    }

    /// <summary>
    /// Checks every character first, then every parsed code, and returns false at the first failure
    /// after setting a Czech error message. With Guid.Empty no product values are read.
    /// </summary>
    public bool ValidateFormula(string formula)
    {
        string cleanFormula = formula.Replace("*", string.Empty);
        string[] allowedCharacters = new string[]
        {
            StringResources.acq(-798634493),
            StringResources.acq(-798634437),
            StringResources.acq(-798641804),
            StringResources.acq(-798641812),
            StringResources.acq(-798641820),
            StringResources.acq(-798641764),
            StringResources.acq(-798641772),
            StringResources.acq(-798641780),
            StringResources.acq(-798641788),
            StringResources.acq(-798641732),
            "+",
            "-",
            StringResources.acq(-798635460),
            StringResources.acq(-798627908),
            StringResources.acq(-798653174)
        };
        for (int i = 0; i < cleanFormula.Length; i++)
        {
            char character = cleanFormula[i];

            // The character is upper-cased before the lookup, so a lowercase letter passes when
            // its uppercase form is in the list.
            if (allowedCharacters.Contains(character.ToString().ToUpper()))
            {
                continue;
            }
            this.SetErrorMessage(string.Format("{0} obsahuje neplatný znak!", character.ToString()));
            return false;
        }

        // Each code comes back once per slot, so the same code is checked capacity + 1 times with
        // the same outcome.
        List<InvoiceSummary> items = ParseFormula(cleanFormula, Guid.Empty);
        foreach (InvoiceSummary item in items)
        {
            // An empty code comes from a leading or trailing operator or two operators in a row.
            // For example, "+A" yields an empty code before the "+".
            if (string.IsNullOrEmpty(item.GetCode()))
            {
                this.SetErrorMessage("kod nemůže být prázdný");
                return false;
            }

            char[] codeCharacters = item.GetCode().ToCharArray();
            if (codeCharacters.Count(IsAsterisk) > 1)
            {
                this.SetErrorMessage(string.Format("kód {0} obsahuje více než jednu hvězdičku!", item.GetCode()));
                return false;
            }
            if (item.GetCode() == StringResources.acq(-798635460))
            {
                this.SetErrorMessage(string.Format("kód {0} nemůže být pouze pomlčka!", item.GetCode()));
                return false;
            }
            // A code with this marker must end with the marker and have at most 3 other
            // characters.
            if (item.GetCode().Contains(StringResources.acq(-798635460)))
            {
                if (!item.GetCode().EndsWith(StringResources.acq(-798635460)))
                {
                    this.SetErrorMessage(string.Format("kód {0} obsahuje pomlčku, která není na konci!", item.GetCode()));
                    return false;
                }
                if (item.GetCode().Replace(StringResources.acq(-798635460), string.Empty).Length > 3)
                {
                    this.SetErrorMessage(string.Format("kód {0} obsahuje pomlčku s počtem čísel větším než 3!", item.GetCode()));
                    return false;
                }
            }
            // Codes containing either of the two special strings, which GetProductValues looks up
            // differently, must be exactly one character long.
            if (item.GetCode().ToUpper().Contains(StringResources.acq(-798627908)) || item.GetCode().ToUpper().Contains(StringResources.acq(-798653174)))
            {
                if (item.GetCode().Length > 1)
                {
                    this.SetErrorMessage(string.Format("kód {0} nemůže přesahovat znak * nebo přesahovat jeden znak při praměru NAKUP nebo názvu SOUC!", item.GetCode()));
                    return false;
                }
            }
            // A code that is a bare "+" or "-" skips the length limit.
            if (item.GetCode() != "+" && item.GetCode() != "-")
            {
                // The length limit is 3 plus GetAccountLength(); for example, GetAccountLength() of
                // 2 allows codes of up to 5 characters.
                int maxLength = 3 + this.GetContext().GetEngineSession().GetAccountLength();
                if (item.GetCode().Length > maxLength)
                {
                    this.SetErrorMessage(string.Format("kód {0} přesahuje délku {1}!", item.GetCode(), maxLength));
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// The first code gets the operation "+", and each later code gets the operator that precedes
    /// it. For every code, one item is produced per slot from 0 to the array length minus 1. With
    /// capacity 1, "A-B" gives four items: A with "+" at slots 0 and 1, then B with "-" at slots 0
    /// and 1.
    /// </summary>
    private List<InvoiceSummary> ParseFormula(string formula, Guid productId)
    {
        string code;
        int index;

        List<InvoiceSummary> items = new List<InvoiceSummary>();
        code = string.Empty;
        string operation = "+";
        decimal amount = 0;
        decimal weight = 0;
        decimal volume = 0;

        foreach (char character in formula)
        {
            switch (character)
            {
                case '+':
                case '-':
                    // The code collected so far is flushed with the old operation before the new
                    // operator replaces it.
                    for (index = 0; index <= GetAmounts().Length - 1; index++)
                    {
                        this.GetProductValues(code, index, productId, out amount, out weight, out volume);
                        items.Add(new InvoiceSummary(amount, weight, volume, operation, index, code));
                    }

                    operation = character.ToString();
                    code = string.Empty;

                    break;
                default:
                    code += character.ToString();
                    break;
            }
        }
        // Flushes the last code, even when it is empty. An empty formula therefore still yields
        // one empty-code item per slot.
        for (int j = 0; j <= GetAmounts().Length - 1; j++)
        {
            this.GetProductValues(code, j, productId, out amount, out weight, out volume);
            items.Add(new InvoiceSummary(amount, weight, volume, operation, j, code));
        }

        return items;
    }

    /// <summary>
    /// Outputs stay 0 for Guid.Empty or when no row matches. Otherwise only rows[0] is read: slot 0
    /// reads three quantity columns, and any other slot reads the one amount column named with its
    /// index.
    /// </summary>
    private void GetProductValues(string code, int index, Guid productId, out decimal amount, out decimal weight, out decimal volume)
    {
        amount = 0;
        weight = 0;
        volume = 0;

        if (productId == Guid.Empty)
        {
            return;
        }

        string normalizedCode = this.NormalizeCode(code);
        System.Data.DataRow[] rows = null;

        if (normalizedCode.ToUpper() == StringResources.acq(-798627908) || normalizedCode.ToUpper() == StringResources.acq(-798653174))
        {
            // For the two special codes, the filter matches a run of 'x' characters AccountLength
            // + 3 long (for example "xxxxx" when the length is 2). The type column must be 0 for
            // the first special code and 1 for the second.
            rows = this.GetProductTable().Select(string.Format("cguidradap='{0}' AND cc_k_kodunecteny LIKE '{1}' AND cintertypkodu = {2}", productId.ToString(), new String('x', this.GetContext().GetEngineSession().GetAccountLength() + 3), normalizedCode.ToUpper() == StringResources.acq(-798627908) ? 0 : 1));
        }
        else
        {
            // Single quotes are doubled so that a quote in a code cannot end the filter's string
            // literal.
            rows = this.GetProductTable().Select(string.Format("cguidradap='{0}' AND cc_k_kodunecteny='{1}'", productId.ToString(), normalizedCode.Replace("'", "''")));
        }

        if (rows.Length > 0)
        {
            if (index == 0)
            {
                // These are direct decimal unboxings, so a DBNull or non-decimal cell throws
                // InvalidCastException.
                amount = (decimal)rows[0]["mint64nbcmnozstvivlsml"];
                weight = (decimal)rows[0]["mint64nbcmnozstvivlmlkacky"];
                volume = (decimal)rows[0]["mint64nbcmnozstvikacekpalet"];
                return;
            }

            // Slot 2, for example, reads column "mnint64delkaevcislardcobody2", so the table needs
            // one such column for each slot from 1 to capacity.
            amount = (decimal)rows[0][string.Format("mnint64delkaevcislardcobody{0}", index)];
            weight = 0;
            volume = 0;
        }
    }

    /// <summary>
    /// Pads codes to 3 plus GetAccountLength() characters: a dash code is padded with 'x' after
    /// removing the dash, others with '0'; with GetAccountLength() of 2, "12" becomes "12000" and
    /// "12-" becomes "12xxx".
    /// </summary>
    private string NormalizeCode(string code)
    {
        string result = code;

        // The special codes stay unpadded because GetProductValues matches them by pattern rather
        // than by exact code.
        if (result.ToUpper() == StringResources.acq(-798627908) || result.ToUpper() == StringResources.acq(-798653174))
        {
            return result;
        }

        // Padding with 'x' brings the code to full length, so the '0' padding below no longer
        // applies. Codes already at or over the target length are left unchanged.
        if (result.Contains(StringResources.acq(-798635460)))
        {
            result = result.Replace(StringResources.acq(-798635460), string.Empty);
            if (result.Length < 3 + this.GetContext().GetEngineSession().GetAccountLength())
            {
                result = string.Format("{0}{1}", result, new string('x', this.GetContext().GetEngineSession().GetAccountLength() + 3 - result.Length));
            }
        }

        if (result.Length < 3 + this.GetContext().GetEngineSession().GetAccountLength())
        {
            result = string.Format("{0}{1}", result, new string('0', this.GetContext().GetEngineSession().GetAccountLength() + 3 - result.Length));
        }

        return result;
    }


    /// <summary>
    /// Allocates capacity + 1 slots, so capacity 3 gives indexes 0 to 3. Labels start null until
    /// ApplyFormula sets them to empty.
    /// </summary>
    private void InitializeArrays()
    {
        SetAmounts(new decimal[GetCapacity() + 1]);
        SetWeights(new decimal[GetCapacity() + 1]);
        SetVolumes(new decimal[GetCapacity() + 1]);

        SetLabels(new string[GetCapacity() + 1]);

    }

    /// <summary>
    /// Used as the Count predicate in ValidateFormula.
    /// </summary>
    private static bool IsAsterisk(char character)
    {
        char current = character;
        return current == '*';
    }
}
