/// <summary>
/// Writes values, formulas and format indexes straight into the CellValue2 held by the base editor
/// as Cell, with akts set to the value kind and aktt to the payload. Plain strings are stored
/// through one CellStyleRef created in the constructor and reused by every string write, each write
/// setting its bjzw text. Formats become indexes through formulaContext.abxq.bcxe().afmd on write,
/// and ReadFormat builds a CellFormat7 from the stored index. Repositioning and loading do nothing,
/// and the shared-formula checks reject anything beyond a single cell by throwing FormulaException.
/// </summary>
internal class CellValueWriter : CellEditor
{
    private FormulaContext2 formulaContext;

    private CellStyleRef styleRef;

    internal CellValueWriter(Row axis, FormulaContext2 sheet, int index, CellValue2 attributes)
        : base(axis, index, attributes, false)
    {
        formulaContext = sheet;
        styleRef = new CellStyleRef(string.Empty, 1);
		styleRef.bjzy = -1;
    }

    internal override void Reposition()
    {
    }

    internal override void EnsureLoaded()
    {
    }

    internal override void AssignString(string value, CellValue2 attributes)
    {
        // Unlike SetStringValue this writes into the attributes passed in rather than into Cell,
        // but it stores the same shared styleRef.
        styleRef.bjzw = value;
        attributes.akts = ValueKind11.String;
        attributes.aktt = styleRef;
    }

    internal override void SetStringValue(string value)
    {
        styleRef.bjzw = value;
        this.Cell.akts = ValueKind11.String;
        this.Cell.aktt = styleRef;
    }

    internal override void SetTypedValue(ValueKind11 type, object data, bool isArrayFormula)
    {
        this.Cell.akts = type;
        this.Cell.aktt = data;
    }

    internal override void ApplyCellData(CellValue2 attributes, int index, bool isArrayFormula)
    {
        // Copying is skipped when the source is Cell itself, since the data is already there.
        if (attributes != this.Cell)
        {
            this.Cell.aktw(attributes, index);
        }
    }

    internal override void SetFormatIndex(int index)
    {
        this.Cell.aktr = index;
    }

    internal void WriteStyleIndex(int index)
    {
        this.Cell.aktw(index);
    }

    internal override void WriteFormat(CellFormat7 font, bool noLib)
    {
        if (font == null)
        {
            // A null format clears the style through SetStyleIndex with -1 instead of writing
            // aktr.
            this.SetStyleIndex(-1);
            return;
        }
        this.Cell.aktr = formulaContext.abxq.bcxe().afmd(font);
    }

    internal override CellFormat7 ReadFormat(bool noLib)
    {
        int fn1;
        CellFormat7 nf1 = new CellFormat7(formulaContext.abxq);
        fn1 = this.Cell.aktr;
        // When aktr is negative the index falls back to Row.GetLastColumn(Model.Data). If that
        // gives 15, aiet.omw on aktq is tried, and 15 is kept if omw is negative too. Example:
        // aktr -1, GetLastColumn 15, omw -2, so fn1 ends as 15.
        if (fn1 < 0)
        {
            fn1 = Row.GetLastColumn(Model.Data);
            if (fn1 == 15)
            {
                fn1 = Context.aiet.omw(this.Cell.aktq);
                if (fn1 < 0)
                {
                    fn1 = 15;
                }
            }
        }
        // The result is a new CellFormat7 filled through bmjm from the entry that afmd returns for
        // fn1.
        nf1.bmjm(formulaContext.abxq.bcxe().afmd(fn1), null);
        return nf1;
    }

    internal override void SetEmpty()
    {
        this.Cell.akts = ValueKind11.Null;
        this.Cell.aktt = null;
    }

    internal override void WriteFormula(FormulaCell2 f1)
    {
        this.Cell.akts = ValueKind11.Formula;
        this.Cell.aktt = f1;
    }

    internal override void ValidateRange(int r, int c)
    {
        // Only a 1-by-1 range passes; r=2, c=1 throws, as does r=1, c=3.
        if (r > 1 || c > 1)
        {
            throw new FormulaException(ErrorKind.Limitation, "Share formula row or col is too big.");
        }
    }

    internal override void PrepareWrite()
    {
        // This always throws, so any operation that calls PrepareWrite on this writer fails.
        throw new FormulaException(ErrorKind.Limitation, "Share formula range can not be deleted.");
    }
}
