/*
 * Reads and edits one cell of a worksheet row. The constructors pull the cell's CellValue2 from
 * Model.Data, and most setters end in SetTypedValue or ApplyCellData, which compare old and new
 * payloads, log differences through RecordChange and write the record back to slot RowIndex.
 * Public members usually call Context.aifk(2) and Reposition first, and setters call
 * EnsureNotPartOfArray before replacing a formula. Formulas compile to token bytes held by
 * FormulaCell2 or FormulaCell4 objects registered in Context.aier, and the shared, array,
 * dynamic-array and table setters copy one token set across a range. Static helpers resolve
 * effective styles and lay formatted text out, and the last methods pack fields into long keys.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

#pragma warning disable 1591

/// <summary>
/// Editor over one cell that holds both a buffer slot and a working record, so the two must be
/// brought back in line (Reposition, EnsureLoaded or MoveToNextRow) before use. Several write
/// members are virtual, and ValidateRange and PrepareWrite are empty hooks here, so a derived
/// editor can intercept range setup and dynamic-array writes.
/// </summary>
internal class CellEditor
{
    /// <summary>
    /// Slot of this cell's record inside Model.Data, passed to Extract, SetItem, Store and Swap.
    /// Reposition and MoveToNextRow recompute it with FindRange, searching from the old slot for
    /// the record keyed by Cell.aktq. A negative value makes Reposition skip the lookup entirely.
    /// </summary>
    internal int RowIndex;
    /// <summary>
    /// Row that owns the cell. GetRow reports Model.Data.Capacity(), while RecordChange,
    /// PrepareArrayRange and newly created formulas use Model.GetCount() as the row.
    /// </summary>
    internal Row Model;
    /// <summary>
    /// Working record. akts holds the ValueKind11 kind and aktt the payload (a CellStyleRef for
    /// strings, a FormulaCell2 for formulas). aktr is the stored format index, with -1 for none,
    /// aktq is the value GetColumn returns, and aktv is read by GetValueBytes as an index plus one.
    /// </summary>
    internal CellValue2 Cell;
    /// <summary>
    /// Sheet of the owning row, fixed by both constructors from row.Sheet. String tables, the
    /// format table, the formula list aier and the workbook settings are all reached through it.
    /// </summary>
    [Tracked]
    internal readonly Worksheet2 Context;
    /// <summary>
    /// True when Extract handed back the very probe object the caller supplied, false when it
    /// returned an object of its own. Both constructors overwrite the initial true. When it is
    /// true, Reposition re-extracts into Cell after finding the slot, readers call Reposition
    /// before looking at Cell, and ApplyCellData mirrors the parts it changes into Cell.
    /// </summary>
    private bool isNew = true;

    /// <summary>
    /// Reads slot index by giving Extract a new probe with option 7. isNew is decided by reference:
    /// it is set only when that same probe object comes back.
    /// </summary>
    internal CellEditor(Row row, int index)
    {
        Model = row;
        Context = row.Sheet;
        RowIndex = index;
        CellValue2 probe = new CellValue2();
        Cell = Model.Data.Extract(index, probe, 7);
        isNew = (object)Cell == (object)probe;
    }

    /// <summary>
    /// Wraps a record the caller already holds, without calling Extract. The created flag states
    /// whether Reposition should refresh value from the buffer.
    /// </summary>
    internal CellEditor(Row row, int index, CellValue2 value, bool created)
    {
        Model = row;
        Context = row.Sheet;
        Cell = value;
        RowIndex = index;
        isNew = created;
    }

    /// <summary>
    /// Recomputes RowIndex with FindRange from the current slot and throws FormulaException when
    /// Count2() is negative or the record is not found. Unlike Reposition, it searches even when
    /// RowIndex is negative and never re-extracts Cell. The formula setters call it on the branch
    /// where isNew is false.
    /// </summary>
    internal virtual void MoveToNextRow()
    {
        if (Model.Data.Count2() < 0)
        {
            // The StringPool text is followed by the cell address, so the exception names the
            // cell.
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187750991) + GetAddressText());
        }
        RowIndex = Model.Data.FindRange((int)Cell.aktq, RowIndex);
        if (RowIndex < 0)
        {
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187751011) + GetAddressText());
        }
    }

    /// <summary>
    /// Finds this cell's slot again with FindRange keyed on Cell.aktq, starting from the old
    /// RowIndex. For a record flagged isNew it then re-extracts into the same Cell object. Most
    /// public members call this before touching Cell, and the two FormulaException cases of
    /// MoveToNextRow apply here too.
    /// </summary>
    internal virtual void Reposition()
    {
        if (Model.Data.Count2() < 0)
        {
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187750991) + GetAddressText());
        }
        if (RowIndex > -1)
        {
            RowIndex = Model.Data.FindRange((int)Cell.aktq, RowIndex);
            if (RowIndex < 0)
            {
                throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187751011) + GetAddressText());
            }
            if (isNew)
            {
                // Cell itself is passed as the probe, the same way the first constructor passes
                // its fresh probe.
                Cell = Model.Data.Extract(RowIndex, Cell, 7);
            }
        }
    }

    /// <summary>
    /// Refresh used by readers. A record flagged isNew is repositioned and re-extracted. A record
    /// owned by the buffer is used as it is, except that a negative Cell.aktr calls
    /// Model.Data.Clear().
    /// </summary>
    internal virtual void EnsureLoaded()
    {
        if (isNew)
        {
            Reposition();
            return;
        }
        if (Cell.aktr < 0)
        {
            Model.Data.Clear();
        }
    }

    /// <summary>
    /// Handles what the current payload holds outside the record before it is overwritten. A string
    /// reference is passed to bctj.zre, the call paired with the zrc in AssignString. A formula is
    /// logged and removed from Context.aier at its auqi slot, after EncodeSplitRoot when auqr()
    /// holds. Other kinds need nothing, and Cell itself is left for the caller to overwrite.
    /// </summary>
    internal void ReleaseCurrentValue()
    {
        ValueKind11 kind = Cell.akts;
        if (kind == ValueKind11.String)
        {
            Context.aihd().bctj.zre((CellStyleRef)Cell.aktt);
            return;
        }
        if (kind == ValueKind11.Formula)
        {
            FormulaCell2 formula = (FormulaCell2)Cell.aktt;
            if (formula.auqr())
            {
                PartitionEncoder.EncodeSplitRoot(Context, (FormulaCell4)(object)formula, Context.workbook.oph().CreateWriteStrategy());
            }
            // Logging happens before RemoveAt, while the formula still sits in Context.aier.
            RecordChange();
            Context.aier.RemoveAt(formula.auqi);
        }
    }

    /// <summary>
    /// Registers text through bctj.zrc and stores the returned reference as a String payload in
    /// target, which may be Cell or a scratch record. Nothing is written to the buffer here.
    /// </summary>
    internal virtual void AssignString(string text, CellValue2 target)
    {
        target.akts = ValueKind11.String;
        target.aktt = Context.aihd().bctj.zrc(text);
    }

    /// <summary>
    /// The order matters: the old payload is released before AssignString overwrites it, the record
    /// is written back to slot RowIndex, and only then is the change logged. No comparison is made,
    /// so SetText first rules out identical text.
    /// </summary>
    internal virtual void SetStringValue(string text)
    {
        ReleaseCurrentValue();
        AssignString(text, Cell);
        Model.Data.SetItem(RowIndex, Cell);
        RecordChange();
    }

    /// <summary>
    /// Central store for a kind and payload. It decides whether the visible value changes and logs
    /// through RecordChange if so, optionally releases the old payload, sets Cell.akts and
    /// Cell.aktt, and writes Cell to slot RowIndex. A formula is compared through its cached result
    /// (auqk kind, auql value): replacing the number 5 with a formula cached as Double 5 logs
    /// nothing, yet the formula is still stored. Callers pass release false when the old payload
    /// was already released or is reused, as WriteFormula does.
    /// </summary>
    internal virtual void SetTypedValue(ValueKind11 kind, object value, bool release)
    {
        if (Cell.akts == kind)
        {
            // Null over Null returns before any write, so neither a release nor SetItem happens.
            if (kind == ValueKind11.Null)
            {
                return;
            }
            // An equal payload of the same kind is also a full no-op. For formulas this is Equals
            // on the formula object itself.
            if (Cell.aktt.Equals(value))
            {
                return;
            }
            if (kind == ValueKind11.Formula)
            {
                FormulaCell2 oldFormula = (FormulaCell2)Cell.aktt;
                FormulaCell2 newFormula = (FormulaCell2)value;
                // Formula over formula logs only when the old formula already had a cached result
                // and the new one's result differs in kind or value. An old result of Null logs
                // nothing.
                if (oldFormula.auqk != ValueKind11.Null && (oldFormula.auqk != newFormula.auqk || !oldFormula.auql.Equals(newFormula.auql)))
                {
                    RecordChange();
                }
            }
            else
            {
                RecordChange();
            }
        }
        else if (kind == ValueKind11.Formula)
        {
            FormulaCell2 newFormula = (FormulaCell2)value;
            // A plain value replaced by a formula counts as a change when the formula's cached
            // kind differs from the stored kind, or when that cached result is not Null and its
            // value differs. Double 5 replaced by a formula cached as Double 7 logs a change;
            // replaced by one cached as Double 5, it does not.
            if (Cell.akts != newFormula.auqk || newFormula.auqk != ValueKind11.Null && !Cell.aktt.Equals(newFormula.auql))
            {
                RecordChange();
            }
        }
        else if (Cell.akts == ValueKind11.Formula)
        {
            FormulaCell2 oldFormula = (FormulaCell2)Cell.aktt;
            // A formula replaced by a plain value is the mirror case: the new kind and value are
            // compared with the formula's cached result.
            if (kind != oldFormula.auqk || kind != ValueKind11.Null && !oldFormula.auql.Equals(value))
            {
                RecordChange();
            }
        }
        else
        {
            // Different kinds with no formula involved always count as a change.
            RecordChange();
        }
        if (release)
        {
            ReleaseCurrentValue();
        }
        Cell.akts = kind;
        Cell.aktt = value;
        // The write happens even when nothing was logged, for example for a formula whose cached
        // result matches the old value.
        Model.Data.SetItem(RowIndex, Cell);
    }

    /// <summary>
    /// Boolean form of the comparison SetTypedValue makes. Against a stored formula, a difference
    /// needs a non-Null cached result that differs in kind or value. Otherwise the kinds must
    /// differ, or for a non-Null kind the payloads must be unequal.
    /// </summary>
    private bool ValueDiffers(ValueKind11 kind, object value)
    {
        if (Cell.akts == ValueKind11.Formula)
        {
            FormulaCell2 formula = (FormulaCell2)Cell.aktt;
            return formula.auqk != ValueKind11.Null && (formula.auqk != kind || !formula.auql.Equals(value));
        }
        return Cell.akts != kind || kind != ValueKind11.Null && !Cell.aktt.Equals(value);
    }

    /// <summary>
    /// Writes selected parts of data into slot RowIndex with Store(RowIndex, data, mask): bit 2
    /// covers the format index aktr and bit 4 the kind and payload. Parts that already match Cell
    /// are cleared from the mask, and an empty mask returns without touching the buffer. For
    /// example, mask 6 with an unchanged aktr but a new value becomes 4, logs one change and stores
    /// only the value. When isNew is set, the changed parts are mirrored into Cell.
    /// </summary>
    internal virtual void ApplyCellData(CellValue2 data, int mask, bool release)
    {
        if ((mask & 2) != 0)
        {
            if (data.aktr == Cell.aktr)
            {
                // -3 is ~2, so only the format bit is cleared.
                mask &= -3;
                if (mask == 0)
                {
                    return;
                }
            }
            else if (isNew)
            {
                Cell.aktr = data.aktr;
            }
        }
        if ((mask & 4) != 0)
        {
            // The payloads are compared only when the kinds match and the kind is not Null, so
            // Null over Null counts as equal.
            if (Cell.akts == data.akts && (data.akts == ValueKind11.Null || Cell.aktt.Equals(data.aktt)))
            {
                // -5 is ~4, clearing only the value bit.
                mask &= -5;
                if (mask == 0)
                {
                    return;
                }
            }
            else
            {
                // The value part changes here, so the old payload is released (when asked) and the
                // change is logged before Store overwrites the slot.
                if (release)
                {
                    ReleaseCurrentValue();
                }
                RecordChange();
                if (isNew)
                {
                    Cell.akts = data.akts;
                    Cell.aktt = data.aktt;
                }
            }
        }
        Model.Data.Store(RowIndex, data, mask);
    }

    /// <summary>
    /// Sets the stored format index without a range check and passes it to Model.Data.Swap for this
    /// slot. Public callers go through SetStyleIndex, which drops indexes that are not below the
    /// format table's afme() count.
    /// </summary>
    internal virtual void SetFormatIndex(int index)
    {
        Cell.aktr = index;
        Model.Data.Swap(RowIndex, index);
    }

    internal bool GetQuotePrefix()
    {
        return Cell.aktu;
    }

    /// <summary>
    /// Only string records are written back to the buffer. For other kinds the flag changes in Cell
    /// alone.
    /// </summary>
    internal void SetQuotePrefix(bool value)
    {
        Cell.aktu = value;
        if (Cell.akts == ValueKind11.String)
        {
            Model.Data.SetItem(RowIndex, Cell);
        }
    }

    /// <summary>
    /// Evaluates this cell's formula under options; a cell without a formula returns after
    /// repositioning. The context comes from the workbook cache when the CachedEvaluator layout
    /// flag is set, and is otherwise created here and disposed at the end. The cached branch
    /// returns after yvl(), so a cached context is never disposed.
    /// </summary>
    public void EnterFormula(CalculationOptions options)
    {
        Context.aifk(2);
        Reposition();
        if (Cell.akts != ValueKind11.Formula)
        {
            return;
        }
        EvalContext context;
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedEvaluator))
        {
            context = Context.workbook.opi().apmm.pta(options);
            context.aisw(Context.workbook);
        }
        else
        {
            context = new EvalContext(Context.workbook, ContextKind.Calculation, options);
        }
        FormulaCell2 formula = (FormulaCell2)Cell.aktt;
        // When aurd() holds, the formula's byte flag is seeded from the context's akqn() before
        // evaluation.
        if (formula.aurd())
        {
            formula.auqp(context.akqn());
        }
        context.akqh.ytk.bcwz();
        // Three exclusive set-ups. With akqh.ytu set, the formula flag is cleared and akqb is
        // raised for the duration of akqj. With options.caqu(), the akqh.ytk state receives a zero
        // byte. Otherwise only the formula flag is cleared.
        if (context.akqh.ytu)
        {
            context.akqh.ytk.bcwt();
            formula.auqp((byte)0);
            context.akqb = true;
        }
        else if (options.caqu())
        {
            context.akqh.ytk.bcvn((byte)0);
        }
        else
        {
            formula.auqp((byte)0);
        }
        context.akqj(formula);
        // akqb is reset whichever branch raised it, before the result is handed to akqh.yvj.
        context.akqb = false;
        context.akqh.yvj(context);
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedEvaluator))
        {
            context.akqh.yvl();
            return;
        }
        context.Dispose();
    }

    public Worksheet3 GetBook()
    {
        return Context.workbook;
    }

    /// <summary>
    /// Logs this cell to the journal of Context.aier, passing Model.GetCount() and Cell.aktq. This
    /// happens only when the setting reached through GetSettings().bspy().caid() is on and a
    /// journal exists; otherwise the edit goes unrecorded.
    /// </summary>
    private void RecordChange()
    {
        if (Context.aihd().bcwg().GetSettings().bspy().caid())
        {
            UndoLog log = Context.aier.Journal;
            if (log != null)
            {
                log.wfv(Model.GetCount(), (int)Cell.aktq);
            }
        }
    }

    /// <summary>
    /// Booleans are stored as the LocaleConstants.TrueValue or FalseValue objects, so setting the
    /// same value twice passes SetTypedValue's Equals check and changes nothing.
    /// </summary>
    public void SetBoolean(bool value)
    {
        Context.aifk(2);
        Reposition();
        EnsureNotPartOfArray();
        SetTypedValue(ValueKind11.Bool, value ? LocaleConstants.TrueValue : LocaleConstants.FalseValue, true);
    }

    /// <summary>
    /// NumericEncoder.StoreInteger writes its chosen kind and payload straight into Cell, so they
    /// are read out and the previous kind and payload are put back before SetTypedValue runs.
    /// Without that restore, the comparison would see the new value on both sides and log nothing.
    /// ReleaseCurrentValue would also see the new kind, and an old string or formula would not be
    /// released.
    /// </summary>
    public void SetInteger(int value)
    {
        Context.aifk(2);
        Reposition();
        EnsureNotPartOfArray();
        ValueKind11 oldKind = Cell.akts;
        object oldValue = Cell.aktt;
        NumericEncoder.StoreInteger((long)value, Cell);
        ValueKind11 newKind = Cell.akts;
        object newValue = Cell.aktt;
        Cell.akts = oldKind;
        Cell.aktt = oldValue;
        SetTypedValue(newKind, newValue, true);
    }

    /// <summary>
    /// NaN and both infinities are stored as an Error value built from code byte 42, not as a
    /// number. Finite values go through StoreNumber.
    /// </summary>
    public void SetNumber(double value)
    {
        Context.aifk(2);
        Reposition();
        EnsureNotPartOfArray();
        if (double.IsNaN(value) || double.IsInfinity(value))
        {
            SetTypedValue(ValueKind11.Error, ValueConverter.ByteToObject((byte)42), true);
            return;
        }
        StoreNumber(value);
    }

    /// <summary>
    /// For a record flagged isNew, the value is encoded by NumericEncoder.StoreDouble with the same
    /// save-and-restore step as SetInteger. For a record owned by the buffer, any value strictly
    /// between -2.2250738585072014e-308 and 2.2250738585072014e-308, such as 0.0 or -0.0, is stored
    /// as RK payload 2. Everything else is stored as a plain Double, so 1.5 stays Double 1.5.
    /// </summary>
    private void StoreNumber(double value)
    {
        if (isNew)
        {
            ValueKind11 oldKind = Cell.akts;
            object oldValue = Cell.aktt;
            NumericEncoder.StoreDouble(value, Cell);
            ValueKind11 newKind = Cell.akts;
            object newValue = Cell.aktt;
            Cell.akts = oldKind;
            Cell.aktt = oldValue;
            SetTypedValue(newKind, newValue, true);
            return;
        }
        if (value < 2.2250738585072014e-308 && value > -2.2250738585072014e-308)
        {
            SetTypedValue(ValueKind11.RK, 2, true);
            return;
        }
        SetTypedValue(ValueKind11.Double, value, true);
    }

    /// <summary>
    /// Wraps the parameterless Cell.aktw(). SetValueBytes consults it before storing bytes.
    /// </summary>
    internal bool HasValueFlag()
    {
        return Cell.aktw();
    }

    /// <summary>
    /// EnsureNotPartOfArray throws first when the formula here cannot be cleared on its own. Then
    /// Null is stored with release, so a string or formula payload goes through
    /// ReleaseCurrentValue.
    /// </summary>
    internal virtual void SetEmpty()
    {
        EnsureNotPartOfArray();
        SetTypedValue(ValueKind11.Null, null, true);
    }

    /// <summary>
    /// Stores text, optionally recognising numbers and dates. Null clears the cell, and parse false
    /// or empty text goes verbatim through SetText. Otherwise Condition.bryu() is tried first,
    /// yielding a number and a format from its token, then bryv(), whose record yields a date
    /// serial or a double; unmatched text falls back to SetText. With applyFormat, a parsed format
    /// that differs from the cell's format is stored together with the value; otherwise only the
    /// value changes.
    /// </summary>
    public void SetParsedText(string text, bool parse, bool applyFormat)
    {
        Context.aifk(2);
        if (text == null)
        {
            SetEmpty();
            return;
        }
        if (!parse || text == string.Empty)
        {
            SetText(text);
            return;
        }
        // The Condition reached through the workbook settings owns both recognisers. aahe(text)
        // returns non-null on a match, and the match is then read back through bsyw() or aahg().
        Condition condition = Context.aihd().bcwg().GetSettings().bsnp();
        string format = null;
        CellValue2 parsed = null;
        if (condition.bryu().aahe(text) != null)
        {
            NameToken token = condition.bryu().bsyw();
            // The parsed record is built with new CellValue2(Cell), and only its kind and payload
            // are then set by StoreParsedNumber.
            parsed = new CellValue2(Cell);
            NumericEncoder.StoreParsedNumber(token.GetDescription(), parsed);
            format = token.abds();
        }
        else if (condition.bryv().aahe(text) != null)
        {
            StyleRecord record = condition.bryv().aahg();
            if (record.GetCategory() == CellKind3.DateTime)
            {
                // A date outside the date system given by bryo() stays text and is not converted.
                if (!record.IsWithinDateSystem(condition.bryo()))
                {
                    SetText(text);
                    return;
                }
                parsed = new CellValue2(Cell);
                // DateConverter.ahun turns the DateTime into a number under the same bryo()
                // setting before it is encoded.
                NumericEncoder.StoreDouble(DateConverter.ahun((DateTime)record.abdq(), condition.bryo()), parsed);
            }
            else
            {
                parsed = new CellValue2(Cell);
                NumericEncoder.StoreDouble((double)record.abdq(), parsed);
            }
            format = record.abds();
        }
        else
        {
            SetText(text);
            return;
        }
        // Repositioning waits until parsing has succeeded, because every text fallback above goes
        // through SetText, which repositions by itself.
        Reposition();
        EnsureNotPartOfArray();
        if (applyFormat)
        {
            CellFormat7 style = BuildStyle(Context, Model, Cell, RowIndex, false);
            // String != compares contents, so an identical format string skips the style update
            // and only the value is stored.
            if (style.bmkz() != format)
            {
                style.bmjn(format);
                // The changed style becomes an index through afmd and is carried in parsed.aktr,
                // so ApplyCellData stores format and value together under mask 6 (bits 2 and 4).
                parsed.aktr = Context.aihd().bcxe().afmd(style);
                ApplyCellData(parsed, 6, true);
                return;
            }
        }
        SetTypedValue(parsed.akts, parsed.aktt, true);
    }

    public void SetTextWithParsing(string text, bool parse)
    {
        SetParsedText(text, parse, false);
    }

    /// <summary>
    /// Stores text as a string value. When bspx() is on and the text starts with an apostrophe, the
    /// apostrophe is dropped and the style flag bmkz(true) is set instead, so "'123" stores "123".
    /// Without the apostrophe, text that ErrorValue.Parse recognises becomes an Error value,
    /// identical text is a no-op, and anything else goes through SetStringValue. When bspl() is on,
    /// text longer than 32767 characters is rejected through ThrowInvalidName.
    /// </summary>
    public void SetText(string text)
    {
        Context.aifk(2);
        Reposition();
        EnsureNotPartOfArray();
        // Null clears the cell.
        if (text == null)
        {
            SetTypedValue(ValueKind11.Null, null, true);
            return;
        }
        CellFormat7 style;
        CellValue2 data;
        if (Context.aihd().bcwg().GetSettings().bspx() && text.Length > 0 && text[0] == '\'')
        {
            text = text.Substring(1);
            if (GetBook().oph().GetSettings().bspl())
            {
                // The length is checked after the apostrophe is removed, so the 32767 bound
                // applies to the stored text.
                if (text.Length > 32767)
                {
                    CellWriter2.ThrowInvalidName(GetAddressText());
                }
            }
            style = BuildStyle(Context, Model, Cell, RowIndex, false);
            // The same text is already stored. If the style already reports bmll(), nothing
            // changes; otherwise only a new style index with the flag set is stored.
            if (IsSameString(text, Cell))
            {
                if (style.bmll())
                {
                    return;
                }
                style.bmkz(true);
                SetFormatIndex(Context.aihd().bcxe().afmd(style));
                return;
            }
            // The style already carries the flag, so only the string needs replacing.
            if (style.bmll())
            {
                SetStringValue(text);
                return;
            }
            // Otherwise the text and the new style index go in together. The old payload is
            // released here, which is why ApplyCellData is called with release false.
            ReleaseCurrentValue();
            data = new CellValue2();
            AssignString(text, data);
            style.bmkz(true);
            data.aktr = Context.aihd().bcxe().afmd(style);
            ApplyCellData(data, 6, false);
            return;
        }
        if (GetBook().oph().GetSettings().bspl() && text.Length > 32767)
        {
            CellWriter2.ThrowInvalidName(GetAddressText());
        }
        // The error check comes before the sameness test, so text matching an error name is stored
        // as an Error even over a string with the same text.
        ErrorValue error = ErrorValue.Parse(text);
        if (error != null)
        {
            SetTypedValue(ValueKind11.Error, ValueConverter.ByteToObject(error.Code()), true);
            return;
        }
        if (IsSameString(text, Cell))
        {
            return;
        }
        SetStringValue(text);
    }

    /// <summary>
    /// True only when data holds a String whose reference is not IsBase() and whose bjzw text
    /// equals text. IsBase references, which other members cast to RelocatableSection, never count
    /// as the same, so writing their text back always goes through SetStringValue.
    /// </summary>
    private bool IsSameString(string text, CellValue2 data)
    {
        if (data.akts != ValueKind11.String)
        {
            return false;
        }
        CellStyleRef reference = (CellStyleRef)data.aktt;
        return !reference.IsBase() && reference.bjzw.Equals(text);
    }

    /// <summary>
    /// Converts value to a serial with DateConverter3.bbyy under the bsne() setting and stores it
    /// through StoreNumber. A negative serial is not stored as a number; the date is formatted by
    /// FormatDateText and registered as a string instead.
    /// </summary>
    public void SetDate(DateTime value)
    {
        Context.aifk(2);
        Reposition();
        EnsureNotPartOfArray();
        double serial = DateConverter3.bbyy(value, Context.aihd().bcwg().GetSettings().bsne());
        if (serial < 0d)
        {
            SetTypedValue(ValueKind11.String, Context.aihd().bctj.zrc(FormatDateText(value)), true);
            return;
        }
        StoreNumber(serial);
    }

    /// <summary>
    /// Uses the cell's own number format, with the bryx() render context, when the factory for it
    /// reports DateTime. Otherwise it falls back to DateTime.ToString() in the current culture.
    /// </summary>
    private string FormatDateText(DateTime value)
    {
        Condition condition = GetBook().oph().GetSettings().bsnp();
        IValueFactory factory = condition.bryl(GetCellStyle());
        if (factory.GetDefault() == FormatKind.DateTime)
        {
            return factory.CreateTyped(condition.bryx(), TypeCode.DateTime, value).GetText();
        }
        return value.ToString();
    }

    /// <summary>
    /// Converts the numeric value back to a DateTime with DateConverter3.bbyy under bsne(). A
    /// formula counts through a cached Double or RK result, and RK payloads are decoded with
    /// NumericEncoder.DecodeDouble first. A null payload or a Null kind throws one message. Any
    /// other kind, including a formula whose cached result is not numeric, reaches the final throw.
    /// </summary>
    public DateTime GetDate()
    {
        if (isNew)
        {
            Reposition();
        }
        if (Cell.aktt == null)
        {
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187751309) + GetAddressText());
        }
        switch (Cell.akts)
        {
            case ValueKind11.Formula:
                FormulaCell2 formula = (FormulaCell2)Cell.aktt;
                if (formula.auqk == ValueKind11.Double)
                {
                    return DateConverter3.bbyy((double)formula.auql, Context.aihd().bcwg().GetSettings().bsne());
                }
                if (formula.auqk == ValueKind11.RK)
                {
                    return DateConverter3.bbyy(NumericEncoder.DecodeDouble((int)formula.auql), Context.aihd().bcwg().GetSettings().bsne());
                }
                break;
            case ValueKind11.Double:
                return DateConverter3.bbyy((double)Cell.aktt, Context.aihd().bcwg().GetSettings().bsne());
            case ValueKind11.RK:
                return DateConverter3.bbyy(NumericEncoder.DecodeDouble((int)Cell.aktt), Context.aihd().bcwg().GetSettings().bsne());
            case ValueKind11.Null:
                throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187751309) + GetAddressText());
        }
        throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187751330) + GetAddressText());
    }

    /// <summary>
    /// Classifies value by its TypeCode through aktw on a fresh record. When aktw returns false, a
    /// Double kind goes to SetDate with aktt cast to DateTime, and a String goes to SetText, so
    /// those values get serial conversion or apostrophe, error and length handling. Any other
    /// result is stored directly. Null clears the cell.
    /// </summary>
    public void SetValue(object value)
    {
        if (value == null)
        {
            Context.aifk(2);
            Reposition();
            EnsureNotPartOfArray();
            SetTypedValue(ValueKind11.Null, null, true);
            return;
        }
        TypeCode code = Type.GetTypeCode(value.GetType());
        CellValue2 data = new CellValue2();
        if (!data.aktw(code, value, isNew))
        {
            if (data.akts == ValueKind11.Double)
            {
                SetDate((DateTime)data.aktt);
                return;
            }
            if (data.akts == ValueKind11.String)
            {
                SetText((string)data.aktt);
                return;
            }
        }
        Context.aifk(2);
        Reposition();
        EnsureNotPartOfArray();
        SetTypedValue(data.akts, data.aktt, true);
    }

    /// <summary>
    /// Row number as reported by Model.Data.Capacity(). Addresses, hash codes and neighbour lookups
    /// all use this value.
    /// </summary>
    public int GetRow()
    {
        return Model.Data.Capacity();
    }

    /// <summary>
    /// Column taken straight from Cell.aktq, with no repositioning.
    /// </summary>
    public int GetColumn()
    {
        return Cell.aktq;
    }

    /// <summary>
    /// Copies source's value and style, then adjusts a formula for a move along the row. Table
    /// formulas are re-entered from source's text, and column references are shifted through
    /// PayloadRouter.WriteBlock: copying from column 2 to column 5 passes column 5, offset 3 and
    /// source column 2, with every row argument 0. A formula for which kzm() holds also gets its
    /// bounds recomputed from source's bnmh() area, noting whether both cells share a sheet.
    /// </summary>
    internal void CopyAdjusted(CellEditor source, CopyContext copy)
    {
        CopyCellFrom(source, copy);
        if (source.HasFormula())
        {
            if (source.IsTableFormulaInternal())
            {
                SetFormulaText(source.GetFormulaText());
            }
            if (source.Cell.aktq != Cell.aktq)
            {
                FormulaCell2 formula = (FormulaCell2)Cell.aktt;
                PayloadRouter.WriteBlock(Context.aihd(), 0, 0, 0, (int)Cell.aktq, Cell.aktq - source.Cell.aktq, (int)source.Cell.aktq, formula.auqj, -1, -1, copy);
                if (formula.kzm())
                {
                    ((FormulaCell4)(object)formula).UpdateBounds(Context.workbook, (object)Context == (object)source.Context, ((DefinedName)(object)source.GetFormula()).bnmh(), GetRow(), (int)Cell.aktq, copy);
                }
            }
        }
    }

    /// <summary>
    /// Row counterpart of CopyAdjusted. After the copy, a formula is shifted by targetRow -
    /// sourceRow, which is 3 when copying from row 4 to row 7. The target must still hold a
    /// formula, because CopyCellFrom can store only a cached result. For a shared source, the
    /// master tokens are shifted too and its area is moved with RangeOps.TranslateSegment, which
    /// also receives rowCount.
    /// </summary>
    internal void CopyShiftedRows(CellEditor source, int rowCount, CopyContext copy)
    {
        CopyCellFrom(source, copy);
        if (source.Cell.akts == ValueKind11.Formula)
        {
            if (source.IsTableFormulaInternal())
            {
                SetFormulaText(source.GetFormulaText());
            }
            if (source.GetRow() != GetRow() && Cell.akts == ValueKind11.Formula)
            {
                int sourceRow = source.GetRow();
                int targetRow = GetRow();
                FormulaCell2 formula = (FormulaCell2)Cell.aktt;
                PayloadRouter.WriteBlock(Context.aihd(), targetRow, targetRow - sourceRow, sourceRow, 0, 0, 0, formula.auqj, -1, -1, copy);
                if (source.IsSharedFormula())
                {
                    PayloadRouter.WriteBlock(Context.aihd(), targetRow, targetRow - sourceRow, sourceRow, 0, 0, 0, ((FormulaCell4)(object)formula).GetTokens(), -1, -1, copy);
                    ((DefinedName)(object)formula).bnmh((CellRange6)RangeOps.TranslateSegment(((FormulaCell4)(object)source.GetFormula()).bnmh(), sourceRow, rowCount, targetRow));
                }
            }
        }
    }

    /// <summary>
    /// Public form of HasFormula that repositions a record flagged isNew first. The internal
    /// HasFormula reads Cell as it is.
    /// </summary>
    public bool IsFormulaCurrent()
    {
        if (isNew)
        {
            Reposition();
        }
        return Cell.akts == ValueKind11.Formula;
    }

    internal bool HasFormula()
    {
        return Cell.akts == ValueKind11.Formula;
    }

    /// <summary>
    /// Returns null for any cell without a formula, so callers can test and cast in one step.
    /// </summary>
    internal FormulaCell2 GetFormula()
    {
        if (Cell.akts != ValueKind11.Formula)
        {
            return null;
        }
        return (FormulaCell2)Cell.aktt;
    }

    /// <summary>
    /// Repositions a record flagged isNew, then fills a new ConversionState through FillSnapshot.
    /// </summary>
    internal ConversionState GetSnapshot()
    {
        if (isNew)
        {
            Reposition();
        }
        ConversionState state = new ConversionState();
        FillSnapshot(state);
        return state;
    }

    /// <summary>
    /// Lets Cell.aktw fill state, then relabels numbers as dates. A value from 0 up to, but not
    /// including, 2.958466e+06 in a cell whose style reports bmlr() becomes DateTime, with the
    /// number converted by DateConverter.ahun under bsne(). Negative numbers and numbers in other
    /// styles stay Number.
    /// </summary>
    internal void FillSnapshot(ConversionState state)
    {
        Cell.aktw(state);
        if (state.cbom() == CellKind3.Number)
        {
            double number = (double)state.cbon();
            if (number >= 0d)
            {
                if (number < 2.958466e+06 && GetCellStyle().bmlr())
                {
                    state.cbom(CellKind3.DateTime);
                    state.cbom((object)DateConverter.ahun(number, Context.aihd().bcwg().GetSettings().bsne()));
                }
            }
        }
    }

    /// <summary>
    /// A null payload reports Null whatever the kind; otherwise ClassifyValue decides.
    /// </summary>
    public CellKind3 GetValueType()
    {
        if (isNew)
        {
            Reposition();
        }
        if (Cell.aktt == null)
        {
            return CellKind3.Null;
        }
        return ClassifyValue(Cell.akts, Cell.aktt);
    }

    /// <summary>
    /// Maps a stored kind to CellKind3, looking through a formula to its cached result. Numbers
    /// become DateTime under the same rule as FillSnapshot, with RK payloads decoded first: a
    /// formula cached as Double 45000 in a style whose bmlr() holds is DateTime, while -1 in that
    /// style is Number. Kinds that are not listed give Unknown.
    /// </summary>
    private CellKind3 ClassifyValue(ValueKind11 kind, object value)
    {
        switch (kind)
        {
            case ValueKind11.Bool:
                return CellKind3.Boolean;
            case ValueKind11.Double:
                double number = (double)value;
                if (number >= 0d)
                {
                    if (number < 2.958466e+06 && GetCellStyle().bmlr())
                    {
                        return CellKind3.DateTime;
                    }
                }
                return CellKind3.Number;
            case ValueKind11.RK:
                double decoded = NumericEncoder.DecodeDouble((int)value);
                if (decoded >= 0d)
                {
                    if (decoded < 2.958466e+06 && GetCellStyle().bmlr())
                    {
                        return CellKind3.DateTime;
                    }
                }
                return CellKind3.Number;
            case ValueKind11.String:
                return CellKind3.String;
            case ValueKind11.Formula:
                FormulaCell2 formula = (FormulaCell2)value;
                return ClassifyValue(formula.auqk, formula.auql);
            case ValueKind11.Null:
                return CellKind3.Null;
            case ValueKind11.Error:
                return CellKind3.Error;
            default:
                return CellKind3.Unknown;
        }
    }

    /// <summary>
    /// Returns the reference's bjzy, or -1 when the payload is not a CellStyleRef.
    /// </summary>
    internal int GetStringIndex()
    {
        CellStyleRef reference = Cell.aktt as CellStyleRef;
        if (reference == null)
        {
            return -1;
        }
        return reference.bjzy;
    }

    /// <summary>
    /// Both address members format GetRow() and Cell.aktq through the same DateConverter3.bbyy
    /// overload; the internal one feeds exception messages.
    /// </summary>
    public string GetRelativeAddress()
    {
        return DateConverter3.bbyy(GetRow(), (int)Cell.aktq);
    }

    internal string GetAddressText()
    {
        return DateConverter3.bbyy(GetRow(), (int)Cell.aktq);
    }

    /// <summary>
    /// True for a stored Error and for a formula whose cached result is an Error.
    /// </summary>
    public bool IsError()
    {
        if (isNew)
        {
            Reposition();
        }
        if (Cell.akts == ValueKind11.Error)
        {
            return true;
        }
        if (Cell.akts != ValueKind11.Formula)
        {
            return false;
        }
        return ((FormulaCell2)Cell.aktt).auqk == ValueKind11.Error;
    }

    public bool HasExtendedValue()
    {
        if (isNew)
        {
            Reposition();
        }
        return Cell.akuc();
    }

    /// <summary>
    /// Text of the cell in one of four modes. None returns Cell.aktw(true, settings) directly,
    /// Formatted is GetEvaluatedText, and any other mode except Displayed is GetDisplayText.
    /// Displayed formats with table and rule styles and fits the text to the cell through the
    /// appender. In that mode an empty cell, or a formula without a cached result, gives an empty
    /// string unless opp() is set; with opp() set, GetInvariantText supplies the formula text.
    /// </summary>
    public string GetStringValue(DisplayMode mode)
    {
        if (mode == DisplayMode.None)
        {
            if (isNew)
            {
                Reposition();
            }
            return Cell.aktw(true, Context.aihd().bcwg().GetSettings());
        }
        if (mode == DisplayMode.Formatted)
        {
            return GetEvaluatedText();
        }
        if (mode == DisplayMode.Displayed)
        {
            EnsureLoaded();
            if (Cell.akts == ValueKind11.Null || Cell.akts == ValueKind11.Formula && !Context.workbook.opp() && ((FormulaCell2)Cell.aktt).auqk == ValueKind11.Null)
            {
                return string.Empty;
            }
            RangeContext range = new RangeContext(Context);
            range.aaqd(this);
            // Table styles and rule formats are layered onto range.aaqa here, so the style handed
            // to FormatValue below includes them.
            ApplyConditionalStyles(range, BorderFlags3.NumberFormat, -196609);
            string text;
            RenderContext3 render;
            char[] chars;
            CellValue2 value;
            ITextAppender appender = new er(Context, GetRow(), Cell.aktq, range.aaqa, range.aapz && range.aapw == 15);
            int fitted;
            // With opp() set, the culture-independent text is cut to as many characters as the
            // appender accepts: if AppendChars reports 4 for "123456", the result is "1234".
            if (GetBook().opp())
            {
                text = GetInvariantText();
                if (text.Length < 1)
                {
                    return text;
                }
                chars = text.ToCharArray();
                fitted = appender.AppendChars(chars);
                if (fitted < chars.Length)
                {
                    return new string(chars, 0, fitted);
                }
                return text;
            }
            render = new RenderContext3();
            Workbook book = Context.workbook.opi();
            render.aymu(book.GetSettings().bsns());
            render.aymu(appender);
            // The value from Cell.akua() is formatted with the workbook's bsns() settings. Fitting
            // is requested unless the value is a Double or RK in a style with bmkv() of 0 and no
            // format string.
            value = Cell.akua();
            return LayoutText(FormatValue(value, render, range.aaqa, Context), render.aymu(), range.aaqa, value.akts != ValueKind11.Double && value.akts != ValueKind11.RK || range.aaqa.bmkv() > 0 || !string.IsNullOrEmpty(range.aaqa.bmkz()));
        }
        return GetDisplayText();
    }

    /// <summary>
    /// Formatted text from GetRawText, using only the cell's stored style chain, with no table
    /// styles, rules or width fitting.
    /// </summary>
    public string GetDisplayText()
    {
        EnsureLoaded();
        return GetRawText();
    }

    /// <summary>
    /// Kept for older callers; the getter is the same as GetStringValue with DisplayMode.None.
    /// </summary>
    [Obsolete("Use GetStringValue(CellValueFormatStrategy) with CellValueFormatStrategy.None instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public string FormattedText
    {
        get
        {
            if (isNew)
            {
                Reposition();
            }
            return Cell.aktw(true, Context.aihd().bcwg().GetSettings());
        }
    }

    /// <summary>
    /// Formats through the static FormatCellText with this row's buffer, so the style comes from
    /// GetStyleFor's chain of cell, row, column and default.
    /// </summary>
    internal string GetRawText()
    {
        return FormatCellText(Context, Model.Data, Cell);
    }

    /// <summary>
    /// When the style has no format string and Condition.bryw returns a nonzero category for its
    /// bmkv(), that category is used. Everything else asks the factory from GetFormatInfo for its
    /// converter.
    /// </summary>
    public ValueType GetFormatCategory()
    {
        EnsureLoaded();
        CellFormat7 style = GetCellStyle();
        string format = style.bmkz();
        if (format == null || format == string.Empty)
        {
            ValueType category = Condition.bryw(style.bmkv());
            if (category != 0)
            {
                return category;
            }
        }
        return GetFormatInfo().GetConverter();
    }

    /// <summary>
    /// Returns the value factory for the cell's style. A conditional factory is narrowed to the
    /// section for the current value's TypeCode: Double as Double, RK as Int32, Bool as Boolean and
    /// anything else as String. A Null or Error value, or a narrowing that returns null, falls back
    /// to bryy().
    /// </summary>
    internal IValueFactory GetFormatInfo()
    {
        IValueFactory factory = GetBook().oph().GetSettings().bsnp().bryl(GetCellStyle());
        if (factory.GetDefault() == FormatKind.Conditional)
        {
            CellValue2 value = Cell.akua();
            TypeCode code;
            switch (value.akts)
            {
                case ValueKind11.Null:
                case ValueKind11.Error:
                    return GetBook().oph().GetSettings().bsnp().bryy();
                case ValueKind11.Double:
                    code = TypeCode.Double;
                    break;
                case ValueKind11.RK:
                    code = TypeCode.Int32;
                    break;
                case ValueKind11.Bool:
                    code = TypeCode.Boolean;
                    break;
                default:
                    code = TypeCode.String;
                    break;
            }
            factory = ((ConditionalNode)(object)factory).aidg((RenderContext3)null, code, value.aktt);
            if (factory == null)
            {
                return GetBook().oph().GetSettings().bsnp().bryy();
            }
        }
        return factory;
    }

    /// <summary>
    /// Formats the current value with the stored style chain from GetStyleFor and the given render
    /// context. Errors become their code text, mapped through render.aymv().yon when aymv() is not
    /// null. Null yields an empty MarkedText rather than null, unlike the static FormatValue.
    /// </summary>
    internal MarkedText FormatValue(RenderContext3 render)
    {
        CellValue2 value = Cell.akua();
        switch (value.akts)
        {
            case ValueKind11.Null:
                return new MarkedText();
            case ValueKind11.Error:
                MarkedText error = new MarkedText();
                error.SetText(FormatKind.Text, render.aymv() == null ? value.akue() : render.aymv().yon(value.akue()));
                return error;
            case ValueKind11.RK:
                return GetBook().oph().GetSettings().bsnp().bryl(GetStyleFor(Context, Model.Data, Cell)).CreateTyped(render, TypeCode.Int32, value.aktt);
            case ValueKind11.Double:
                return GetBook().oph().GetSettings().bsnp().bryl(GetStyleFor(Context, Model.Data, Cell)).CreateTyped(render, TypeCode.Double, value.aktt);
            case ValueKind11.Bool:
                return GetBook().oph().GetSettings().bsnp().bryl(GetStyleFor(Context, Model.Data, Cell)).CreateTyped(render, TypeCode.Boolean, value.aktt);
            case ValueKind11.String:
                return GetBook().oph().GetSettings().bsnp().bryl(GetStyleFor(Context, Model.Data, Cell)).CreateTyped(render, TypeCode.String, value.aktt);
            default:
                return GetBook().oph().GetSettings().bsnp().bryl(GetStyleFor(Context, Model.Data, Cell)).Create(render, value.aktt);
        }
    }

    /// <summary>
    /// Chooses the factory for the cell's format. With no format string and a bmkv() of 0 nothing
    /// is done; a nonzero bmkv() uses bryn; otherwise the format string is parsed by bryl.
    /// </summary>
    private bool ApplyPrecision(CellValue2 value)
    {
        CellFormat7 style = GetCellStyle();
        if (style.bmkz() == null || style.bmkz() == string.Empty)
        {
            if (style.bmkv() == 0)
            {
                return false;
            }
            return ApplyPrecision(GetBook().oph().GetSettings().bsnp().bryn(style.bmkv()), value);
        }
        return ApplyPrecision(GetBook().oph().GetSettings().bsnp().bryl(style.bmkz(), true), value);
    }

    /// <summary>
    /// Passes the numeric value through the factory's zmi when the format is Number, Currency,
    /// Percent or Scientific, and re-encodes the result with StoreDouble only when it differs. For
    /// a formula, the new number replaces the cached result and value becomes a Formula again
    /// around the same object. Returns true only when something changed; text, booleans and
    /// formulas with non-numeric results are left alone.
    /// </summary>
    private bool ApplyPrecision(IValueFactory factory, CellValue2 value)
    {
        FormatKind kind = factory.GetDefault();
        if (kind == FormatKind.Number || kind == FormatKind.Currency || kind == FormatKind.Percent || kind == FormatKind.Scientific)
        {
            FormulaCell2 formula = null;
            double number;
            switch (value.akts)
            {
                case ValueKind11.Double:
                    number = (double)value.aktt;
                    break;
                case ValueKind11.RK:
                    number = NumericEncoder.DecodeDouble((int)value.aktt);
                    break;
                case ValueKind11.Formula:
                    formula = (FormulaCell2)value.aktt;
                    if (formula.auqk == ValueKind11.Double)
                    {
                        number = (double)formula.auql;
                    }
                    else if (formula.auqk == ValueKind11.RK)
                    {
                        number = NumericEncoder.DecodeDouble((int)formula.auql);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                default:
                    return false;
            }
            // If zmi maps 1.23456 to 1.23, the inequality holds and the stored number becomes
            // 1.23.
            double rounded = ((CharScanner)(object)factory).zmi(number);
            if (number != rounded)
            {
                NumericEncoder.StoreDouble(rounded, value);
                if (formula != null)
                {
                    formula.auqk = value.akts;
                    formula.auql = value.aktt;
                    value.akts = ValueKind11.Formula;
                    value.aktt = formula;
                }
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Value as a CLR object. Non-negative Double and RK payloads below 2.958466e+06 in a style
    /// whose bmlr() holds become DateTime through DateConverter.ahun. Errors become akue(), and
    /// everything else is the raw payload.
    /// </summary>
    internal object GetNativeValue()
    {
        CellValue2 value = Cell.akua();
        switch (value.akts)
        {
            case ValueKind11.Double:
                double number = (double)value.aktt;
                if (number >= 0d)
                {
                    if (number < 2.958466e+06 && GetCellStyle().bmlr())
                    {
                        return DateConverter.ahun(number, Context.aihd().bcwg().GetSettings().bsne());
                    }
                }
                return value.aktt;
            case ValueKind11.RK:
                int integer = (int)value.aktt;
                if (integer >= 0 && integer < 2.958466e+06 && GetCellStyle().bmlr())
                {
                    return DateConverter.ahun((double)integer, Context.aihd().bcwg().GetSettings().bsne());
                }
                return value.aktt;
            case ValueKind11.Error:
                return value.akue();
            default:
                return value.aktt;
        }
    }

    /// <summary>
    /// Same as GetValueType without the Reposition step.
    /// </summary>
    internal CellKind3 GetValueKind()
    {
        if (Cell.aktt == null)
        {
            return CellKind3.Null;
        }
        return ClassifyValue(Cell.akts, Cell.aktt);
    }

    /// <summary>
    /// Text that does not depend on the formatting culture. A formula cell gives its formula text
    /// rather than its result, strings give their bjzw, errors give the text from bsns().yon, RK
    /// goes through EncodeToString and Double through the invariant culture.
    /// </summary>
    private string GetInvariantText()
    {
        switch (Cell.akts)
        {
            case ValueKind11.Formula:
                return GetFormulaDisplay();
            case ValueKind11.String:
                return ((CellStyleRef)Cell.aktt).bjzw;
            case ValueKind11.Error:
                return Context.workbook.opi().GetSettings().bsns().yon(Cell.akue());
            case ValueKind11.Null:
                return string.Empty;
            case ValueKind11.RK:
                return NumericEncoder.EncodeToString((int)Cell.aktt);
            case ValueKind11.Double:
                return StringConverter.FormatDoubleWithCulture((double)Cell.aktt, CultureInfo.InvariantCulture);
            default:
                return Cell.aktt.ToString();
        }
    }

    /// <summary>
    /// Formatted text with table and rule styles applied but no width fitting, since LayoutText
    /// gets fitToWidth false. opp() switches to the culture-independent text. Null gives an empty
    /// string and errors give their yon text before any style work.
    /// </summary>
    public string GetEvaluatedText()
    {
        EnsureLoaded();
        if (GetBook().opp())
        {
            return GetInvariantText();
        }
        CellValue2 value = Cell.akua();
        if (value.akts == ValueKind11.Null)
        {
            return string.Empty;
        }
        if (value.akts == ValueKind11.Error)
        {
            return GetBook().opi().GetSettings().bsns().yon(value.akue());
        }
        RangeContext range = new RangeContext(Context);
        range.aaqd(this);
        ApplyConditionalStyles(range, BorderFlags3.NumberFormat, -196609);
        RenderContext3 render = new RenderContext3();
        Workbook book = Context.workbook.opi();
        render.aymu(book.GetSettings().bsns());
        render.aymu((ITextAppender)new er(Context, GetRow(), Cell.aktq, range.aaqa, range.aapz && range.aapw == 15));
        return LayoutText(FormatValue(value, render, range.aaqa, Context), render.aymu(), range.aaqa, false);
    }

    /// <summary>
    /// Formatted value as a MarkedText rather than a string; returns null for an empty cell. When
    /// range.aapz marks range.aaqa as an object that must not be changed, a copy is made and used
    /// instead, the same rule ResolveStyle and ApplyMergedBorders follow.
    /// </summary>
    public MarkedText GetMarkedText()
    {
        CellValue2 value = Cell.akua();
        if (value.akts == ValueKind11.Null)
        {
            return null;
        }
        if (value.akts == ValueKind11.Error)
        {
            MarkedText error = new MarkedText();
            error.SetText(FormatKind.Text, value.akue());
            error.SetText(FormatKind.Text, GetBook().opi().GetSettings().bsns().yon(value.akue()));
            return error;
        }
        RangeContext range = new RangeContext(Context);
        range.aaqd(this);
        ApplyConditionalStyles(range, BorderFlags3.NumberFormat, -196609);
        CellFormat7 style;
        if (range.aapz)
        {
            style = new CellFormat7(Context.aihd());
            style.bmjm(range.aaqa, (CopyContext)null);
            range.aaqa = style;
            range.aapz = range.aapw == 15;
        }
        RenderContext3 render = new RenderContext3();
        Workbook book = Context.workbook.opi();
        render.aymu(book.GetSettings().bsns());
        render.aymu((ITextAppender)new er(Context, GetRow(), Cell.aktq, range.aaqa, range.aapz));
        return FormatValue(value, render, range.aaqa, Context);
    }

    /// <summary>
    /// Width-aware text; see the static FormatCellText overload that takes width and pad.
    /// </summary>
    internal string FormatWithWidth(int width, bool pad)
    {
        return FormatCellText(Context, Model.Data, Cell, width, pad);
    }

    /// <summary>
    /// Integer value of the cell, reading formula results through Cell.akua(). RK is returned as it
    /// is. A Double between -2.147483648e+09 and 2.147483647e+09 goes through MathUtil.llt and is
    /// cast, so 2.5e9 throws. Null and non-numeric kinds throw; the latter message includes the
    /// workbook's opo().
    /// </summary>
    public int GetInt()
    {
        if (isNew)
        {
            Reposition();
        }
        CellValue2 value = Cell.akua();
        if (value.akts == ValueKind11.Null)
        {
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187751309) + GetAddressText());
        }
        if (value.akts == ValueKind11.RK)
        {
            return (int)value.aktt;
        }
        if (value.akts == ValueKind11.Double)
        {
            double number = (double)value.aktt;
            if (number <= 2.147483647e+09 && number >= -2.147483648e+09)
            {
                return (int)MathUtil.llt(number);
            }
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187751366));
        }
        throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187751219) + Context.workbook.opo() + StringPool.Lookup(-187751250) + GetAddressText());
    }

    /// <summary>
    /// Double value from Cell.akua(). An RK payload is cast to int and widened, and any other kind
    /// throws.
    /// </summary>
    public double GetDouble()
    {
        if (isNew)
        {
            Reposition();
        }
        CellValue2 value = Cell.akua();
        if (value.akts == ValueKind11.Double)
        {
            return (double)value.aktt;
        }
        if (value.akts == ValueKind11.RK)
        {
            return (int)value.aktt;
        }
        throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187751219) + Context.workbook.opo() + StringPool.Lookup(-187751250) + GetAddressText());
    }

    /// <summary>
    /// Values at or beyond ±3.4028234663852886e+38 throw instead of being cast to float.
    /// </summary>
    public float GetFloat()
    {
        double value = GetDouble();
        if (value < 3.4028234663852886e+38 && value > -3.4028234663852886e+38)
        {
            return (float)value;
        }
        throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187751242));
    }

    /// <summary>
    /// Reads Cell directly, not Cell.akua(). A stored Bool or a formula with a cached Bool is
    /// returned. Null throws one message and every other case throws another.
    /// </summary>
    public bool GetBool()
    {
        if (isNew)
        {
            Reposition();
        }
        ValueKind11 kind = Cell.akts;
        if (kind == ValueKind11.Null)
        {
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187750532) + GetAddressText());
        }
        if (kind == ValueKind11.Bool)
        {
            return (bool)Cell.aktt;
        }
        if (kind == ValueKind11.Formula)
        {
            FormulaCell2 formula = (FormulaCell2)Cell.aktt;
            if (formula.auqk == ValueKind11.Bool)
            {
                return (bool)formula.auql;
            }
        }
        throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187750619) + GetAddressText());
    }

    public int GetWidth()
    {
        return GetSize().Width;
    }

    /// <summary>
    /// An empty display text (mode None) gives height 0 without measuring.
    /// </summary>
    public int GetHeight()
    {
        string text = GetStringValue(DisplayMode.None);
        if (text == null || text == string.Empty)
        {
            return 0;
        }
        return GetSize().Height;
    }

    /// <summary>
    /// The space is the cell's own column width and row height, or for a merged cell the sums over
    /// the whole merged area: a merge over columns 2 to 4 adds three aigv widths. MeasureSize then
    /// fits the text into that space.
    /// </summary>
    internal Size GetSize()
    {
        Worksheet2 sheet = Context;
        int width = 0;
        int height = 0;
        CellRange4 merged = GetMergedArea();
        if (merged == null)
        {
            width = sheet.aigv(GetColumn());
            height = sheet.aigq(GetRow());
        }
        else
        {
            CellRange6 area = merged.Area();
            for (int column = area.bhly; column <= area.bhlz; column++)
            {
                width += sheet.aigv(column);
            }
            for (int row = area.bhlw; row <= area.bhlx; row++)
            {
                height += sheet.aigq(row);
            }
        }
        return MeasureSize(width, height, GetCellStyle());
    }

    /// <summary>
    /// Lays the cell's text runs out in a frame of width by height and converts the frame offsets
    /// by ly.msv() / 72, rounding by adding 0.5 before truncation. A rotation other than 0 or 255
    /// replaces the size with the bounding box of the rotated rectangle: 100 by 20 at 90 degrees
    /// gives 20 by 100.
    /// </summary>
    internal Size MeasureSize(int width, int height, CellFormat7 style)
    {
        LayoutContext layout = new LayoutContext(GetRow(), GetColumn());
        layout.vcn(this);
        layout.vcn(style);
        layout.vcn(GetRichRuns());
        layout.vcv(false);
        TextLayoutBase.SplitByPattern(layout.vdk(), gvx.None, layout.vdl(), false);
        ColumnLayout frame = SeriesFactory.CreateFrame(layout, (float)width, (float)height);
        int textHeight = (int)(frame.OffsetY * ly.msv() / 72f + 0.5);
        int textWidth = (int)(frame.OffsetX * ly.msv() / 72f + 0.5);
        Size size = new Size(textWidth, textHeight);
        // The angle is taken as an absolute value, so -45 and 45 give the same box.
        int rotation = Math.Abs(layout.vcp().bmkq());
        if (rotation > 0 && rotation != 255)
        {
            size = new Size((int)(textWidth * Math.Cos(Math.PI * rotation / 180d) + textHeight * Math.Sin(Math.PI * rotation / 180d)), (int)(textWidth * Math.Sin(Math.PI * rotation / 180d) + textHeight * Math.Cos(Math.PI * rotation / 180d)));
        }
        return size;
    }

    /// <summary>
    /// Builds the dax result from the sheet, the row, the current value and the range whose styles
    /// were layered as in GetEvaluatedText.
    /// </summary>
    public dax GetDisplayInfo()
    {
        RangeContext range = new RangeContext(Context);
        range.aaqd(this);
        ApplyConditionalStyles(range, BorderFlags3.NumberFormat, -196609);
        return new dax(Context, GetRow(), Cell.akua(), range);
    }

    /// <summary>
    /// Effective style without merged-cell borders; see ResolveStyle.
    /// </summary>
    public CellFormat7 GetStyle()
    {
        return ResolveStyle(false, BorderFlags3.All, -196609);
    }

    [gra]
    public CellFormat7 GetStyleOrDefault(bool includeMerged)
    {
        return ResolveStyle(includeMerged, BorderFlags3.All, -196609);
    }

    /// <summary>
    /// Layers the effective style: the stored cell style, then row and column styles, then
    /// optionally the right and bottom borders of a merged area, then table and rule styles limited
    /// by flags and mask. If the result is still the object flagged by range.aapz, a copy is
    /// returned instead.
    /// </summary>
    [gra]
    internal CellFormat7 ResolveStyle(bool includeMerged, BorderFlags3 flags, int mask)
    {
        if (isNew)
        {
            Reposition();
        }
        RangeContext range = new RangeContext(Context);
        range.aaqd(this);
        ApplyRowColumnStyle(range);
        if (includeMerged)
        {
            ApplyMergedBorders(range);
        }
        ApplyConditionalStyles(range, flags, mask);
        if (range.aapz)
        {
            CellFormat7 copy = new CellFormat7(Context.aihd());
            copy.bmjm(range.aaqa, (CopyContext)null);
            return copy;
        }
        return range.aaqa;
    }

    public RangeGroup[] GetSpillRanges()
    {
        EnsureLoaded();
        return CellFormatMerger.GetMatchingItems(Context.workbook, GetRow(), GetColumn());
    }

    /// <summary>
    /// Builds a separate CellFormat7 filled from GetXfIndex. The neighbour-border code changes such
    /// an object and stores it back through ApplyStyleInternal.
    /// </summary>
    internal CellFormat7 CreateStyle()
    {
        CellFormat7 style = new CellFormat7(Context.aihd());
        style.bmjm(Context.aihd(), GetXfIndex());
        return style;
    }

    /// <summary>
    /// Effective index, with Model.GetLastIndex() supplied as the row style.
    /// </summary>
    public int GetEffectiveStyleIndex()
    {
        return ResolveStyleIndex(Context, Model.GetLastIndex(), Cell);
    }

    /// <summary>
    /// Always repositions, then builds a new style that includes row and column overlays.
    /// </summary>
    public CellFormat7 GetStyleCopy()
    {
        Reposition();
        return ReadFormat(true);
    }

    /// <summary>
    /// Row and column overlays are applied only when asked; without them EnsureLoaded is used
    /// instead of Reposition.
    /// </summary>
    public CellFormat7 GetStyleWithSync(bool applyRowColumn)
    {
        if (applyRowColumn)
        {
            Reposition();
        }
        else
        {
            EnsureLoaded();
        }
        return ReadFormat(applyRowColumn);
    }

    internal virtual CellFormat7 ReadFormat(bool applyRowColumn)
    {
        return BuildStyle(Context, Model, Cell, RowIndex, applyRowColumn);
    }

    /// <summary>
    /// Stores style as this cell's format. When updateNeighbours is set and the style carries
    /// border settings, changed borders are mirrored onto adjacent cells: a new left border becomes
    /// the left neighbour's right border, top becomes the upper cell's bottom, right becomes the
    /// right neighbour's left, and bottom becomes the lower cell's top. Only neighbours that exist
    /// and already have their own format (HasCustomFormat) are touched.
    /// </summary>
    internal virtual void WriteFormat(CellFormat7 style, bool updateNeighbours)
    {
        // A null style clears the cell's own format index to -1.
        if (style == null)
        {
            SetStyleIndex(-1);
            return;
        }
        CellEditor neighbour;
        CellFormat7 neighbourStyle;
        BorderLine border;
        RelocatableSection section;
        Workbook3 book = Context.aihd();
        // A style whose bmjx() is null is first given this workbook through bmjm(book).
        if (style.bmjx() == null)
        {
            style.bmjm(book);
        }
        // Font changes on a rich string reach the string's runs through WriteRanges. bjzx counts
        // the cells sharing the string object (CopyStringRef raises it), so a shared object is
        // first cloned, its count lowered, and the clone registered and stored. Other cells' runs
        // stay unchanged.
        if (IsSharedString() && style.bmjm(BorderFlags3.Font))
        {
            section = (RelocatableSection)Cell.aktt;
            if (section.bjzx > 1)
            {
                RelocatableSection copy = new RelocatableSection(section.bjzw, (byte[])null, 0);
                copy.CloneRanges((CellStyleRef)section, GetBook().workbook);
                section.bjzx = section.bjzx - 1;
                section = copy;
                Context.aifv().zrb((CellStyleRef)section);
                SetTypedValue(ValueKind11.String, section, false);
            }
            section.WriteRanges(style.bmkp());
        }
        // Without neighbour updates or border settings, the style is indexed and stored with
        // nothing else to do.
        if (!updateNeighbours || !style.bmjm(BorderFlags3.Borders))
        {
            SetStyleIndex(book.bcxe().afmd(style));
            return;
        }
        // The previous effective style is captured before the new index is stored, so the border
        // comparisons below see the old borders.
        CellFormat7 previous = CreateStyle();
        SetStyleIndex(book.bcxe().afmd(style));
        if (Cell.aktq > 0)
        {
            // Left, right and bottom borders are mirrored only when they differ from the previous
            // style. The top border below is mirrored whenever the style sets it.
            if (style.bmjm(BorderFlags3.LeftBorder) && !style.bmju()[BorderSide.LeftBorder].uvx(previous.bmju()[BorderSide.LeftBorder]))
            {
                neighbour = Context.aigh(GetRow(), Cell.aktq - 1);
                if (neighbour != null && neighbour.HasCustomFormat())
                {
                    neighbourStyle = neighbour.CreateStyle();
                    border = style.bmju()[BorderSide.LeftBorder];
                    // The neighbour's facing border takes the uwb() setting, and also the uvt
                    // value when that setting is nonzero.
                    neighbourStyle.bmju()[BorderSide.RightBorder].uvw(border.uwb());
                    if (border.uwb() != 0)
                    {
                        neighbourStyle.bmju()[BorderSide.RightBorder].uvt.anis(border.uvt);
                    }
                    // ApplyStyleInternal stores without further neighbour work, so mirroring
                    // reaches only directly adjacent cells.
                    neighbour.ApplyStyleInternal(neighbourStyle);
                }
            }
        }
        if (GetRow() > 0 && style.bmjm(BorderFlags3.TopBorder))
        {
            neighbour = Context.aigh(GetRow() - 1, (int)Cell.aktq);
            if (neighbour != null && neighbour.HasCustomFormat())
            {
                neighbourStyle = neighbour.CreateStyle();
                border = style.bmju()[BorderSide.TopBorder];
                neighbourStyle.bmju()[BorderSide.BottomBorder].uvw(border.uwb());
                if (border.uwb() != 0)
                {
                    neighbourStyle.bmju()[BorderSide.BottomBorder].uvt.anis(border.uvt);
                }
                neighbour.ApplyStyleInternal(neighbourStyle);
            }
        }
        // The guard keeps Cell.aktq + 1 at most 16383; the bottom case likewise keeps GetRow() + 1
        // at most 1048575.
        if (Cell.aktq < 16383 && style.bmjm(BorderFlags3.RightBorder) && !style.bmju()[BorderSide.RightBorder].uvx(previous.bmju()[BorderSide.RightBorder]))
        {
            neighbour = Context.aigh(GetRow(), Cell.aktq + 1);
            if (neighbour != null && neighbour.HasCustomFormat())
            {
                neighbourStyle = neighbour.CreateStyle();
                border = style.bmju()[BorderSide.RightBorder];
                neighbourStyle.bmju()[BorderSide.LeftBorder].uvw(border.uwb());
                if (border.uwb() != 0)
                {
                    neighbourStyle.bmju()[BorderSide.LeftBorder].uvt.anis(border.uvt);
                }
                neighbour.ApplyStyleInternal(neighbourStyle);
            }
        }
        if (GetRow() < 1048575 && style.bmjm(BorderFlags3.BottomBorder) && !style.bmju()[BorderSide.BottomBorder].uvx(previous.bmju()[BorderSide.BottomBorder]))
        {
            neighbour = Context.aigh(GetRow() + 1, (int)Cell.aktq);
            if (neighbour != null && neighbour.HasCustomFormat())
            {
                neighbourStyle = neighbour.CreateStyle();
                border = style.bmju()[BorderSide.BottomBorder];
                neighbourStyle.bmju()[BorderSide.TopBorder].uvw(border.uwb());
                if (border.uwb() != 0)
                {
                    neighbourStyle.bmju()[BorderSide.TopBorder].uvt.anis(border.uvt);
                }
                neighbour.ApplyStyleInternal(neighbourStyle);
            }
        }
    }

    /// <summary>
    /// Replaces the style, mirroring borders to neighbours when the workbook setting bspi() is on.
    /// </summary>
    public void ApplyStyle(CellFormat7 style)
    {
        Context.aifk(2);
        Reposition();
        WriteFormat(style, Context.workbook.oph().GetSettings().bspi());
    }

    internal void ApplyStyleInternal(CellFormat7 style)
    {
        ApplyStyleWithContext(style, (CopyContext)null);
    }

    /// <summary>
    /// Like WriteFormat without neighbour work, passing copy to afmd. A null style clears the
    /// format index.
    /// </summary>
    internal void ApplyStyleWithContext(CellFormat7 style, CopyContext copy)
    {
        if (style == null)
        {
            SetStyleIndex(-1);
            return;
        }
        if (style.bmjx() == null)
        {
            style.bmjm(Context.aihd());
        }
        SetStyleIndex(Context.aihd().bcxe().afmd(style, copy));
    }

    /// <summary>
    /// With explicitOnly false, the style is replaced through ApplyStyle. Otherwise the current
    /// effective format from GetXfIndex is copied, and only properties that style marks with
    /// bmjm(flag) are taken over, group by group. The bmki() group holds the alignment flags,
    /// bmkh() the font flags, bmkj() the borders, bmkg() the number format, bmkk() the pattern and
    /// colours, and bmkl() the locked and hidden settings. Borders are mirrored to neighbours as in
    /// WriteFormat when bspi() is on.
    /// </summary>
    public void MergeStyle(CellFormat7 style, bool explicitOnly)
    {
        if (!explicitOnly)
        {
            ApplyStyle(style);
            return;
        }
        // A null style with explicitOnly changes nothing, unlike ApplyStyle, which clears the
        // format.
        if (style == null)
        {
            return;
        }
        Context.aifk(2);
        Reposition();
        Workbook3 book = Context.aihd();
        if (style.bmjx() == null)
        {
            style.bmjm(book);
        }
        CellFormat7 merged = new CellFormat7(book);
        merged.bmjm(book, GetXfIndex());
        if (style.bmki())
        {
            if (style.bmjm(BorderFlags3.HorizontalAlignment))
            {
                merged.bmjm(style.bmkr());
            }
            if (style.bmjm(BorderFlags3.VerticalAlignment))
            {
                merged.bmjl(style.bmks());
            }
            if (style.bmjm(BorderFlags3.Indent))
            {
                merged.bmjo(style.bmkm());
            }
            if (style.bmjm(BorderFlags3.WrapText))
            {
                merged.bmkn(style.bmkt());
            }
            if (style.bmjm(BorderFlags3.ShrinkToFit))
            {
                merged.bmkw(style.bmle());
            }
            if (style.bmjm(BorderFlags3.Rotation))
            {
                merged.bmjz(style.bmkq());
            }
            if (style.bmjm(BorderFlags3.TextDirection))
            {
                merged.bmjm(style.bmlf());
            }
        }
        if (style.bmkh())
        {
            if (style.bmjm(BorderFlags3.FontSize))
            {
                merged.bmkp().tjc(style.bmkp().tjc());
            }
            if (style.bmjm(BorderFlags3.FontColor))
            {
                merged.bmjl(BorderFlags3.FontColor);
                merged.bmkp().tiz(style.bmkp());
            }
            if (style.bmjm(BorderFlags3.FontSubscript))
            {
                merged.bmkp().tig(style.bmkp().tih());
            }
            if (style.bmjm(BorderFlags3.FontSuperscript))
            {
                merged.bmkp().tig(style.bmkp().tjb());
            }
            if (style.bmjm(BorderFlags3.FontItalic))
            {
                merged.bmkp().tig(style.bmkp().tin());
            }
            if (style.bmjm(BorderFlags3.FontScript))
            {
                merged.bmkp().tiz(style.bmkp().tiy());
                merged.bmkp().tix(style.bmkp().tiw());
            }
            if (style.bmjm(BorderFlags3.FontName))
            {
                merged.bmkp().tip(style.bmkp().tjf());
            }
            if (style.bmjm(BorderFlags3.FontStrikeout))
            {
                merged.bmkp().tit(style.bmkp().tis());
            }
            if (style.bmjm(BorderFlags3.FontUnderline))
            {
                merged.bmkp().tig(style.bmkp().tja());
            }
            if (style.bmjm(BorderFlags3.FontBold))
            {
                merged.bmkp().tih(style.bmkp().tix());
            }
        }
        if (style.bmkj())
        {
            bool updateNeighbours = book.bcwg().GetSettings().bspi();
            if (style.bmjm(BorderFlags3.TopBorder))
            {
                // Each border is copied and mirrored only when it differs from the current one, so
                // re-applying an identical border leaves the neighbours untouched.
                if (!style.bmju()[BorderSide.TopBorder].uvx(merged.bmju()[BorderSide.TopBorder]))
                {
                    merged.bmju().biim(style.bmju(), BorderSide.TopBorder);
                    if (GetRow() > 0 & updateNeighbours)
                    {
                        CellEditor above = Context.aigh(GetRow() - 1, (int)Cell.aktq);
                        if (above != null && above.HasCustomFormat())
                        {
                            CellFormat7 aboveStyle = above.CreateStyle();
                            BorderLine border = style.bmju()[BorderSide.TopBorder];
                            aboveStyle.bmju()[BorderSide.BottomBorder].uvw(border.uwb());
                            if (border.uwb() != 0)
                            {
                                aboveStyle.bmju()[BorderSide.BottomBorder].uvt.anis(border.uvt);
                            }
                            above.ApplyStyleInternal(aboveStyle);
                        }
                    }
                }
            }
            if (style.bmjm(BorderFlags3.BottomBorder) && !style.bmju()[BorderSide.BottomBorder].uvx(merged.bmju()[BorderSide.BottomBorder]))
            {
                merged.bmju().biim(style.bmju(), BorderSide.BottomBorder);
                if (GetRow() < 1048575 & updateNeighbours)
                {
                    CellEditor below = Context.aigh(GetRow() + 1, (int)Cell.aktq);
                    if (below != null && below.HasCustomFormat())
                    {
                        CellFormat7 belowStyle = below.CreateStyle();
                        BorderLine border = style.bmju()[BorderSide.BottomBorder];
                        belowStyle.bmju()[BorderSide.TopBorder].uvw(border.uwb());
                        if (border.uwb() != 0)
                        {
                            belowStyle.bmju()[BorderSide.TopBorder].uvt.anis(border.uvt);
                        }
                        below.ApplyStyleInternal(belowStyle);
                    }
                }
            }
            if (style.bmjm(BorderFlags3.LeftBorder) && !style.bmju()[BorderSide.LeftBorder].uvx(merged.bmju()[BorderSide.LeftBorder]))
            {
                merged.bmju().biim(style.bmju(), BorderSide.LeftBorder);
                if (Cell.aktq > 0 & updateNeighbours)
                {
                    CellEditor left = Context.aigh(GetRow(), Cell.aktq - 1);
                    if (left != null && left.HasCustomFormat())
                    {
                        CellFormat7 leftStyle = left.CreateStyle();
                        BorderLine border = style.bmju()[BorderSide.LeftBorder];
                        leftStyle.bmju()[BorderSide.RightBorder].uvw(border.uwb());
                        if (border.uwb() != 0)
                        {
                            leftStyle.bmju()[BorderSide.RightBorder].uvt.anis(border.uvt);
                        }
                        left.ApplyStyleInternal(leftStyle);
                    }
                }
            }
            if (style.bmjm(BorderFlags3.RightBorder) && !style.bmju()[BorderSide.RightBorder].uvx(merged.bmju()[BorderSide.RightBorder]))
            {
                merged.bmju().biim(style.bmju(), BorderSide.RightBorder);
                if (Cell.aktq < 16383 & updateNeighbours)
                {
                    CellEditor right = Context.aigh(GetRow(), Cell.aktq + 1);
                    if (right != null && right.HasCustomFormat())
                    {
                        CellFormat7 rightStyle = right.CreateStyle();
                        BorderLine border = style.bmju()[BorderSide.RightBorder];
                        rightStyle.bmju()[BorderSide.LeftBorder].uvw(border.uwb());
                        if (border.uwb() != 0)
                        {
                            rightStyle.bmju()[BorderSide.LeftBorder].uvt.anis(border.uvt);
                        }
                        right.ApplyStyleInternal(rightStyle);
                    }
                }
            }
            if (style.bmjm(BorderFlags3.DiagonalUp))
            {
                merged.bmju().biim(style.bmju(), BorderSide.DiagonalUp);
            }
            if (style.bmjm(BorderFlags3.DiagonalDown))
            {
                merged.bmju().biim(style.bmju(), BorderSide.DiagonalDown);
            }
        }
        // The number format is copied only when both the group and the NumberFormat flag are set.
        if (style.bmkg() && style.bmjm(BorderFlags3.NumberFormat))
        {
            merged.bmjm(style.bmkw(), style.bmlc());
            merged.bmlc(merged.bmlr());
        }
        if (style.bmkk())
        {
            merged.bmkb(true);
            if (style.bmjm(BorderFlags3.Pattern))
            {
                merged.bmjm(style.bmjs());
            }
            if (style.bmjm(BorderFlags3.ForegroundColor))
            {
                merged.bmip.anis(style.bmip);
                merged.bmjl(BorderFlags3.ForegroundColor);
            }
            if (style.bmjm(BorderFlags3.BackgroundColor))
            {
                merged.bmio.anis(style.bmio);
                merged.bmjl(BorderFlags3.BackgroundColor);
            }
        }
        if (style.bmkl())
        {
            // When bmkd() is false, the locked and hidden values are copied even without their
            // explicit flags.
            if (style.bmjm(BorderFlags3.Locked) || !style.bmkd())
            {
                merged.bmkq(style.bmkx());
            }
            if (style.bmjm(BorderFlags3.Hidden) || !style.bmkd())
            {
                merged.bmkv(style.bmld());
            }
        }
        SetStyleIndex(Context.aihd().bcxe().afmd(merged));
    }

    /// <summary>
    /// Flag26 in flags means a full replacement through ApplyStyle. Otherwise ChartFactory.vah
    /// copies the parts selected by flags from style onto the current effective style, which
    /// includes row and column overlays when bspi() is on. The result is then indexed and stored.
    /// </summary>
    public void ApplyStyleWithFlags(CellFormat7 style, FlagSet4 flags)
    {
        if (flags.Flag26())
        {
            ApplyStyle(style);
            return;
        }
        Context.aifk(2);
        Reposition();
        if (style == null)
        {
            SetStyleIndex(-1);
            return;
        }
        if (style.bmjx() == null)
        {
            style.bmjm(Context.aihd());
        }
        CellFormat7 current = GetStyleWithSync(Context.workbook.oph().GetSettings().bspi());
        ChartFactory.vah(style, current, flags);
        SetStyleIndex(Context.aihd().bcxe().afmd(current));
    }

    /// <summary>
    /// Stored style chain only: cell, then row, then column, then the workbook default bcxz().
    /// </summary>
    internal CellFormat7 GetCellStyle()
    {
        return GetStyleFor(Context, Model.Data, Cell);
    }

    /// <summary>
    /// Returns fallback when the effective index is 15, negative, or not below the format table's
    /// afme() count.
    /// </summary>
    internal CellFormat7 GetStoredStyleOr(CellFormat7 fallback)
    {
        int index = GetXfIndex();
        if (index == 15 || index < 0)
        {
            return fallback;
        }
        CellFormatTable2 table = Context.aihd().bcxe();
        if (index >= table.afme())
        {
            return fallback;
        }
        return table.afmd(index);
    }

    /// <summary>
    /// True when the stored index is neither -1 nor 15. Inherited row or column styles do not
    /// count, since only Cell.aktr is read.
    /// </summary>
    public bool HasCustomFormat()
    {
        int index = GetStoredFormat();
        return index != -1 && !(index == 15);
    }

    public int GetFormatIndex()
    {
        EnsureLoaded();
        return GetXfIndex();
    }

    /// <summary>
    /// Effective index: the stored one, else the row style from Row.GetLastColumn(Model.Data), else
    /// the column style, else 15. For example, stored -1, row -1 and column 7 gives 7.
    /// </summary>
    internal int GetXfIndex()
    {
        int index = GetStoredFormat();
        if (index != -1)
        {
            return index;
        }
        index = ResolveStyleIndex(Context, Row.GetLastColumn(Model.Data), (int)Cell.aktq);
        if (index == -1)
        {
            return 15;
        }
        return index;
    }

    public int GetStoredFormat()
    {
        return Cell.aktr;
    }

    /// <summary>
    /// Ignores indexes at or above the format table's afme() count. With 20 entries, 19 is stored
    /// and 20 is dropped, while -1 is stored and clears the cell's own format.
    /// </summary>
    public void SetStyleIndex(int index)
    {
        if (index < Context.aihd().bcxe().afme())
        {
            SetFormatIndex(index);
        }
    }

    public string GetFormulaText()
    {
        if (isNew)
        {
            Reposition();
        }
        if (Cell.akts != ValueKind11.Formula)
        {
            return null;
        }
        return GetFormulaDisplay();
    }

    /// <summary>
    /// Compiles an A1 formula and stores it. Null or whitespace-only text clears the cell.
    /// Otherwise the trimmed text is passed to TextRules.bshd and compiled by a parser anchored at
    /// this cell through PrepareContext. A parser taken from the workbook cache (CachedParser flag)
    /// is left alone afterwards; one created here is disposed.
    /// </summary>
    public void SetFormulaText(string formula)
    {
        Context.aifk(2);
        // A record flagged isNew is repositioned and refreshed; otherwise only RowIndex is found
        // again through MoveToNextRow.
        if (isNew)
        {
            Reposition();
        }
        else
        {
            MoveToNextRow();
        }
        if (formula == null)
        {
            SetEmpty();
            return;
        }
        string text = formula.Trim();
        if (text.Length < 1)
        {
            SetEmpty();
            return;
        }
        TextRules.bshd(text);
        EnsureNotPartOfArray();
        FormulaParser parser;
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
        {
            parser = Context.workbook.opi().apmm.ptb(false);
            parser.aisw(Context.workbook);
            parser.hasHeader = false;
        }
        else
        {
            parser = new FormulaParser(Context.workbook, ParseMode2.Default, false);
        }
        PrepareContext((EvalContext2)parser);
        StoreFormulaBytes(parser.CompileFormula(text), null, parser.IsInString);
        if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
        {
            parser.Dispose();
        }
    }

    /// <summary>
    /// R1C1 text of the formula with hasHeader off, from a cached or fresh formatter that is
    /// disposed only when created here. Returns null for cells without a formula.
    /// </summary>
    public string GetFormulaR1C1()
    {
        if (isNew)
        {
            Reposition();
        }
        if (Cell.akts != ValueKind11.Formula)
        {
            return null;
        }
        FormatOptions2 options;
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedFormatter))
        {
            options = Context.workbook.opi().apmm.pta(true);
            options.aisw(Context.workbook);
            options.hasHeader = false;
        }
        else
        {
            options = new FormatOptions2(Context.workbook, ParseMode2.Default, true);
        }
        options.aisy();
        string text = ((FormulaCell2)Cell.aktt).auqp(options, true);
        if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedFormatter))
        {
            options.Dispose();
        }
        return text;
    }

    /// <summary>
    /// R1C1 counterpart of SetFormulaText. The text is compiled as given, without trimming or an
    /// empty check, and a record owned by the buffer is not looked up again before compiling.
    /// </summary>
    public void SetFormulaR1C1(string formula)
    {
        Context.aifk(2);
        if (isNew)
        {
            Reposition();
        }
        EnsureNotPartOfArray();
        FormulaParser parser;
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
        {
            parser = Context.workbook.opi().apmm.ptb(true);
            parser.aisw(Context.workbook);
            parser.hasHeader = false;
        }
        else
        {
            parser = new FormulaParser(Context.workbook, ParseMode2.Default, true);
        }
        PrepareContext((EvalContext2)parser);
        StoreFormulaBytes(parser.CompileFormula(formula), null, parser.IsInString);
        if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
        {
            parser.Dispose();
        }
    }

    /// <summary>
    /// A1 text with hasHeader on, the field SetFormula fills from its localized option.
    /// </summary>
    public string GetFormulaA1()
    {
        if (isNew)
        {
            Reposition();
        }
        if (Cell.akts != ValueKind11.Formula)
        {
            return null;
        }
        FormatOptions2 options;
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedFormatter))
        {
            options = Context.workbook.opi().apmm.pta(false);
            options.aisw(Context.workbook);
        }
        else
        {
            options = new FormatOptions2(Context.workbook, ParseMode2.Default, false);
        }
        options.aisy();
        options.hasHeader = true;
        string text = ((FormulaCell2)Cell.aktt).auqp(options, true);
        if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedFormatter))
        {
            options.Dispose();
        }
        return text;
    }

    /// <summary>
    /// Like SetFormulaText, but with hasHeader on and without trimming. After storing, it sets the
    /// workbook setting bspy().caid(true).
    /// </summary>
    public void SetFormulaLocal(string formula)
    {
        Context.aifk(2);
        if (isNew)
        {
            Reposition();
        }
        else
        {
            MoveToNextRow();
        }
        if (string.IsNullOrEmpty(formula))
        {
            SetEmpty();
            return;
        }
        EnsureNotPartOfArray();
        FormulaParser parser;
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
        {
            parser = Context.workbook.opi().apmm.ptb(false);
            parser.aisw(Context.workbook);
        }
        else
        {
            parser = new FormulaParser(Context.workbook, ParseMode2.Default, false);
        }
        PrepareContext((EvalContext2)parser);
        parser.hasHeader = true;
        StoreFormulaBytes(parser.CompileFormula(formula), null, parser.IsInString);
        Context.workbook.opi().GetSettings().bspy().caid(true);
        if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
        {
            parser.Dispose();
        }
    }

    /// <summary>
    /// Formula text with hasHeader and bkyh both off, used by GetFormulaText, ToString and
    /// GetInvariantText. Cell must already hold a formula, since the cast is unconditional.
    /// </summary>
    internal string GetFormulaDisplay()
    {
        FormatOptions2 options;
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedFormatter))
        {
            options = Context.workbook.opi().apmm.pta(false);
            options.aisw(Context.workbook);
            options.hasHeader = false;
        }
        else
        {
            options = new FormatOptions2(Context.workbook, ParseMode2.Default, false);
        }
        options.aisy();
        options.bkyh = false;
        string text = ((FormulaCell2)Cell.aktt).auqp(options, true);
        if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedFormatter))
        {
            options.Dispose();
        }
        return text;
    }

    public void SetFormula(string formula, object value)
    {
        SetFormula(formula, new bvn(), value);
    }

    public string GetFormulaWithOptions(bool localized, bool r1c1)
    {
        if (isNew)
        {
            Reposition();
        }
        if (Cell.akts != ValueKind11.Formula)
        {
            return null;
        }
        FormatOptions2 options;
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedFormatter))
        {
            options = Context.workbook.opi().apmm.pta(r1c1);
            options.aisw(Context.workbook);
        }
        else
        {
            options = new FormatOptions2(Context.workbook, ParseMode2.Default, r1c1);
        }
        options.aisy();
        options.hasHeader = localized;
        string text = ((FormulaCell2)Cell.aktt).auqp(options, true);
        if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedFormatter))
        {
            options.Dispose();
        }
        return text;
    }

    /// <summary>
    /// Maps localized to acyr and r1c1 to acyq of a fresh bvn.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public void SetFormula(string formula, bool localized, bool r1c1, object value)
    {
        bvn options = new bvn();
        options.acyr = localized;
        options.acyq = r1c1;
        SetFormula(formula, options, value);
    }

    /// <summary>
    /// Full formula setter. An empty formula stores value alone through SetValue, and more than
    /// 8192 characters throws. When options.aczb() holds, the text is compiled with parser settings
    /// copied from options, and a null token array also falls back to SetValue. Otherwise the
    /// tokens come from TextRules.bshd, the formula is flagged auqt(true), and the settings' caic
    /// flag is set.
    /// </summary>
    public void SetFormula(string formula, bvn options, object value)
    {
        Context.aifk(2);
        if (isNew)
        {
            Reposition();
        }
        else
        {
            MoveToNextRow();
        }
        if (string.IsNullOrEmpty(formula))
        {
            SetValue(value);
            return;
        }
        if (formula.Length > 8192)
        {
            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187750645));
        }
        EnsureNotPartOfArray();
        if (options.aczb())
        {
            FormulaParser parser;
            if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
            {
                parser = Context.workbook.opi().apmm.ptb(options.acyq);
                parser.aisw(Context.workbook);
            }
            else
            {
                parser = new FormulaParser(Context.workbook, ParseMode2.Default, options.acyq);
            }
            PrepareContext((EvalContext2)parser);
            parser.hasHeader = options.acyr;
            parser.airt = options.acys;
            parser.bkyh = options.acyu;
            parser.ReferenceTable = options.acyx;
            // IsStrictSyntax is assigned only when acyv holds; otherwise the parser's value is
            // left unchanged.
            if (options.acyv)
            {
                parser.IsStrictSyntax = options.acyw;
            }
            byte[] tokens = parser.CompileFormula(formula);
            if (tokens != null)
            {
                StoreFormulaBytes(tokens, value, parser.IsInString);
            }
            else
            {
                SetValue(value);
            }
            if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
            {
                parser.Dispose();
            }
        }
        else
        {
            StoreFormulaBytes(TextRules.bshd(formula, options.acyr, options.acyq, false), value, false);
            ((FormulaCell2)Cell.aktt).auqt(true);
            Context.workbook.opi().GetSettings().bspy().caic(true);
        }
    }

    /// <summary>
    /// Checks a formula cell before its content is replaced. With kzn(): an area for which bhmb()
    /// holds needs nothing, and kzl() throws. A shared master (auqq()) with a nonzero area kind is
    /// handed to bnmh(Context, false); with kind 0 it throws. Any other formula is split by
    /// EncodeSplitRoot. Without kzn(), auqt() throws, and so does kzn evaluated with the
    /// legacy-compatibility flag.
    /// </summary>
    private void EnsureNotPartOfArray()
    {
        if (Cell.akts != ValueKind11.Formula)
        {
            return;
        }
        FormulaCell2 formula = (FormulaCell2)Cell.aktt;
        if (formula.kzn())
        {
            CellRange6 area = ((DefinedName)(object)formula).bnmh();
            if (area.bhmb())
            {
                return;
            }
            if (formula.kzl())
            {
                throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187750491));
            }
            FormulaCell4 shared = (FormulaCell4)(object)formula;
            if (formula.auqq())
            {
                if (shared.GetAreaKind() != 0)
                {
                    shared.bnmh(Context, false);
                    return;
                }
                throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187750516));
            }
            PartitionEncoder.EncodeSplitRoot(Context, shared, Context.workbook.oph().CreateWriteStrategy());
            // Cell is pointed at whatever EncodeSplitRoot left at the formula's auqi slot in
            // Context.aier.
            formula = Context.aier[formula.auqi];
            Cell.aktt = formula;
            return;
        }
        if (formula.auqt())
        {
            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187750516));
        }
        if (formula.kzn(!Context.workbook.opi().IsLegacyCompatibility()))
        {
            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187750491));
        }
    }

    /// <summary>
    /// Anchors a parser or evaluator at this cell: bkye receives Model.Data.Capacity() and bkyf
    /// receives Cell.aktq. SetSharedFormulaCore and SetDynamicArrayFormula later read these fields
    /// back as the top-left corner of the target range.
    /// </summary>
    private void PrepareContext(EvalContext2 context)
    {
        context.bkyb = Context2.Cell;
        context.bkye = Model.Data.Capacity();
        context.bkyf = Cell.aktq;
    }

    /// <summary>
    /// Legacy overload that maps localized and r1c1 onto bvn and supplies no values.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public void SetArrayFormula(string formula, int rowCount, int columnCount, bool localized, bool r1c1)
    {
        bvn options = new bvn();
        options.acyr = localized;
        options.acyq = r1c1;
        SetArrayFormula(formula, rowCount, columnCount, options, (object[][])null);
    }

    public void SetArrayFormula(string formula, int rowCount, int columnCount)
    {
        bvn options = new bvn();
        SetArrayFormula(formula, rowCount, columnCount, options, (object[][])null);
    }

    public void SetArrayFormula(string formula, int rowCount, int columnCount, bvn options)
    {
        SetArrayFormula(formula, rowCount, columnCount, options, (object[][])null);
    }

    /// <summary>
    /// Stores one compiled formula over rowCount by columnCount cells starting here; null or blank
    /// text does nothing. PrepareArrayRange validates the size, repositions and builds the range. A
    /// multi-cell range throws when pivotTables has an item at its first cell. The parser's airp
    /// flag becomes auqu(true) on the master in StoreSharedFormula, and StoreSharedFormulaAt then
    /// fills the other cells, reading values from row 0 when they are supplied.
    /// </summary>
    public void SetArrayFormula(string formula, int rowCount, int columnCount, bvn options, object[][] values)
    {
        if (formula == null)
        {
            return;
        }
        string text = formula.Trim();
        if (text.Length < 1)
        {
            return;
        }
        Context.aifk(2);
        TextRules.bshd(text);
        CellRange6 range = PrepareArrayRange(rowCount, columnCount);
        ValidateRange(rowCount, columnCount);
        if (rowCount > 1 || columnCount > 1)
        {
            if (Context.workbook.pivotTables != null && Context.workbook.pivotTables.ItemAt(range.bhlw, range.bhly) != null)
            {
                throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187750805));
            }
        }
        if (isNew)
        {
            Reposition();
        }
        else
        {
            MoveToNextRow();
        }
        FormulaParser parser;
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
        {
            parser = Context.workbook.opi().apmm.ptb(options.acyq);
            parser.aisw(Context.workbook);
        }
        else
        {
            parser = new FormulaParser(Context.workbook, ParseMode2.Default, options.acyq);
        }
        PrepareContext((EvalContext2)parser);
        parser.airp = true;
        parser.hasHeader = options.acyr;
        parser.airt = options.acys;
        parser.ReferenceTable = options.acyx;
        if (options.acyv)
        {
            parser.IsStrictSyntax = options.acyw;
        }
        StoreSharedFormulaAt(parser.CompileFormula(text), range, parser, values, values == null ? -1 : 0, 0);
        if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
        {
            parser.Dispose();
        }
    }

    /// <summary>
    /// Legacy overload; every shared-formula overload prepares the range before handing off to
    /// SetSharedFormulaCore.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public void SetSharedFormula(string formula, int rowCount, int columnCount, bool localized, bool r1c1)
    {
        CellRange6 range = PrepareArrayRange(rowCount, columnCount);
        bvn options = new bvn();
        options.acyr = localized;
        options.acyq = r1c1;
        SetSharedFormulaCore(formula, rowCount, columnCount, range, options, (object[][])null);
    }

    public void SetSharedFormula(string formula, int rowCount, int columnCount)
    {
        CellRange6 range = PrepareArrayRange(rowCount, columnCount);
        bvn options = new bvn();
        SetSharedFormulaCore(formula, rowCount, columnCount, range, options, (object[][])null);
    }

    public void SetSharedFormula(string formula, int rowCount, int columnCount, bvn options)
    {
        CellRange6 range = PrepareArrayRange(rowCount, columnCount);
        SetSharedFormulaCore(formula, rowCount, columnCount, range, options, (object[][])null);
    }

    public void SetSharedFormula(string formula, int rowCount, int columnCount, bvn options, object[][] values)
    {
        CellRange6 range = PrepareArrayRange(rowCount, columnCount);
        SetSharedFormulaCore(formula, rowCount, columnCount, range, options, values);
    }

    /// <summary>
    /// Compiles the formula once and spreads it in blocks of at most bspv() cells, or 64 cells when
    /// that setting is below 2. A range whose rows, columns and cell count all fit the block size
    /// gets one master. Multi-column ranges at most blockSize rows tall are cut into groups of
    /// blockSize / rowCount columns. Taller multi-column ranges are cut into bands of blockSize
    /// rows, and a single tall column is cut into such bands directly. valueIndex moves by
    /// blockSize per band, so each band reads its own rows of values.
    /// </summary>
    private void SetSharedFormulaCore(string formula, int rowCount, int columnCount, CellRange6 range, bvn options, object[][] values)
    {
        if (formula == null)
        {
            return;
        }
        if (formula.Trim().Length < 1)
        {
            return;
        }
        Context.aifk(2);
        TextRules.bshd(formula);
        FormulaParser parser;
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
        {
            parser = Context.workbook.opi().apmm.ptb(options.acyq);
            parser.aisw(Context.workbook);
        }
        else
        {
            parser = new FormulaParser(Context.workbook, ParseMode2.Default, options.acyq);
        }
        PrepareContext((EvalContext2)parser);
        parser.bkyg = true;
        parser.hasHeader = options.acyr;
        parser.airt = options.acys;
        parser.ReferenceTable = options.acyx;
        if (options.acyv)
        {
            parser.IsStrictSyntax = options.acyw;
        }
        int blockSize = Context.workbook.opi().GetSettings().bspv();
        if (blockSize < 2)
        {
            blockSize = 64;
        }
        byte[] tokens = parser.CompileString(formula, false);
        // With block size 64, 8 rows by 8 columns is 64 cells and gets one master, while 10 by 20
        // is 200 cells and is split.
        if (rowCount <= blockSize && columnCount <= blockSize && rowCount * columnCount <= blockSize)
        {
            StoreSharedFormulaAt(tokens, range, parser, values, values == null ? -1 : 0, 0);
            if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
            {
                parser.Dispose();
            }
            return;
        }
        int valueIndex = values == null ? -1 : 0;
        if (columnCount > 1)
        {
            // For 10 rows by 20 columns, 64 / 10 gives 6 columns per group: column groups 0-5,
            // 6-11 and 12-17, then 18-19, relative to this cell.
            if (blockSize >= rowCount)
            {
                SplitSharedColumns(tokens, range, blockSize / rowCount, parser, values, valueIndex);
                if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
                {
                    parser.Dispose();
                }
                return;
            }
            int lastColumn = range.bhlz;
            // The first band covers this cell's rows bkye to bkye + blockSize - 1, and every
            // column in it becomes its own group.
            range.bhlx = range.bhlw + blockSize - 1;
            SplitSharedColumns(tokens, range, 1, parser, values, valueIndex);
            if (valueIndex > -1)
            {
                valueIndex += blockSize;
            }
            // The loop continues while another full band of blockSize rows still fits. For 150
            // rows from row r with block 64, the bands are r..r+63 and r+64..r+127; then limit +
            // 63 = r+149 leaves r+128..r+149 for the final band.
            int limit = parser.bkye + rowCount - blockSize;
            while (range.bhlx < limit)
            {
                range = CellRange6.bhma(range.bhlx + 1, (int)parser.bkyf, range.bhlx + blockSize, lastColumn);
                // Each band is stored from the cell at its first row and the start column bkyf,
                // loaded or created through GetCellWithOptions and LoadCell, so the band's masters
                // sit in that row.
                Context.aify().GetCellWithOptions(range.bhlw, false, true, false).LoadCell((int)parser.bkyf, false, true).SplitSharedColumns(tokens, range, 1, parser, values, valueIndex);
                if (valueIndex > -1)
                {
                    valueIndex += blockSize;
                }
            }
            limit += blockSize - 1;
            if (range.bhlx < limit)
            {
                range = CellRange6.bhma(range.bhlx + 1, (int)parser.bkyf, limit, lastColumn);
                Context.aify().GetCellWithOptions(range.bhlw, false, true, false).LoadCell((int)parser.bkyf, false, true).SplitSharedColumns(tokens, range, blockSize / range.bhmg(), parser, values, valueIndex);
            }
            if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
            {
                parser.Dispose();
            }
            return;
        }
        // Single-column case: the same banding as above, but each band is stored directly through
        // Context[row, column].
        int lastRow = parser.bkye + rowCount - blockSize;
        range.bhlx = range.bhlw + blockSize - 1;
        StoreSharedFormulaAt(tokens, range, parser, values, valueIndex, 0);
        if (valueIndex > -1)
        {
            valueIndex += blockSize;
        }
        while (range.bhlx < lastRow)
        {
            range = CellRange6.bhma(range.bhlx + 1, (int)parser.bkyf, range.bhlx + blockSize, (int)parser.bkyf);
            Context[range.bhlw, range.bhly].StoreSharedFormulaAt(tokens, range, parser, values, valueIndex, 0);
            if (valueIndex > -1)
            {
                valueIndex += blockSize;
            }
        }
        lastRow += blockSize - 1;
        if (range.bhlx < lastRow)
        {
            range = CellRange6.bhma(range.bhlx + 1, (int)parser.bkyf, lastRow, (int)parser.bkyf);
            Context[range.bhlw, range.bhly].StoreSharedFormulaAt(tokens, range, parser, values, valueIndex, 0);
        }
        if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
        {
            parser.Dispose();
        }
    }

    /// <summary>
    /// Cuts range into groups of columnsPerBlock columns along this row and stores each group with
    /// StoreSharedFormulaAt from the cell at the group's first column, loaded or created through
    /// Model. Full groups are stored while another full group fits, then a shorter final group.
    /// columnOffset advances per group only when values are given, so each group reads its own
    /// columns.
    /// </summary>
    private void SplitSharedColumns(byte[] tokens, CellRange6 range, int columnsPerBlock, FormulaParser parser, object[][] values, int valueIndex)
    {
        int limit = range.bhlz - columnsPerBlock + 1;
        range.bhlz = range.bhly + columnsPerBlock - 1;
        int columnOffset = 0;
        StoreSharedFormulaAt(tokens, range, parser, values, valueIndex, columnOffset);
        if (valueIndex > -1)
        {
            columnOffset += columnsPerBlock;
        }
        while (range.bhlz < limit)
        {
            range = CellRange6.bhma(range.bhlw, range.bhlz + 1, range.bhlx, range.bhlz + columnsPerBlock);
            Model.LoadCell(range.bhly, false, true).StoreSharedFormulaAt(tokens, range, parser, values, valueIndex, columnOffset);
            if (valueIndex > -1)
            {
                columnOffset += columnsPerBlock;
            }
        }
        limit += columnsPerBlock - 1;
        if (range.bhlz < limit)
        {
            range = CellRange6.bhma(range.bhlw, range.bhlz + 1, range.bhlx, limit);
            Model.LoadCell(range.bhly, false, true).StoreSharedFormulaAt(tokens, range, parser, values, valueIndex, columnOffset);
        }
    }

    /// <summary>
    /// Creates a FormulaCell4 master at this cell covering range, with its own copy of tokens. The
    /// master's auqj comes from FormulaParser.BuildPtgBytes using the master's auqm and auqn and
    /// the parser's QuotedOutput. parser.airp becomes auqu(true) and IsInString becomes auqw(true).
    /// A supplied value is cached through auqp(Context, value); otherwise the settings' caid flag
    /// is set. WriteFormula then registers and stores the master.
    /// </summary>
    private void StoreSharedFormula(byte[] tokens, CellRange6 range, FormulaParser parser, object value)
    {
        byte[] copy = new byte[tokens.Length];
        Array.Copy(tokens, 0, copy, 0, tokens.Length);
        FormulaCell4 formula = new FormulaCell4(GetRow(), Cell.aktq, range, copy);
        formula.auqj = FormulaParser.BuildPtgBytes(formula.auqm, (int)formula.auqn, parser.QuotedOutput, (byte)1);
        if (parser.airp)
        {
            formula.auqu(true);
        }
        if (parser.IsInString)
        {
            formula.auqw(true);
        }
        if (value == null)
        {
            Context.workbook.opi().GetSettings().bspy().caid(true);
        }
        else
        {
            formula.auqp(Context, value);
        }
        WriteFormula((FormulaCell2)formula);
    }

    /// <summary>
    /// Empty hook called by PrepareArrayRange and SetArrayFormula before the range is built.
    /// </summary>
    internal virtual void ValidateRange(int rowCount, int columnCount)
    {
    }

    /// <summary>
    /// Empty hook called at the start of dynamic-array writes.
    /// </summary>
    internal virtual void PrepareWrite()
    {
    }

    /// <summary>
    /// Stores a formula built from its own copy of tokens, so cells filled from one master never
    /// share a token array. isArray marks the result with auqu(true).
    /// </summary>
    internal void StoreFormulaCopy(byte[] tokens, bool isArray, bool inString, object value)
    {
        byte[] copy = new byte[tokens.Length];
        Array.Copy(tokens, copy, tokens.Length);
        StoreFormulaBytes(copy, value, inString);
        if (isArray)
        {
            ((FormulaCell2)Cell.aktt).auqu(true);
        }
    }

    /// <summary>
    /// Caches values[rowIndex][columnIndex] on the master when that entry exists, stores the
    /// master, and fills the remaining cells unless bhmb() holds for range. rowIndex must be -1
    /// whenever values is null, since a non-negative rowIndex reads values.Length.
    /// </summary>
    internal void StoreSharedFormulaAt(byte[] tokens, CellRange6 range, FormulaParser parser, object[][] values, int rowIndex, int columnIndex)
    {
        object value = null;
        if (rowIndex > -1 && rowIndex < values.Length)
        {
            object[] row = values[rowIndex];
            if (row != null && columnIndex < row.Length)
            {
                value = row[columnIndex];
            }
        }
        StoreSharedFormula(tokens, range, parser, value);
        if (!range.bhmb())
        {
            FillRangeFormulas(range, values, rowIndex, columnIndex);
        }
    }

    /// <summary>
    /// Writes a copy of this cell's formula tokens, array flag and string flag into every other
    /// cell of range, skipping this cell. A range for which bhmc() holds is walked as one row, one
    /// for which bhmf() holds as one column, and any other range row by row. Each cell takes the
    /// next entry of values as its cached value. Once a row or the rows run out, the index becomes
    /// -1 and the remaining cells get none.
    /// </summary>
    internal void FillRangeFormulas(CellRange6 range, object[][] values, int rowIndex, int columnIndex)
    {
        FormulaCell2 formula = (FormulaCell2)Cell.aktt;
        bool isArray = formula.auqt();
        bool inString = formula.auqv();
        byte[] tokens = formula.auqj;
        if (range.bhmc())
        {
            Row row = Context.aify().GetCellWithOptions(range.bhlw, false, true, false);
            object[] rowValues = null;
            int index = -1;
            if (rowIndex > -1 && rowIndex < values.Length)
            {
                rowValues = values[rowIndex];
                if (rowValues != null && columnIndex < rowValues.Length)
                {
                    index = columnIndex;
                }
            }
            int currentColumn = Cell.aktq;
            for (int column = range.bhly; column <= range.bhlz; column++)
            {
                // Skipping this cell still advances index, so the values stay aligned: for values
                // [a, b, c] over columns 3 to 5 with this cell at column 3, column 4 gets b and
                // column 5 gets c.
                if (column != currentColumn)
                {
                    object value = null;
                    if (index > -1)
                    {
                        if (index < rowValues.Length)
                        {
                            value = rowValues[index];
                            index++;
                        }
                        else
                        {
                            index = -1;
                        }
                    }
                    row.LoadCell(column, false, true).StoreFormulaCopy(tokens, isArray, inString, value);
                }
                else if (index > -1)
                {
                    index++;
                }
            }
        }
        else if (range.bhmf())
        {
            // The current row is identified by Model.GetCount(), the same row number
            // StoreFormulaBytes gives new formulas.
            int currentRow = Model.GetCount();
            int index = -1;
            if (rowIndex > -1 && rowIndex < values.Length)
            {
                index = rowIndex;
            }
            for (int rowNumber = range.bhlw; rowNumber <= range.bhlx; rowNumber++)
            {
                if (currentRow != rowNumber)
                {
                    object value = null;
                    if (index > -1)
                    {
                        if (index < values.Length)
                        {
                            object[] rowValues = values[index];
                            if (rowValues != null && columnIndex < rowValues.Length)
                            {
                                value = rowValues[columnIndex];
                            }
                            index++;
                        }
                        else
                        {
                            index = -1;
                        }
                    }
                    Context.aify().GetCellWithOptions(rowNumber, false, true, false).LoadCell(range.bhly, false, true).StoreFormulaCopy(tokens, isArray, inString, value);
                }
                else if (index > -1)
                {
                    index++;
                }
            }
        }
        else
        {
            int currentRow = Model.GetCount();
            int rowPosition = -1;
            if (rowIndex > -1 && rowIndex < values.Length)
            {
                rowPosition = rowIndex;
            }
            for (int rowNumber = range.bhlw; rowNumber <= range.bhlx; rowNumber++)
            {
                object[] rowValues = null;
                int index = -1;
                if (rowPosition > -1)
                {
                    if (rowPosition < values.Length)
                    {
                        rowValues = values[rowPosition];
                        if (rowValues != null && columnIndex < rowValues.Length)
                        {
                            index = columnIndex;
                        }
                        rowPosition++;
                    }
                    else
                    {
                        rowPosition = -1;
                    }
                }
                Row row = Context.aify().GetCellWithOptions(rowNumber, false, true, false);
                int currentColumn = Cell.aktq;
                for (int column = range.bhly; column <= range.bhlz; column++)
                {
                    if (column != currentColumn || rowNumber != currentRow)
                    {
                        object value = null;
                        if (index > -1)
                        {
                            if (index < rowValues.Length)
                            {
                                value = rowValues[index];
                                index++;
                            }
                            else
                            {
                                index = -1;
                            }
                        }
                        row.LoadCell(column, false, true).StoreFormulaCopy(tokens, isArray, inString, value);
                    }
                    else if (index > -1)
                    {
                        index++;
                    }
                }
            }
        }
        // Other cells of this row were written through LoadCell, so this cell's slot is looked up
        // again before returning.
        Reposition();
    }

    /// <summary>
    /// Decides whether the formula can be evaluated, running a Check-mode calculation first when
    /// aurd() holds. The leading byte of the tokens selects the case. With 1, the tokens to scan
    /// are the FormulaCell4's own GetTokens() when kzm() holds, or else those of the master found
    /// at the row and column read from the stream, with false when none exists. With 2 the result
    /// is always false. The chosen tokens are scanned into a dej collector, and the result is true
    /// only when btxj returns false and altz() holds.
    /// </summary>
    public bool IsFormulaEvaluable()
    {
        if (isNew)
        {
            Reposition();
        }
        if (Cell.akts != ValueKind11.Formula)
        {
            return false;
        }
        FormulaCell2 formula = (FormulaCell2)Cell.aktt;
        Workbook book = Context.aihd().bcwg();
        if (formula.aurd())
        {
            FormulaParser parser = new FormulaParser(book, ParseMode2.Check, false);
            book.CalculateWithContext(parser);
            parser.Dispose();
        }
        BinaryReader2 reader = book.CreateWriteStrategy();
        reader.rqh(formula.auqj, 0, -1);
        byte kind = reader.btya();
        if (kind == 1)
        {
            if (formula.kzm())
            {
                reader.rqh(((FormulaCell4)(object)formula).GetTokens(), 0, -1);
            }
            else
            {
                reader.btxt();
                int row = reader.rqk();
                FormulaCell2 master = formula.auqp(Context, row, reader.rql());
                if (master == null)
                {
                    return false;
                }
                reader.rqh(((FormulaCell4)(object)master).GetTokens(), 0, -1);
            }
        }
        else if (kind == 2)
        {
            return false;
        }
        dej flags = new dej(book.GetWorksheets(), reader);
        return !reader.btxj((IFeatureFlags)flags) && flags.altz();
    }

    /// <summary>
    /// Recalculates the workbook with CalculateFormulas(false), then evaluates the formula into a
    /// new cgs through an EncodedSegmentWriter. Returns null when the cell holds no formula. A
    /// cached context is released with yvl() and a fresh one is disposed.
    /// </summary>
    public cgs ConvertToArray()
    {
        if (isNew)
        {
            Reposition();
        }
        if (!HasFormula())
        {
            return null;
        }
        Worksheet3 sheet = Context.workbook;
        sheet.oph().CalculateFormulas(false);
        CalculationOptions options = new CalculationOptions();
        options.caqg = true;
        options.caqh = false;
        EvalContext context;
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedEvaluator))
        {
            context = Context.workbook.opi().apmm.pta(options);
            context.aisw(Context.workbook);
        }
        else
        {
            context = new EvalContext(sheet, ContextKind.Calculation, options);
        }
        context.aisy();
        cgs result = new cgs();
        EncodedSegmentWriter writer = new EncodedSegmentWriter(context, context.akqo(), result, false);
        ((FormulaCell2)Cell.aktt).auqp(writer);
        if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedEvaluator))
        {
            context.Dispose();
        }
        else
        {
            context.akqh.yvl();
        }
        return result;
    }

    public CellEditor[] GetCellsInRange(bool recursive)
    {
        return Context.aifk(recursive, GetRow(), (int)Cell.aktq);
    }

    /// <summary>
    /// Enumerates through the aier journal's wfv for this formula's auqi slot, using a fresh
    /// calculation context. Returns null when the cell has no formula or there is no journal.
    /// </summary>
    [ItemName("ReferredArea")]
    public IEnumerator GetReferredArea()
    {
        if (Cell.akts != ValueKind11.Formula || Context.aier.Journal == null)
        {
            return null;
        }
        CalculationOptions options = new CalculationOptions();
        options.caqg = true;
        options.caqh = false;
        EvalContext context = new EvalContext(Context.workbook, ContextKind.Calculation, options);
        return Context.aier.Journal.wfv(context, ((FormulaCell2)Cell.aktt).auqi);
    }

    [ItemName("Cell")]
    public IEnumerator GetCellEnumerator(bool recursive)
    {
        return Context.aigf(GetRow(), (int)Cell.aktq, recursive);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public IEnumerator GetCellsEnumerator()
    {
        return GetCellEnumerator(false);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public IEnumerator GetCellsEnumeratorWith(bool recursive)
    {
        return GetCellEnumerator(recursive);
    }

    internal byte[] GetFormulaBytes()
    {
        if (Cell.akts != ValueKind11.Formula)
        {
            return null;
        }
        return ((FormulaCell2)Cell.aktt).auqj;
    }

    /// <summary>
    /// Stores compiled tokens in this cell. A cell without a formula gets a new FormulaCell2 that
    /// WriteFormula registers. An existing formula for which kzn() holds is swapped for a new
    /// FormulaCell2 at the same aier slot. Any other formula keeps its object and takes the tokens
    /// in place. A null value sets the settings' caid flag and logs only if a non-Null cached
    /// result is dropped; a given value logs when aure() reports a change.
    /// </summary>
    internal void StoreFormulaBytes(byte[] tokens, object value, bool inString)
    {
        FormulaCell2 formula;
        if (Cell.akts != ValueKind11.Formula)
        {
            formula = new FormulaCell2(Model.GetCount(), (int)Cell.aktq, tokens);
            if (value == null)
            {
                Context.workbook.opi().GetSettings().bspy().caid(true);
            }
            else
            {
                formula.auqp(Context, value);
            }
            if (inString)
            {
                formula.auqw(true);
            }
            WriteFormula(formula);
            return;
        }
        FormulaCell2 existing = (FormulaCell2)Cell.aktt;
        if (existing.kzn())
        {
            FormulaCell2 replacement = new FormulaCell2(Model.GetCount(), (int)Cell.aktq, tokens);
            Context.aier.Replace(existing.auqi, replacement);
            if (value == null)
            {
                Context.workbook.opi().GetSettings().bspy().caid(true);
                if (existing.auqk != ValueKind11.Null)
                {
                    RecordChange();
                }
            }
            else
            {
                // The old cached result is copied onto the replacement before value is applied,
                // and aure() then decides whether to log.
                replacement.auqk = existing.auqk;
                replacement.auql = existing.auql;
                replacement.auqp(Context, value);
                if (replacement.aure())
                {
                    RecordChange();
                }
            }
            Cell.aktt = replacement;
            if (inString)
            {
                replacement.auqw(true);
            }
        }
        else
        {
            existing.auqj = tokens;
            existing.auqp(Context);
            if (value == null)
            {
                Context.workbook.opi().GetSettings().bspy().caid(true);
                if (existing.auqk != ValueKind11.Null)
                {
                    existing.auqk = ValueKind11.Null;
                    existing.auql = null;
                    RecordChange();
                }
            }
            else
            {
                existing.auqp(Context, value);
                if (existing.aure())
                {
                    RecordChange();
                }
            }
            if (inString)
            {
                existing.auqw(true);
            }
        }
    }

    /// <summary>
    /// Repositions, then reports the formula's auqq(); false for cells without a formula.
    /// </summary>
    public bool IsSharedFormula()
    {
        if (isNew)
        {
            Reposition();
        }
        if (Cell.akts != ValueKind11.Formula)
        {
            return false;
        }
        return ((FormulaCell2)Cell.aktt).auqq();
    }

    /// <summary>
    /// True only for a formula flagged auqt() whose shared master reports a nonzero area kind. The
    /// formula is either that master itself (auqq()) or finds the master through aurc(Context).
    /// </summary>
    public bool IsArrayFormula()
    {
        if (isNew)
        {
            Reposition();
        }
        if (Cell.akts != ValueKind11.Formula || !((FormulaCell2)Cell.aktt).auqt())
        {
            return false;
        }
        if (((FormulaCell2)Cell.aktt).auqq())
        {
            return ((FormulaCell4)Cell.aktt).GetAreaKind() != 0;
        }
        DefinedName master = ((FormulaCell2)Cell.aktt).aurc(Context);
        if (master == null || !master.auqq())
        {
            return false;
        }
        return ((FormulaCell4)(object)master).GetAreaKind() != 0;
    }

    /// <summary>
    /// Area of the master found through aurc(Context), or default(CellRange6) when there is no
    /// formula or no shared master.
    /// </summary>
    public CellRange6 GetArrayRange()
    {
        if (Cell.akts != ValueKind11.Formula)
        {
            return default(CellRange6);
        }
        DefinedName master = ((FormulaCell2)Cell.aktt).aurc(Context);
        if (master == null || !master.auqq())
        {
            return default(CellRange6);
        }
        return master.bnmh();
    }

    internal bool HasArrayResult()
    {
        if (Cell.akts != ValueKind11.Formula)
        {
            return false;
        }
        return ((FormulaCell2)Cell.aktt).auqr();
    }

    /// <summary>
    /// Public form that repositions first. IsArrayFormulaInternal reports auqt() alone, without the
    /// master check that IsArrayFormula makes.
    /// </summary>
    public bool IsArrayFormulaChecked()
    {
        if (isNew)
        {
            Reposition();
        }
        return IsArrayFormulaInternal();
    }

    [Obsolete("Use IsArrayFormula instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public bool IsArrayMember
    {
        get
        {
            if (isNew)
            {
                Reposition();
            }
            return IsArrayFormulaInternal();
        }
    }

    internal bool IsArrayFormulaInternal()
    {
        if (Cell.akts != ValueKind11.Formula)
        {
            return false;
        }
        return ((FormulaCell2)Cell.aktt).auqt();
    }

    public bool IsTableFormulaChecked()
    {
        if (isNew)
        {
            Reposition();
        }
        return IsTableFormulaInternal();
    }

    /// <summary>
    /// Calls kzm with true unless the workbook is in legacy compatibility.
    /// </summary>
    internal bool IsTableFormulaInternal()
    {
        if (Cell.akts != ValueKind11.Formula)
        {
            return false;
        }
        FormulaCell2 formula = (FormulaCell2)Cell.aktt;
        return formula.kzm(!Context.workbook.opi().IsLegacyCompatibility());
    }

    public bool IsDataTable()
    {
        if (isNew)
        {
            Reposition();
        }
        return IsDataTableInternal();
    }

    [Obsolete("Use IsTableFormula instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public bool IsTableMember
    {
        get
        {
            if (isNew)
            {
                Reposition();
            }
            return IsDataTableInternal();
        }
    }

    /// <summary>
    /// Same pattern with kzn. EnsureNotPartOfArray throws when this holds for a formula without
    /// kzn(), so setters refuse such cells.
    /// </summary>
    internal bool IsDataTableInternal()
    {
        if (Cell.akts != ValueKind11.Formula)
        {
            return false;
        }
        FormulaCell2 formula = (FormulaCell2)Cell.aktt;
        return formula.kzn(!Context.workbook.opi().IsLegacyCompatibility());
    }

    /// <summary>
    /// Convenience form that evaluates to find both the size and the values, with no precomputed
    /// values.
    /// </summary>
    public CellRange6 SetDynamicArrayFormula(string formula, bvn options, bool calculate)
    {
        PrepareWrite();
        return SetDynamicArrayFormula(formula, options, (object[][])null, true, calculate);
    }

    /// <summary>
    /// Uses calculation options caqg true and caqh false, as ConvertToArray and GetReferredArea do.
    /// </summary>
    public CellRange6 SetDynamicArrayFormula(string formula, bvn options, object[][] values, bool calculateRange, bool calculateValue)
    {
        CalculationOptions calculation = new CalculationOptions();
        calculation.caqg = true;
        calculation.caqh = false;
        return SetDynamicArrayFormula(formula, options, values, calculateRange, calculateValue, calculation);
    }

    /// <summary>
    /// Stores a formula whose result may spill over neighbouring cells and returns the covered
    /// range, or CellRange6.bhlv for null or blank text. The formula is compiled once and stored
    /// here as a single-cell master. Its size then comes from values, from a dimensions query or
    /// from full evaluation. A 1x1 result gets area kind 1. A larger result gets kind 2 and no
    /// spill when a pivot item sits at this cell or a non-empty cell lies in the range; otherwise
    /// the area is widened and the cells are filled.
    /// </summary>
    public CellRange6 SetDynamicArrayFormula(string formula, bvn options, object[][] values, bool calculateRange, bool calculateValue, CalculationOptions calculation)
    {
        if (formula == null)
        {
            return CellRange6.bhlv;
        }
        string text = formula.Trim();
        if (text.Length < 1)
        {
            return CellRange6.bhlv;
        }
        Context.aihd().bcyx().aofg(true);
        Context.aifk(2);
        TextRules.bshd(text);
        PrepareWrite();
        if (isNew)
        {
            Reposition();
        }
        else
        {
            MoveToNextRow();
        }
        EnsureNotPartOfArray();
        FormulaParser parser;
        if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
        {
            parser = Context.workbook.opi().apmm.ptb(options.acyq);
            parser.aisw(Context.workbook);
        }
        else
        {
            parser = new FormulaParser(Context.workbook, ParseMode2.Default, options.acyq);
        }
        PrepareContext((EvalContext2)parser);
        parser.airp = true;
        parser.hasHeader = options.acyr;
        parser.airt = options.acys;
        parser.ReferenceTable = options.acyx;
        if (options.acyv)
        {
            parser.IsStrictSyntax = options.acyw;
        }
        byte[] tokens = parser.CompileString(text, false);
        // The range starts as the single cell at the parser's anchor, set by PrepareContext.
        CellRange6 range = CellRange6.bhmb(parser.bkye, (int)parser.bkyf);
        // The supplied size comes from values: its row count and the length of its first row. The
        // first entry becomes the master's cached value.
        int givenRows = values == null ? 0 : values.Length;
        int givenColumns = 0;
        object firstValue = null;
        if (givenRows > 0)
        {
            object[] firstRow = values[0];
            if (firstRow != null)
            {
                givenColumns = firstRow.Length;
                if (givenColumns > 0)
                {
                    firstValue = firstRow[0];
                }
            }
        }
        StoreSharedFormula(tokens, range, parser, firstValue);
        if (!Context.workbook.saveOptions.bdvw(LayoutFlags.CachedParser))
        {
            parser.Dispose();
        }
        FormulaCell4 master = (FormulaCell4)Cell.aktt;
        EvalContext context = null;
        ICursor result = null;
        int rows = 1;
        int columns = 1;
        // An evaluation context is needed unless the caller supplied values and asked for neither
        // the value nor the range to be calculated; in that case the size is taken from values as
        // it is.
        if (calculateValue | calculateRange || givenColumns < 1)
        {
            if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedEvaluator))
            {
                context = Context.workbook.opi().apmm.pta(calculation);
                context.aisw(Context.workbook);
            }
            else
            {
                context = new EvalContext(Context.workbook, ContextKind.Calculation, calculation);
            }
            PrepareContext((EvalContext2)context);
            context.bkyc = master;
            context.akpv = true;
            context.akqd = CellRange6.bhlv;
            context.akqb = context.akqh.ytu;
            // The tokens are parsed into an expression once, and that expression is used for both
            // the dimensions query and the evaluation.
            Cell2 expression = ControlLookup.CreateFromBytesChecked((EvalContext2)context, tokens, 0, -1, false);
            if (calculateValue)
            {
                bool mustEvaluate;
                if (givenColumns > 0)
                {
                    mustEvaluate = false;
                    if (calculateRange)
                    {
                        // akpy is raised only for the ArrayDimensions query, and the row and
                        // column counts are unpacked from the returned long by eef.arol and
                        // eef.arom.
                        context.akpy = true;
                        long dimensions = expression.ped(context, CellFlags.ArrayDimensions);
                        context.akpy = false;
                        rows = eef.arol(dimensions);
                        columns = eef.arom(dimensions);
                        // Supplied values smaller than the computed size force an evaluation.
                        if (rows > givenRows || columns > givenColumns)
                        {
                            mustEvaluate = true;
                        }
                    }
                    else
                    {
                        rows = givenRows;
                        columns = givenColumns;
                    }
                    if (!mustEvaluate)
                    {
                        // Any absent row, any row shorter than columns, or any null entry also
                        // forces a full evaluation, so a 2x2 values array with one null is
                        // recomputed.
                        for (int i = 0; i < rows; i++)
                        {
                            object[] rowValues = values[i];
                            if (rowValues == null || rowValues.Length < columns)
                            {
                                mustEvaluate = true;
                                break;
                            }
                            foreach (object item in rowValues)
                            {
                                if (item == null)
                                {
                                    mustEvaluate = true;
                                    break;
                                }
                            }
                            if (mustEvaluate)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    mustEvaluate = true;
                }
                if (mustEvaluate)
                {
                    result = master.Evaluate(context, expression, false);
                    // A null result is treated as a 1x1 empty view, so the code below always has a
                    // cursor.
                    if (result == null)
                    {
                        rows = 1;
                        columns = 1;
                        result = new EmptyView((Cell2)ArgumentSentinels.Empty2, 1, 1);
                    }
                    else
                    {
                        rows = result.RowCount();
                        columns = result.ColumnCount();
                        // When no values were supplied, a single-value result is cached on the
                        // master directly, with akqd set to the range.
                        if (calculateValue && givenColumns < 1 && rows == 1 && columns == 1)
                        {
                            context.akqd = range;
                            master.aurc(result.GetValue(0, 0).pvj(context), context);
                        }
                    }
                }
            }
            else
            {
                context.akpy = true;
                long dimensions = expression.ped(context, CellFlags.ArrayDimensions);
                context.akpy = false;
                rows = eef.arol(dimensions);
                columns = eef.arom(dimensions);
            }
        }
        else
        {
            rows = givenRows;
            columns = givenColumns;
        }
        bool spill;
        // A 1x1 result never spills.
        if (rows == 1 && columns == 1)
        {
            spill = false;
            master.SetAreaKind(1);
        }
        else
        {
            // A 3x2 result anchored at row 4, column 2 covers rows 4-6 and columns 2-3.
            range = CellRange6.bhma(range.bhlw, range.bhly, range.bhlw + rows - 1, range.bhly + columns - 1);
            if (Context.workbook.pivotTables != null && Context.workbook.pivotTables.ItemAt(Model.GetCount(), (int)Cell.aktq) != null)
            {
                spill = false;
                master.SetAreaKind(2);
            }
            else
            {
                NonEmptyTest test = new NonEmptyTest(false);
                CellEditor blocking;
                // The search for non-empty cells starts just after the master cell: on the next
                // row for a range for which bhmf() holds, and on the next column otherwise.
                if (range.bhmf())
                {
                    blocking = Context.aifk(range, range.bhlw + 1, range.bhly, (IMatchTest)test, false, true);
                }
                else
                {
                    blocking = Context.aifk(range, range.bhlw, range.bhly + 1, (IMatchTest)test, false, true);
                }
                if (blocking != null)
                {
                    spill = false;
                    master.SetAreaKind(2);
                }
                else
                {
                    // Only here does the master's area grow to the full range. The blocked cases
                    // keep the single-cell area, although the method still returns the full
                    // computed range.
                    spill = true;
                    master.bnmh(CellRange6.bhmg(range));
                    master.SetAreaKind(1);
                }
            }
        }
        // The slot is looked up again after evaluation and before any other cell is written.
        if (isNew)
        {
            Reposition();
        }
        else
        {
            MoveToNextRow();
        }
        if (spill)
        {
            if (givenColumns > 0)
            {
                if (result != null)
                {
                    // Absent entries in values are filled from the result in place, growing short
                    // rows, and a null result item is stored as 0. The caller's array is therefore
                    // modified.
                    for (int i = 0; i < rows && i < values.Length; i++)
                    {
                        object[] rowValues = values[i];
                        if (rowValues == null)
                        {
                            rowValues = new object[columns];
                            values[i] = rowValues;
                            ArrayViewFactory.FillObjectArray(result.Column(i), rowValues, context, true);
                        }
                        else
                        {
                            if (rowValues.Length < columns)
                            {
                                object[] grown = new object[columns];
                                Array.Copy(rowValues, 0, grown, 0, rowValues.Length);
                                rowValues = grown;
                                values[i] = grown;
                            }
                            for (int j = 0; j < columns; j++)
                            {
                                if (rowValues[j] == null)
                                {
                                    object item = result.GetValue(i, j).ped(context);
                                    if (item == null)
                                    {
                                        rowValues[j] = 0;
                                    }
                                    else
                                    {
                                        rowValues[j] = item;
                                    }
                                }
                            }
                        }
                    }
                    ((ComponentBase)result).SetFlag(true);
                }
                // Every spilled cell then gets a formula copy, with its cached value taken from
                // the completed values.
                FillRangeFormulas(range, values, 0, 0);
            }
            else
            {
                // Without values, the cells get formulas with no cached values, and the master
                // stores the whole result when calculateValue is set.
                FillRangeFormulas(range, (object[][])null, -1, -1);
                if (calculateValue)
                {
                    master.StoreResult(context, result, true);
                    ((ComponentBase)result).SetFlag(true);
                }
                else
                {
                    Context.workbook.opi().GetSettings().bspy().caid(true);
                }
            }
        }
        // The context is released by the usual rule: yvl() for a cached one, Dispose for one
        // created here.
        if (context != null)
        {
            if (Context.workbook.saveOptions.bdvw(LayoutFlags.CachedEvaluator))
            {
                context.akqh.yvl();
            }
            else
            {
                context.Dispose();
            }
        }
        return range;
    }

    /// <summary>
    /// Data-table variant whose row and column inputs are given as text. The CellRange5 built over
    /// the prepared range acts as the master, and ApplyRangeFormula stores it and fills the range.
    /// </summary>
    public void SetTableFormula(int rowCount, int columnCount, string rowInput, string columnInput, object[][] values)
    {
        Context.aifk(2);
        CellRange6 range = PrepareArrayRange(rowCount, columnCount);
        CellRange5 table = new CellRange5(range.bhlw, range.bhly, range, Context, true, true, rowInput, columnInput, false, false);
        ApplyRangeFormula((DefinedName)table, values);
    }

    /// <summary>
    /// Single-input variant; isRowInput says which input the one reference is.
    /// </summary>
    public void SetTableFormula(int rowCount, int columnCount, string input, bool isRowInput, object[][] values)
    {
        Context.aifk(2);
        CellRange6 range = PrepareArrayRange(rowCount, columnCount);
        CellRange5 table = new CellRange5(range.bhlw, range.bhly, range, Context, false, isRowInput, input, (string)null, false, false);
        ApplyRangeFormula((DefinedName)table, values);
    }

    /// <summary>
    /// Two-input variant with numeric input coordinates.
    /// </summary>
    public void SetTableFormula(int rowCount, int columnCount, int rowInputRow, int rowInputColumn, int columnInputRow, int columnInputColumn, object[][] values)
    {
        Context.aifk(2);
        CellRange6 range = PrepareArrayRange(rowCount, columnCount);
        CellRange5 table = new CellRange5(range.bhlw, range.bhly, range, Context, true, true, rowInputRow, rowInputColumn, columnInputRow, columnInputColumn, false, false);
        ApplyRangeFormula((DefinedName)table, values);
    }

    /// <summary>
    /// Single-input numeric variant; -1, -1 are passed for the second input's coordinates.
    /// </summary>
    public void SetTableFormula(int rowCount, int columnCount, int inputRow, int inputColumn, bool isRowInput, object[][] values)
    {
        Context.aifk(2);
        CellRange6 range = PrepareArrayRange(rowCount, columnCount);
        CellRange5 table = new CellRange5(range.bhlw, range.bhly, range, Context, false, isRowInput, inputRow, inputColumn, -1, -1, false, false);
        ApplyRangeFormula((DefinedName)table, values);
    }

    /// <summary>
    /// Rejects non-positive sizes with ArgumentOutOfRangeException, runs ValidateRange and looks up
    /// the slot again. The range starts at this cell's Model.GetCount() row and Cell.aktq column,
    /// so 3 rows by 2 columns at row 4, column 2 gives rows 4-6 and columns 2-3.
    /// Context.aier.ApplyMove(range) is applied before the range is returned.
    /// </summary>
    private CellRange6 PrepareArrayRange(int rowCount, int columnCount)
    {
        if (rowCount <= 0 || columnCount <= 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        ValidateRange(rowCount, columnCount);
        if (isNew)
        {
            Reposition();
        }
        else
        {
            MoveToNextRow();
        }
        CellRange6 range = CellRange6.bhma(Model.GetCount(), (int)Cell.aktq, Model.GetCount() + rowCount - 1, Cell.aktq + columnCount - 1);
        Context.aier.ApplyMove(range);
        return range;
    }

    /// <summary>
    /// Caches the first value on the master when there is one and registers it through
    /// WriteFormula. It then fills the other cells of the area with values from row 0, or with no
    /// values when values is null. An area for which bhmb() holds needs no filling.
    /// </summary>
    private void ApplyRangeFormula(DefinedName formula, object[][] values)
    {
        object value = null;
        if (values != null && values.Length != 0)
        {
            object[] firstRow = values[0];
            if (firstRow != null && firstRow.Length != 0)
            {
                value = firstRow[0];
            }
        }
        if (value == null)
        {
            Context.workbook.opi().GetSettings().bspy().caid(true);
        }
        else
        {
            formula.auqp(Context, value);
        }
        WriteFormula((FormulaCell2)formula);
        if (!formula.bnmh().bhmb())
        {
            if (values == null)
            {
                FillRangeFormulas(formula.bnmh(), values, -1, -1);
                return;
            }
            FillRangeFormulas(formula.bnmh(), values, 0, 0);
        }
    }

    /// <summary>
    /// Turns a master with an array result into an ordinary formula and rewrites the formulas that
    /// point at it. The master tokens are copied and rewritten by PayloadRouter.WriteSegment for
    /// the master's own position, and a new FormulaCell2 replaces the master in Context.aier and in
    /// Cell. Each other formula in the area whose tokens start with byte 1 and carry the master's
    /// row and column then gets its own copy, rewritten for its own position.
    /// </summary>
    internal void RecalculateSharedFormulas()
    {
        if (!HasArrayResult())
        {
            return;
        }
        FormulaCell4 master = (FormulaCell4)Cell.aktt;
        byte[] tokens = master.GetTokens();
        byte[] copy = new byte[tokens.Length];
        Array.Copy(tokens, copy, tokens.Length);
        PayloadRouter.WriteSegment(copy, -1, -1, master.auqm, (int)master.auqn, Context.aihd());
        FormulaCell2 replacement = new FormulaCell2(master.auqm, (int)master.auqn);
        replacement.aurc((FormulaCell2)master);
        replacement.auqj = copy;
        Context.aier.Replace(master.auqi, replacement);
        Cell.aktt = replacement;
        BinaryReader2 reader = Context.workbook.opi().CreateWriteStrategy();
        CellRange6 area = master.bnmh();
        int firstColumn = area.bhly;
        int lastColumn = area.bhlz;
        RowCollection2 rows = Context.aify();
        Context.aifw();
        CellItem rowCursor = rows.bigc.tyd(area.bhlw, area.bhlx, false);
        CellValue2 probe = new CellValue2();
        CellValue2 value;
        while (rowCursor.ldf())
        {
            ValueBuffer data = rowCursor.tzd();
            Cursor cellCursor = data.ResolveRange(firstColumn, lastColumn, false);
            if (cellCursor != null)
            {
                while (true)
                {
                    int index = cellCursor.ackx();
                    if (index < 0)
                    {
                        break;
                    }
                    value = data.Extract(index, probe, 7);
                    if (value.akts == ValueKind11.Formula)
                    {
                        FormulaCell2 formula = (FormulaCell2)value.aktt;
                        // The replacement itself is skipped, since it was rewritten above.
                        if ((object)formula != (object)replacement)
                        {
                            reader.rqh(formula.auqj, 0, -1);
                            if (reader.btya() == 1)
                            {
                                reader.btxu(1);
                                if (reader.rqk() == replacement.auqm && reader.rql() == replacement.auqn)
                                {
                                    // A fresh copy per cell keeps each formula's token array
                                    // separate.
                                    copy = new byte[tokens.Length];
                                    Array.Copy(tokens, copy, tokens.Length);
                                    PayloadRouter.WriteSegment(copy, -1, -1, data.Capacity(), (int)value.aktq, Context.aihd());
                                    formula.auqj = copy;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// When this cell's tokens point at another formula (annx with byte 1), the referenced cell is
    /// found: this cell, another cell in the same row through LoadCell, or a cell on another row
    /// through aigh. If that cell holds a formula with an array result, RecalculateSharedFormulas
    /// runs on it. CopyInternal calls this before copying a table formula.
    /// </summary>
    internal void UpdateReferencedFormulas()
    {
        if (!HasFormula())
        {
            return;
        }
        byte[] tokens = ((FormulaCell2)Cell.aktt).auqj;
        if (!Context.aihd().bcww().annx((byte)1, tokens))
        {
            return;
        }
        int row = 0;
        int column = 0;
        Context.aihd().bcww().annx(tokens, out row, out column);
        CellEditor target;
        if (row == GetRow())
        {
            if (column == Cell.aktq)
            {
                target = this;
            }
            else
            {
                target = Model.LoadCell(column, true, true);
            }
        }
        else
        {
            target = Context.aigh(row, column);
        }
        if (target != null && target.HasFormula() && ((FormulaCell2)target.Cell.aktt).auqr())
        {
            target.RecalculateSharedFormulas();
        }
    }

    /// <summary>
    /// Clears the cells of an array formula's area when this cell's formula is flagged auqt() and
    /// its master from aurc(Context) satisfies kzm(). The area is walked through Context.aifk with
    /// a brt test, which receives the master tokens when keepTokens is set. The slot is then looked
    /// up again.
    /// </summary>
    public void ClearFormulaArray(bool keepTokens)
    {
        Context.aifk(2);
        Reposition();
        if (Cell.akts != ValueKind11.Formula)
        {
            return;
        }
        FormulaCell2 formula = (FormulaCell2)Cell.aktt;
        if (!formula.auqt())
        {
            return;
        }
        DefinedName master = formula.aurc(Context);
        if (master == null || !master.kzm())
        {
            return;
        }
        CellRange6 area = master.bnmh();
        Context.aifk(area, area.bhlw, area.bhly, (IMatchTest)new brt(Context, keepTokens ? ((FormulaCell4)(object)master).GetTokens() : null), false, false);
        Reposition();
    }

    /// <summary>
    /// Copies source according to mode. A null source clears both value and format in the
    /// value-carrying modes, resets only the format for Formats and Formulas, and does nothing
    /// otherwise. With a source, formula modes copy the value through CopyStringFrom; format modes
    /// copy either the index (same workbook) or the style object; number-format modes merge only
    /// the style parts selected by FlagSet4 through ChartFactory.vah. A copied formula at a new
    /// position has its references shifted.
    /// </summary>
    internal void CopyByMode(CellEditor source, CopyOptions2 mode, CopyContext copy)
    {
        if (source == null)
        {
            switch (mode)
            {
                case CopyOptions2.All:
                case CopyOptions2.Default:
                case CopyOptions2.AllExceptBorders:
                case CopyOptions2.NoBorders:
                case CopyOptions2.FormulasAndNumberFormats:
                case CopyOptions2.Values:
                case CopyOptions2.ValuesAndFormats:
                case CopyOptions2.ValuesAndNumberFormats:
                    SetEmpty();
                    SetStyleIndex(-1);
                    return;
                case CopyOptions2.Formats:
                case CopyOptions2.Formulas:
                    SetStyleIndex(-1);
                    return;
                default:
                    return;
            }
        }
        FlagSet4 flags;
        bool copiedFormula = false;
        FormulaCell2 formula;
        switch (mode)
        {
            case CopyOptions2.All:
            case CopyOptions2.Default:
                CopyInternal(source, copy);
                break;
            case CopyOptions2.AllExceptBorders:
            case CopyOptions2.NoBorders:
                copiedFormula = source.HasFormula();
                CopyStringFrom(source, copy);
                CellFormat7 style = GetStyleCopy();
                flags = new FlagSet4();
                // AllExceptBorders sets flags 14 to 24 and 28 for the merge; the number-format
                // modes set only flag 14.
                flags.Flag14(true);
                flags.Flag28(true);
                flags.Flag22(true);
                flags.Flag23(true);
                flags.Flag24(true);
                flags.Flag15(true);
                flags.Flag16(true);
                flags.Flag17(true);
                flags.Flag18(true);
                flags.Flag20(true);
                flags.Flag21(true);
                flags.Flag19(true);
                ChartFactory.vah(source.GetStyleCopy(), style, flags);
                ApplyStyleInternal(style);
                break;
            case CopyOptions2.Formats:
                // Format indexes refer to a workbook's own table, so a style from another workbook
                // is passed as an object and indexed again through ApplyStyleInternal.
                if ((object)source.Context.aihd() != (object)Context.aihd())
                {
                    ApplyStyleInternal(source.GetCellStyle());
                    break;
                }
                SetStyleIndex(source.GetXfIndex());
                break;
            case CopyOptions2.Formulas:
                CopyStringFrom(source, copy);
                copiedFormula = source.HasFormula();
                break;
            case CopyOptions2.FormulasAndNumberFormats:
                CopyStringFrom(source, copy);
                FlagSet4 numberFlags = new FlagSet4();
                numberFlags.Flag14(true);
                CellFormat7 numberStyle = GetStyleCopy();
                ChartFactory.vah(source.GetStyleCopy(), numberStyle, numberFlags);
                ApplyStyleInternal(numberStyle);
                copiedFormula = source.HasFormula();
                break;
            case CopyOptions2.Values:
                SetValue(source.GetValueObject());
                break;
            case CopyOptions2.ValuesAndFormats:
                SetValue(source.GetValueObject());
                if ((object)source.Context.aihd() != (object)Context.aihd())
                {
                    ApplyStyleInternal(source.GetCellStyle());
                    break;
                }
                SetStyleIndex(source.GetXfIndex());
                break;
            case CopyOptions2.ValuesAndNumberFormats:
                SetValue(source.GetValueObject());
                FlagSet4 valueFlags = new FlagSet4();
                valueFlags.Flag14(true);
                CellFormat7 valueStyle = GetStyleCopy();
                ChartFactory.vah(source.GetStyleCopy(), valueStyle, valueFlags);
                ApplyStyleInternal(valueStyle);
                break;
        }
        if (copiedFormula && HasFormula())
        {
            // A formula copied from row 2, column 1 to row 5, column 3 is shifted by 3 rows and 2
            // columns.
            if (source.GetRow() != GetRow() || source.Cell.aktq != Cell.aktq)
            {
                formula = (FormulaCell2)Cell.aktt;
                PayloadRouter.WriteBlock(Context.aihd(), GetRow(), GetRow() - source.GetRow(), source.GetRow(), (int)Cell.aktq, Cell.aktq - source.Cell.aktq, (int)source.Cell.aktq, formula.auqj, -1, -1, copy);
                if (formula.kzm())
                {
                    ((FormulaCell4)(object)formula).UpdateBounds(Context.workbook, (object)Context == (object)source.Context, ((DefinedName)(object)source.GetFormula()).bnmh(), GetRow(), (int)Cell.aktq, copy);
                }
            }
        }
    }

    public void CopyFrom(CellEditor source)
    {
        Context.aifk(2);
        CopyContext copy = new CopyContext(CopyScope.Cells, source, this);
        CopyInternal(source, copy);
    }

    private void CopyInternal(CellEditor source, CopyContext copy)
    {
        Reposition();
        if (IsSameCell(source))
        {
            return;
        }
        Context.aihd().bcwg().CalculateFormulas(false);
        SetEmpty();
        if (source.IsTableFormulaInternal())
        {
            source.UpdateReferencedFormulas();
        }
        CopyCellFrom(source, copy);
        if (HasFormula())
        {
            if (copy.besv)
            {
                if (source.GetRow() != GetRow() || source.Cell.aktq != Cell.aktq)
                {
                    FormulaCell2 formula = (FormulaCell2)Cell.aktt;
                    PayloadRouter.WriteBlock(Context.aihd(), GetRow(), GetRow() - source.GetRow(), source.GetRow(), (int)Cell.aktq, Cell.aktq - source.Cell.aktq, (int)source.Cell.aktq, formula.auqj, -1, -1, copy);
                    if (formula.kzm())
                    {
                        ((FormulaCell4)(object)formula).UpdateBounds(Context.workbook, (object)Context == (object)source.Context, ((DefinedName)(object)source.GetFormula()).bnmh(), GetRow(), (int)Cell.aktq, copy);
                    }
                }
            }
        }
    }

    internal void CopyStringFrom(CellEditor source, CopyContext copy)
    {
        if (source.Cell.akts == ValueKind11.String)
        {
            CopyStringRef(source, copy);
            return;
        }
        if (source.HasFormula())
        {
            CopyFormulaFrom(source, copy);
            return;
        }
        SetTypedValue(source.Cell.akts, source.Cell.aktt, true);
    }

    internal void CopyCellFrom(CellEditor source, CopyContext copy)
    {
        if (source.Cell.akts == ValueKind11.String)
        {
            CopyStringRef(source, copy);
        }
        else if (source.HasFormula())
        {
            CopyFormulaFrom(source, copy);
        }
        else
        {
            SetTypedValue(source.Cell.akts, source.Cell.aktt, true);
        }
        if ((object)source.Context.aihd() != (object)Context.aihd())
        {
            if (copy != null)
            {
                int index = copy.beuf(source.GetXfIndex());
                SetStyleIndex(index);
            }
            else
            {
                ApplyStyleWithContext(source.GetCellStyle(), copy);
            }
        }
        else
        {
            SetStyleIndex(source.GetXfIndex());
        }
        Cell.aktv = source.Cell.aktv;
    }

    internal void CopyStringRef(CellEditor source, CopyContext copy)
    {
        CellStyleRef reference = (CellStyleRef)source.Cell.aktt;
        Cell.aktu = source.Cell.aktu;
        if ((object)Context.aihd() == (object)source.Context.aihd())
        {
            reference.bjzx++;
            SetTypedValue(ValueKind11.String, reference, true);
            return;
        }
        CellStyleRef shared;
        RelocatableSection section;
        CellStyleRef cached = (CellStyleRef)copy.betb[reference.bjzy];
        if (cached != null)
        {
            cached.bjzx++;
            SetTypedValue(ValueKind11.String, cached, true);
            return;
        }
        RelocatableSection original;
        if (reference.IsBase() || reference.IsReadOnly())
        {
            original = (RelocatableSection)(object)reference;
            section = reference.IsReadOnly() ? new ExtendedRecord(original.bjzw) : new RelocatableSection(original.bjzw, (byte[])null);
            section.Rebase(source.Context, original, source.GetXfIndex(), Context, copy);
            shared = Context.aifv().zrd((CellStyleRef)section);
            if (shared != null)
            {
                shared.bjzx++;
            }
            else
            {
                Context.aifv().zrb((CellStyleRef)section);
                shared = section;
            }
            SetTypedValue(ValueKind11.String, shared, true);
            copy.betb[reference.bjzy] = shared;
            return;
        }
        CellStyleRef plain = Context.aifv().zrc(reference.bjzw);
        copy.betb[reference.bjzy] = plain;
        SetTypedValue(ValueKind11.String, plain, true);
    }

    internal void CopyWithStyle(CellEditor source, CopyContext copy)
    {
        FormulaCell2 formula;
        if (source.Cell.akts == ValueKind11.String)
        {
            CopyStringRef(source, copy);
        }
        else if (source.HasFormula())
        {
            if (copy.beul() || (object)source.Context.aihd() == (object)Context.aihd())
            {
                formula = ((FormulaCell2)source.Cell.aktt).kzn(GetRow(), (int)Cell.aktq, source.Context.aihd(), Context.aihd(), copy);
                WriteFormula(formula);
            }
            else
            {
                CopyFormulaFrom(source, copy);
            }
        }
        else
        {
            SetTypedValue(source.Cell.akts, source.Cell.aktt, true);
        }
        if (copy.beul() || (object)source.Context.aihd() == (object)Context.aihd())
        {
            SetStyleIndex(source.GetStoredFormat());
            return;
        }
        int sourceFormat = source.GetStoredFormat();
        if (copy.betf[sourceFormat] != null)
        {
            SetStyleIndex((int)copy.betf[sourceFormat]);
            return;
        }
        CellFormat7 style = source.GetCellStyle();
        if (style == null)
        {
            SetStyleIndex(-1);
        }
        else
        {
            DefinedNameCollection2 table = (DefinedNameCollection2)(object)Context.aihd().bcxe();
            if (style.bmix != -1 && style.bmix != 0)
            {
                CellFormat7 parent;
                if (copy.betf[style.bmix] == null)
                {
                    parent = source.Context.aihd().bcwi(style.bmix);
                    copy.betf.Add(style.bmix, table.AddOrFind(parent, true, copy));
                }
                int parentIndex = (int)copy.betf[style.bmix];
                SetStyleIndex(table.PlaceEntry(style, parentIndex, copy));
            }
            else
            {
                SetStyleIndex(table.AddWithContext(style, copy));
            }
        }
        copy.betf.Add(sourceFormat, GetStoredFormat());
    }

    internal void CopyFormulaFrom(CellEditor source, CopyContext copy)
    {
        FormulaCell2 formula = (FormulaCell2)source.Cell.aktt;
        DefinedName master;
        byte[] tokens, copied;
        bool relocate = true;
        if (copy != null)
        {
            copy.beta = true;
            if (copy.betg == CopyScope.Cells)
            {
                master = formula.aurc(source.Context);
                if (master != null)
                {
                    if (master.auqr())
                    {
                        tokens = ((FormulaCell4)(object)master).GetTokens();
                        copied = new byte[tokens.Length];
                        Array.Copy(tokens, copied, tokens.Length);
                        PayloadRouter.WriteSegment(copied, -1, -1, formula.auqm, (int)formula.auqn, source.Context.aihd());
                        FormulaCell2 standalone = new FormulaCell2(formula.auqm, (int)formula.auqn);
                        standalone.aurc(formula);
                        standalone.auqj = copied;
                        formula = standalone;
                    }
                    else if (master.kzl())
                    {
                        relocate = false;
                    }
                }
            }
        }
        if (relocate)
        {
            FormulaCell2 relocated = formula.kzn(GetRow(), GetColumn(), source.Context.aihd(), Context.aihd(), copy);
            if (copy == null || copy.beta)
            {
                WriteFormula(relocated);
                return;
            }
        }
        if (formula.auqk == ValueKind11.String)
        {
            SetText((string)formula.auql);
            return;
        }
        SetTypedValue(formula.auqk, formula.auql, true);
    }

    internal RelocatableSection GetStringValue2()
    {
        return (RelocatableSection)Cell.aktt;
    }

    internal byte GetFormulaFlags()
    {
        return GetFormula().auqs();
    }

    internal void SetFormulaFlags(byte flags)
    {
        if (HasFormula())
        {
            GetFormula().auqp(flags);
        }
    }

    internal virtual void WriteFormula(FormulaCell2 formula)
    {
        if (Cell.akts == ValueKind11.Formula)
        {
            Context.aier.Replace(((FormulaCell2)Cell.aktt).auqi, formula);
            SetTypedValue(ValueKind11.Formula, formula, false);
            return;
        }
        Context.aier.Add(formula);
        SetTypedValue(ValueKind11.Formula, formula, true);
    }

    internal void SetRawValue(ValueKind11 kind, object value)
    {
        if (Cell.akts == ValueKind11.Formula)
        {
            FormulaCell2 formula = (FormulaCell2)Cell.aktt;
            formula.auqk = kind;
            formula.auql = value;
            return;
        }
        if (kind == ValueKind11.String)
        {
            SetTypedValue(ValueKind11.String, Context.aihd().bctj.zrc((string)value), false);
            return;
        }
        SetTypedValue(kind, value, false);
    }

    public object GetValueObject()
    {
        EnsureLoaded();
        return GetNativeValue();
    }

    public void PutValue(object value)
    {
        SetValue(value);
    }

    public bool IsNumericValue()
    {
        if (isNew)
        {
            Reposition();
        }
        return HasCustomFormat();
    }

    internal bool HasValue()
    {
        return HasCustomFormat();
    }

    internal void SetTextWithRuns(string text, ArrayList runs)
    {
        if (runs.Count == 0 || runs.Count == 1)
        {
            SetText(text);
            if (runs.Count == 1)
            {
                LayoutCell run = (LayoutCell)runs[0];
                CellFormat7 style = GetStyleCopy();
                style.bmkp().tij(run.GetFormatter(), (CopyContext)null);
                ApplyStyleInternal(style);
            }
        }
        else
        {
            RelocatableSection section = new RelocatableSection(text, (byte[])null);
            section.SetRangesList(runs);
            Context.aifv().zrb((CellStyleRef)section);
            SetTypedValue(ValueKind11.String, section, true);
        }
    }

    public LayoutCell GetSharedString(int start, int length)
    {
        Reposition();
        if (Cell.akts != ValueKind11.String)
        {
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187750868));
        }
        if (start < 0)
        {
            start = 0;
        }
        if (length == 0)
        {
            return new LayoutCell(start, length, Context.aihd());
        }
        RelocatableSection section = null;
        CellStyleRef reference = (CellStyleRef)Cell.aktt;
        if (reference.IsBase())
        {
            section = (RelocatableSection)Cell.aktt;
            if (section.HasData())
            {
                if (section.bjzx > 1)
                {
                    RelocatableSection copy = new RelocatableSection(section.bjzw, (byte[])null, 0);
                    copy.ApplyRelocationsFrom(section, this);
                    section.bjzx = section.bjzx - 1;
                    section = copy;
                    Context.aifv().zrb((CellStyleRef)section);
                    SetTypedValue(ValueKind11.String, section, false);
                }
                else
                {
                    section.ResolveData(this);
                }
            }
        }
        else
        {
            Context.aifv().zre(reference);
            section = new RelocatableSection(((CellStyleRef)Cell.aktt).bjzw, (byte[])null, 0);
            section.SetRangesList(new ArrayList());
            Context.aifv().zrb((CellStyleRef)section);
            SetTypedValue(ValueKind11.String, section, false);
        }
        ArrayList runs = section.GetRanges();
        LayoutCell run;
        for (int i = 0; i < runs.Count; i++)
        {
            run = (LayoutCell)runs[i];
            if (run.GetColumn() == length && run.GetRow() == start)
            {
                return run;
            }
        }
        run = new LayoutCell(start, length, Context.aihd());
        bool covered = false;
        for (int i = 0; i < runs.Count; i++)
        {
            LayoutCell existing = (LayoutCell)runs[i];
            if (existing.GetRow() <= start && existing.GetColumn() + existing.GetRow() >= length + start)
            {
                covered = true;
                run.GetFormatter().tij(existing.GetFormatter(), (CopyContext)null);
            }
        }
        if (!covered)
        {
            run.GetFormatter().tij(GetCellStyle().bmkp(), (CopyContext)null);
        }
        run.GetFormatter().tjr();
        runs.Add(run);
        return run;
    }

    public void Replace(string oldText, string newText, MatchOptions options)
    {
        if (GetValueType() != CellKind3.String)
        {
            SetText(GetDisplayText());
        }
        Context.aifk(2);
        if (options.ahkf() != null && !IsSharedString())
        {
            GetSharedString(0, GetDisplayText().Length);
        }
        CellStyleRef current = (CellStyleRef)Cell.aktt;
        CellStyleRef replaced = current.Replace(oldText, newText, options, (Regex)null, this);
        if (replaced != null)
        {
            if ((object)replaced != (object)current)
            {
                Context.aifv().zre(current);
                Context.aifv().zrb(replaced);
                SetTypedValue(ValueKind11.String, replaced, false);
            }
        }
    }

    public void InsertText(int index, string text)
    {
        if (GetValueType() != CellKind3.String)
        {
            SetText(GetDisplayText());
        }
        if (string.IsNullOrEmpty(GetDisplayText()))
        {
            SetText(text);
            return;
        }
        Context.aifk(2);
        CellStyleRef current = (CellStyleRef)Cell.aktt;
        CellStyleRef inserted = current.InsertText(index, text, this);
        if (inserted != null)
        {
            if ((object)inserted != (object)current)
            {
                Context.aifv().zre(current);
                Context.aifv().zrb(inserted);
                SetTypedValue(ValueKind11.String, inserted, false);
            }
        }
    }

    public bool IsSharedString()
    {
        if (isNew)
        {
            Reposition();
        }
        return IsStringCell();
    }

    internal bool IsStringCell()
    {
        if (Cell.akts != ValueKind11.String)
        {
            return false;
        }
        return ((CellStyleRef)Cell.aktt).IsBase();
    }

    public LayoutCell[] GetCharacters()
    {
        return GetCharacters(false);
    }

    public LayoutCell[] GetCharacters(bool applyTableStyle)
    {
        if (IsStringCell())
        {
            ArrayList runs = ((RelocatableSection)Cell.aktt).SplitRanges(Context.aihd(), GetRawText().Length, GetCellStyle().bmkp());
            LayoutCell[] characters = new LayoutCell[runs.Count];
            for (int i = 0; i < characters.Length; i++)
            {
                characters[i] = (LayoutCell)runs[i];
            }
            if (applyTableStyle)
            {
                ShapeCollection tables = Context.workbook.oqd();
                if (tables != null && tables.Count > 0)
                {
                    int tableIndex = tables.IndexAt(GetRow(), GetColumn());
                    if (tableIndex > -1)
                    {
                        Table table = tables[tableIndex];
                        int cellIndex = table.GetCellIndex(GetRow(), GetColumn());
                        if (cellIndex > -1)
                        {
                            CellFormat7 tableStyle = table.FindCell(cellIndex);
                            CellFormat7 defaultStyle = Context.workbook.workbook.bcxz();
                            if (tableStyle.bmjm(BorderFlags3.Font))
                            {
                                for (int i = 0; i < characters.Length; i++)
                                {
                                    CellFormatMerger.ApplyStyleToTarget(characters[i].GetFormatter(), tableStyle, defaultStyle);
                                }
                            }
                        }
                    }
                }
            }
            return characters;
        }
        return null;
    }

    public void SetCharacters(LayoutCell[] characters)
    {
        if (Cell.akts != ValueKind11.String)
        {
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187750868));
        }
        if (characters == null || characters.Length == 0)
        {
            if (IsSharedString())
            {
                SetText(GetDisplayText());
            }
            return;
        }
        Context.aifk(2);
        RelocatableSection section = null;
        CellStyleRef reference = (CellStyleRef)Cell.aktt;
        if (characters.Length == 1)
        {
            LayoutCell single = characters[0];
            if (single.GetRow() == 0 && reference.bjzw.Length == single.GetColumn())
            {
                if (reference.IsBase())
                {
                    SetText(reference.bjzw);
                }
                CellFormat7 style = CreateStyle();
                style.bmkp().tij(single.GetFormatter(), (CopyContext)null);
                ApplyStyle(style);
                return;
            }
        }
        if (reference.IsBase())
        {
            section = (RelocatableSection)(object)reference;
            if (section.bjzx > 1)
            {
                RelocatableSection copy = new RelocatableSection(section.bjzw, (byte[])null, 0);
                section.bjzx--;
                section = copy;
                Context.aifv().zrb((CellStyleRef)section);
                SetTypedValue(ValueKind11.String, section, false);
            }
        }
        else
        {
            Context.aifv().zre(reference);
            section = new RelocatableSection(((CellStyleRef)Cell.aktt).bjzw, (byte[])null, 1);
            Context.aifv().zrb((CellStyleRef)section);
            SetTypedValue(ValueKind11.String, section, false);
        }
        section.Ranges = new ArrayList();
        section.SetRanges(characters, GetBook().workbook);
        section.buja = null;
    }

    internal ArrayList GetRichRuns()
    {
        ArrayList result = new ArrayList();
        CellFormat7 style = GetStyleCopy();
        if (!IsStringCell())
        {
            TextRun2 run = new TextRun2();
            run.bggv = GetRawText();
            run.bggw = style.bmko();
            if (run.bggw != null)
            {
                run.bggw.thv = null;
            }
            result.Add(run);
        }
        else
        {
            RelocatableSection section = (RelocatableSection)Cell.aktt;
            ArrayList runs = section.SplitRanges(Context.aihd(), GetRawText().Length, GetCellStyle().bmkp());
            for (int i = 0; i < runs.Count; i++)
            {
                LayoutCell character = (LayoutCell)runs[i];
                TextRun2 run = new TextRun2();
                run.bggv = section.bjzw.Substring(character.GetRow(), character.GetColumn());
                run.bggw = character.GetPresenter() == null ? style.bmkp() : character.GetFormatter();
                run.bggw.thv = null;
                result.Add(run);
            }
        }
        return result;
    }

    internal ArrayList GetFormattedRuns(RenderContext3 render, CellFormat7 style)
    {
        ArrayList result = new ArrayList();
        if (!IsStringCell())
        {
            TextRun2 run = new TextRun2();
            if (GetBook().opp())
            {
                run.bggv = GetInvariantText();
            }
            else
            {
                CellValue2 value = Cell.akua();
                run.bggv = FormatText(value, render, style, Context, false);
            }
            FontSpec font = style.bmko();
            if (font != null)
            {
                run.bggw = new FontSpec(Context.aihd(), (object)null, false);
                run.bggw.tij(font, (CopyContext)null);
            }
            result.Add(run);
        }
        else
        {
            RelocatableSection section = (RelocatableSection)Cell.aktt;
            ArrayList runs = section.SplitRanges(Context.aihd(), GetRawText().Length, GetCellStyle().bmkp());
            FontSpec defaultFont = style.bmko();
            for (int i = 0; i < runs.Count; i++)
            {
                LayoutCell character = (LayoutCell)runs[i];
                TextRun2 run = new TextRun2();
                run.bggv = section.bjzw.Substring(character.GetRow(), character.GetColumn());
                FontSpec font = character.GetPresenter();
                if (font == null)
                {
                    font = defaultFont;
                }
                if (font != null)
                {
                    run.bggw = new FontSpec(Context.aihd(), (object)null, false);
                    run.bggw.tij(font, (CopyContext)null);
                }
                result.Add(run);
            }
        }
        return result;
    }

    public bool IsInSpill()
    {
        return Context.aiff.ContainsPoint(GetRow(), (int)Cell.aktq);
    }

    public CellRange4 GetMergedArea()
    {
        return Context.aiff.GetSheetRange(Context, GetRow(), (int)Cell.aktq);
    }

    public DiagramShape FindSheetArea()
    {
        AnchorCollection anchors = Context.workbook.ord();
        for (int i = 0; i < anchors.Count; i++)
        {
            DiagramShape shape = anchors[i];
            if (shape.Width() == GetRow() && shape.Height() == Cell.aktq)
            {
                return shape;
            }
        }
        return null;
    }

    public string GetPlainText()
    {
        return HtmlConverter.RenderDocumentHtml(this, false);
    }

    public void SetHtml(string html)
    {
        Context.aifk(2);
        Hashtable links = new Hashtable();
        HtmlConverter.SetDocumentHtml(this, html, links);
        if (links.Count > 0)
        {
            Context.workbook.oqj().aryv(GetRow(), GetColumn(), 1, 1, (string)links[GetRelativeAddress()]);
        }
    }

    internal CellLink FindLink()
    {
        foreach (CellLink link in Context.workbook.oqj())
        {
            CellRange6 area = link.Address;
            if (GetRow() < area.bhlw || GetRow() > area.bhlx || GetColumn() < area.bhly || GetColumn() > area.bhlz)
            {
                continue;
            }
            return link;
        }
        return null;
    }

    public string GetHtml(bool full)
    {
        return HtmlConverter.RenderDocumentHtml(this, full);
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder(StringPool.Lookup(-187750684));
        builder.Append(GetAddressText());
        builder.Append(StringPool.Lookup(-187750663));
        builder.Append(IdGenerator.bgwc(GetValueType()));
        if (GetValueType() != CellKind3.Null)
        {
            builder.Append(StringPool.Lookup(-187750700));
            builder.Append(GetRawText());
        }
        if (HasFormula())
        {
            builder.Append(StringPool.Lookup(-187750745));
            builder.Append(GetFormulaDisplay());
        }
        builder.Append(StringPool.Lookup(-187750729));
        return builder.ToString();
    }

    public string GetXmlText()
    {
        return bcs.xza(this);
    }

    public override bool Equals(object other)
    {
        if (other == (object)this)
        {
            return true;
        }
        if (!(other is CellEditor))
        {
            return false;
        }
        return IsSameCell((CellEditor)other);
    }

    public override int GetHashCode()
    {
        return Context.GetHashCode() + ((GetRow() << 16) | GetColumn());
    }

    public bool IsSameCell(CellEditor other)
    {
        if ((object)other == (object)this)
        {
            return true;
        }
        if ((object)Context != (object)other.Context)
        {
            return false;
        }
        if (other.GetColumn() == GetColumn())
        {
            return (object)other.Model.Data == (object)Model.Data || other.GetRow() == GetRow();
        }
        return false;
    }

    public dnw GetPivotInfo()
    {
        if (isNew)
        {
            Reposition();
        }
        RangeContext range = new RangeContext(Context);
        range.aaqd(this);
        FormatResult result = CellFormatMerger.ResolveCellFormat(range, BorderFlags3.All, -1);
        if (result == null)
        {
            return null;
        }
        if (result.bszy == null)
        {
            if (result.btaa == null || result.btaa.Count == 0)
            {
                return null;
            }
        }
        return new dnw(result);
    }

    public DataValidation GetSpillAnchor()
    {
        return Context.workbook.orr().FindSegment(GetRow(), GetColumn());
    }

    public bool RecalculateSpill()
    {
        DataValidation validation = GetSpillAnchor();
        if (validation == null)
        {
            return true;
        }
        Worksheet3 sheet = Context.workbook;
        EvalContext context;
        if (sheet.opi().apmm.ptd())
        {
            context = sheet.opi().apmm.pte();
            context.aisw(Context.workbook);
        }
        else
        {
            context = CellFormatMerger.CreateContext(sheet, ContextKind.Calculation);
        }
        context.aisw(validation);
        context.bkye = GetRow();
        context.bkyf = Cell.aktq;
        bool valid = CriteriaHelper.MatchesCriteria(validation, context, Model.Data, Cell);
        if (sheet.opi().apmm.ptd())
        {
            context.akqh.yvl();
            return valid;
        }
        context.Dispose();
        return valid;
    }

    public Table GetAutoFilter()
    {
        return Context.workbook.oqe().ItemAt(GetRow(), GetColumn());
    }

    public byte[] GetValueBytes()
    {
        int index = Cell.aktv;
        if (index > 0)
        {
            return Context.aihd().bcyx().aofg(index - 1, Context.aihd());
        }
        return null;
    }

    public void SetValueBytes(byte[] data)
    {
        if (HasValueFlag())
        {
            SetText(StringPool.Lookup(-187750722));
        }
        int index = Context.aihd().bcyx().aofg(data, Context.aihd());
        Cell.aktv = index;
    }

    internal static int ResolveStyleIndex(Worksheet2 sheet, ValueBuffer data, int index)
    {
        int style = data.IndexOf2(index);
        if (style > -1)
        {
            return style;
        }
        style = Row.GetLastColumn(data);
        if (style < 0)
        {
            style = sheet.aihi(data.IndexOf(index));
        }
        if (style < 0)
        {
            return 15;
        }
        return style;
    }

    internal static int ResolveStyleIndex(Worksheet2 sheet, int rowStyle, CellValue2 value)
    {
        if (value.aktr < 0)
        {
            if (rowStyle > 0)
            {
                return rowStyle;
            }
            rowStyle = sheet.aihi((int)value.aktq);
            if (rowStyle != -1)
            {
                return rowStyle;
            }
            return 15;
        }
        return value.aktr;
    }

    internal static CellFormat7 CreateStyleAt(Worksheet2 sheet, ValueBuffer data, int index)
    {
        CellFormat7 style = new CellFormat7(sheet.aihd());
        style.bmjm(sheet.aihd(), ResolveStyleIndex(sheet, data, index));
        return style;
    }

    internal static CellFormat7 GetStyleAt(Worksheet2 sheet, ValueBuffer data, int index)
    {
        int style = data.IndexOf2(index);
        if (style < 0)
        {
            style = Row.GetLastColumn(data);
            if (style < 0)
            {
                style = sheet.aihi(data.IndexOf(index));
                if (style < 0)
                {
                    return sheet.aihd().bcxz();
                }
            }
        }
        return sheet.aihd().bcwk(style);
    }

    internal static CellFormat7 GetStyleFor(Worksheet2 sheet, ValueBuffer data, CellValue2 value)
    {
        int style = value.aktr;
        if (style < 0)
        {
            style = Row.GetLastColumn(data);
            if (style < 0)
            {
                style = sheet.aihi((int)value.aktq);
                if (style < 0)
                {
                    return sheet.aihd().bcxz();
                }
            }
        }
        return sheet.aihd().bcwk(style);
    }

    internal static CellFormat7 GetStyleFor(Worksheet2 sheet, ValueBuffer data, int column, int style)
    {
        if (style < 0)
        {
            style = Row.GetLastColumn(data);
            if (style < 0)
            {
                style = sheet.aihi(column);
                if (style < 0)
                {
                    return sheet.aihd().bcxz();
                }
            }
        }
        return sheet.aihd().bcwk(style);
    }

    internal static CellFormat7 GetStyleFor(Worksheet2 sheet, int rowStyle, CellValue2 value)
    {
        int style = value.aktr;
        if (style < 0)
        {
            if (rowStyle < 0)
            {
                style = sheet.aihi((int)value.aktq);
                if (style < 0)
                {
                    return sheet.aihd().bcxz();
                }
            }
            else
            {
                style = rowStyle;
            }
        }
        return sheet.aihd().bcwk(style);
    }

    internal static int ResolveStyleIndex(Worksheet2 sheet, int style, int column)
    {
        if (style < 0)
        {
            style = sheet.aihi(column);
            if (style < 0)
            {
                return 15;
            }
        }
        return style;
    }

    internal static CellFormat7 BuildStyle(Worksheet2 sheet, Row row, CellValue2 value, int index, bool applyRowColumn)
    {
        CellFormat7 style = new CellFormat7(sheet.aihd());
        style.bmjm(GetStyleFor(sheet, row.Data, value), (CopyContext)null);
        if (applyRowColumn)
        {
            style = sheet.aifk(style, row.Data.Capacity(), (int)value.aktq, 0, 1048575, false, row.Book.bigc);
            style = sheet.aifk(style, row.Data, (int)value.aktq, index, 0, 16383, false, false);
        }
        return style;
    }

    internal static bool HasExplicitFormat(ValueBuffer data, int index)
    {
        int style = data.IndexOf2(index);
        return style != -1 && !(style == 15);
    }

    internal static string FormatCellText(Worksheet2 sheet, ValueBuffer data, CellValue2 cell)
    {
        CellValue2 value = cell.akua();
        switch (value.akts)
        {
            case ValueKind11.Null:
                return string.Empty;
            case ValueKind11.String:
                return (string)value.aktt;
            case ValueKind11.Error:
                return sheet.workbook.opi().GetSettings().bsns().yon(value.akue());
            default:
                return ToDisplayString(FormatValue(value, sheet.workbook.oph().GetSettings().bsnp().bryx(), GetStyleFor(sheet, data, cell), sheet));
        }
    }

    internal static string FormatCellText(Worksheet2 sheet, CellFormat7 style, CellValue2 cell)
    {
        CellValue2 value = cell.akua();
        switch (value.akts)
        {
            case ValueKind11.Null:
                return string.Empty;
            case ValueKind11.String:
                return (string)value.aktt;
            case ValueKind11.Error:
                return sheet.workbook.opi().GetSettings().bsns().yon(value.akue());
            default:
                return ToDisplayString(FormatValue(value, sheet.workbook.oph().GetSettings().bsnp().bryx(), style, sheet));
        }
    }

    private static string ToDisplayString(MarkedText text)
    {
        if (text == null || text.HasNoMarks())
        {
            return string.Empty;
        }
        if (text.IsDirty())
        {
            return StringPool.Lookup(-187751693);
        }
        return text.ToDisplayString(0, true);
    }

    internal static string FormatCellText(Worksheet2 sheet, ValueBuffer data, CellValue2 cell, int width, bool pad)
    {
        CellValue2 value = cell.akua();
        if (value.akts == ValueKind11.Null)
        {
            return string.Empty;
        }
        if (value.akts == ValueKind11.Error)
        {
            return sheet.workbook.opi().GetSettings().bsns().yon(value.akue());
        }
        return ToDisplayString(FormatValue(value, sheet.workbook.oph().GetSettings().bsnp().bryx(), GetStyleFor(sheet, data, cell), sheet), width, pad);
    }

    internal static string ToDisplayString(MarkedText text, int width, bool pad)
    {
        if (text == null)
        {
            return string.Empty;
        }
        if (text.IsDirty())
        {
            if (width > 1)
            {
                return text.ToDisplayString(width, pad);
            }
            return StringPool.Lookup(-187750772);
        }
        if (width < 0)
        {
            return text.GetText();
        }
        return text.ToDisplayString(width, pad);
    }

    internal static MarkedText FormatValue(CellValue2 value, RenderContext3 render, CellFormat7 style, Worksheet2 sheet)
    {
        TypeCode code = TypeCode.String;
        ArgumentInfo[] arguments;
        bool isZero = false;
        switch (value.akts)
        {
            case ValueKind11.Null:
                return null;
            case ValueKind11.Error:
                MarkedText error = new MarkedText();
                error.SetText(FormatKind.Text, render.aymv() == null ? value.akue() : render.aymv().yon(value.akue()));
                return error;
            case ValueKind11.Double:
                if (!sheet.workbook.opx() && NumericText.IsNormalDouble((double)value.aktt))
                {
                    isZero = true;
                }
                code = TypeCode.Double;
                break;
            case ValueKind11.RK:
                if (!sheet.workbook.opx() && (int)value.aktt == 0)
                {
                    isZero = true;
                }
                code = TypeCode.Int32;
                break;
            case ValueKind11.Bool:
                code = TypeCode.Boolean;
                break;
        }
        if (isZero)
        {
            string format = style.bmkz();
            if (format != null)
            {
                IValueFactory factory;
                int separator = format.IndexOf(';');
                if (separator > -1 && format.IndexOf(';', separator + 1) > 0)
                {
                    Condition condition = sheet.workbook.oph().GetSettings().bsnp();
                    factory = condition.bryl(style);
                    if (factory.GetDefault() == FormatKind.Conditional)
                    {
                        arguments = ((ConditionalNode)(object)factory).aidg();
                        if (arguments.Length == 3)
                        {
                            if (arguments[2].cbnt() == ArgumentKind.Empty || arguments[2].cbnt() == ArgumentKind.Number && NumericText.IsNormalDouble(arguments[2].cbnu()))
                            {
                                return ((ConditionalNode)(object)factory).aidh()[2].CreateTyped(condition.bryx(), TypeCode.Int32, 0);
                            }
                        }
                    }
                }
            }
            return null;
        }
        return sheet.workbook.oph().GetSettings().bsnp().bryl(style).CreateTyped(render, code, value.aktt);
    }

    internal static string FormatText(CellValue2 value, RenderContext3 render, CellFormat7 style, Worksheet2 sheet, bool fitToWidth)
    {
        MarkedText text = FormatValue(value, render, style, sheet);
        ITextAppender appender = render.aymu();
        bool pad;
        if (fitToWidth)
        {
            if ((value.akts == ValueKind11.Double || value.akts == ValueKind11.RK) && style.bmkv() <= 0)
            {
                pad = !string.IsNullOrEmpty(style.bmkz());
            }
            else
            {
                pad = true;
            }
        }
        else
        {
            pad = false;
        }
        return LayoutText(text, appender, style, pad);
    }

    internal static string LayoutText(MarkedText text, ITextAppender appender, CellFormat7 style, bool fitToWidth)
    {
        if (text == null || text.HasNoMarks())
        {
            return string.Empty;
        }
        char[] chars;
        string plain;
        if (text.IsDirty())
        {
            if (appender == null)
            {
                return StringPool.Lookup(-187750772);
            }
            int hashCount = appender.AppendChar((string)null, '#');
            if (hashCount < 1)
            {
                return string.Empty;
            }
            return new string('#', hashCount);
        }
        if (style.bmle())
        {
            return text.ToDisplayString(0, true);
        }
        chars = null;
        plain = null;
        if (fitToWidth)
        {
            chars = text.FormatChars(0, false);
            plain = new string(chars);
            if (appender != null)
            {
                if (!appender.AppendLine(plain))
                {
                    int hashCount = appender.AppendChar((string)null, '#');
                    if (hashCount < 1)
                    {
                        return string.Empty;
                    }
                    return new string('#', hashCount);
                }
            }
        }
        if (text.MarkCount() > 0)
        {
            for (int i = text.MarkCount() - 1; i > -1; i--)
            {
                if (text.IsMarked(i))
                {
                    if (!fitToWidth)
                    {
                        chars = text.FormatChars(0, false);
                        plain = new string(chars);
                    }
                    int repeat = appender == null ? 1 : appender.AppendChar(plain, text.GetCharAt(i));
                    if (repeat <= 0)
                    {
                        if (text.TryFormat(chars, 0, true))
                        {
                            return new string(chars);
                        }
                        return plain;
                    }
                    return text.ToDisplayString(repeat, true);
                }
            }
        }
        Alignment8 alignment = style.bmkr();
        if (alignment == Alignment8.Fill)
        {
            if (!fitToWidth)
            {
                chars = text.FormatChars(0, false);
                plain = new string(chars);
            }
            if (chars.Length < 1)
            {
                return string.Empty;
            }
            int copies = appender == null ? 1 : appender.AppendString((string)null, plain);
            if (copies < 2)
            {
                if (text.TryFormat(chars, 0, true))
                {
                    return new string(chars);
                }
                return plain;
            }
            text.TryFormat(chars, 0, true);
            int total = copies * chars.Length;
            char[] filled = new char[total];
            for (copies--; copies > -1; copies--)
            {
                total -= chars.Length;
                Array.Copy(chars, 0, filled, total, chars.Length);
            }
            return new string(filled);
        }
        if (alignment == Alignment8.Distributed && (appender == null || !appender.IsEmpty()))
        {
            bool formatted;
            if (fitToWidth)
            {
                formatted = text.TryFormat(chars, 0, true);
            }
            else
            {
                chars = text.FormatChars(0, true);
                formatted = true;
            }
            if (chars.Length < 1)
            {
                return string.Empty;
            }
            int length = chars.Length;
            string trimmed;
            if (char.IsWhiteSpace(chars[length - 1]))
            {
                length -= 2;
                for (; length > -1; length--)
                {
                    if (!char.IsWhiteSpace(chars[length]))
                    {
                        break;
                    }
                }
                if (length < 0)
                {
                    if (!formatted)
                    {
                        return plain;
                    }
                    return new string(chars);
                }
                length++;
                trimmed = new string(chars, 0, length);
                if (formatted)
                {
                    if (text.TryFormat(chars, 0, false))
                    {
                        plain = new string(chars, 0, length);
                    }
                    else
                    {
                        formatted = false;
                        plain = trimmed;
                    }
                }
                else
                {
                    plain = trimmed;
                }
            }
            else if (fitToWidth)
            {
                if (formatted)
                {
                    formatted = false;
                    trimmed = new string(chars);
                }
                else
                {
                    trimmed = plain;
                }
            }
            else
            {
                trimmed = new string(chars);
                if (text.TryFormat(chars, 0, false))
                {
                    plain = new string(chars);
                }
                else
                {
                    formatted = false;
                    plain = trimmed;
                }
            }
            if (appender == null)
            {
                return trimmed;
            }
            int spaces = appender.AppendChar(plain, ' ');
            if (spaces < 1)
            {
                return trimmed;
            }
            IntList gaps = new IntList();
            TextLayoutBase.ScanMatches(trimmed, gvx.None, false, spaces + 1, gaps);
            if (gaps.GetCount() == 0 || gaps.GetCount() > spaces)
            {
                return trimmed;
            }
            if (formatted)
            {
                text.TryFormat(chars, 0, true);
            }
            spaces /= gaps.GetCount();
            char[] spread = new char[length + spaces * gaps.GetCount()];
            int position = spread.Length;
            for (int i = gaps.GetCount() - 1; i > -1; i--)
            {
                int start = gaps[i];
                int count = length - start;
                position -= count;
                Array.Copy(chars, start, spread, position, count);
                ArrayHelper.Fill(spread, position - spaces, position, ' ');
                position -= spaces;
                length = start;
            }
            int head = gaps[0];
            Array.Copy(chars, 0, spread, 0, head);
            ArrayHelper.Fill(spread, head, head + spaces, ' ');
            return new string(spread);
        }
        if (fitToWidth)
        {
            if (text.TryFormat(chars, 0, true))
            {
                return new string(chars);
            }
            return plain;
        }
        return text.ToDisplayString(0, true);
    }

    internal static void ApplyRowColumnStyle(RangeContext range)
    {
        CellFormat7 style = range.aapr.aifk(range.aaqa, range.aaps, range.aapv, 0, 1048575, range.aapz, range.aapr.aify().bigc);
        if ((object)style != (object)range.aaqa)
        {
            range.aaqa = style;
            range.aapz = false;
        }
        if (range.aapu != null)
        {
            style = range.aapr.aifk(range.aaqa, range.aapu, range.aapv, -1, 0, 16383, range.aapz, true);
            if ((object)style != (object)range.aaqa)
            {
                range.aaqa = style;
                range.aapz = false;
            }
        }
    }

    internal static void ApplyMergedBorders(RangeContext range)
    {
        CellRange4 merged = range.aapr.aiff.GetSheetRange(range.aapr, range.aaps, range.aapv);
        if (merged == null || merged.Area().bhmb())
        {
            return;
        }
        CellRange6 area = merged.Area();
        CellFormat7 corner = range.aapq.afmd(range.aapr.aihb(area.bhlx, area.bhlz));
        if (corner.bmkc())
        {
            if (range.aapz)
            {
                CellFormat7 shared = range.aaqa;
                range.aaqa = new CellFormat7(range.aapr.aihd());
                range.aaqa.bmjm(shared, (CopyContext)null);
                range.aapz = false;
            }
            range.aaqa.bmju()[BorderSide.RightBorder].uvw(corner.bmju()[BorderSide.RightBorder]);
            range.aaqa.bmju()[BorderSide.BottomBorder].uvw(corner.bmju()[BorderSide.BottomBorder]);
        }
    }

    internal static void ApplyConditionalStyles(RangeContext range, BorderFlags3 flags, int mask)
    {
        ShapeCollection tables = range.aapr.workbook.oqd();
        if (tables != null && tables.Count > 0)
        {
            int tableIndex = tables.IndexAt(range.aaps, range.aapv);
            if (tableIndex > -1)
            {
                int cellIndex = tables[tableIndex].GetCellIndex(range.aaps, range.aapv);
                if (cellIndex > -1)
                {
                    tables.state.aoby(tableIndex, cellIndex, range);
                }
            }
        }
        CellRowCollection rules = range.aapr.workbook.protectedRanges;
        bool applyFontColor = (flags & BorderFlags3.FontColor) != 0;
        if (rules != null && rules.Count > 0)
        {
            FormatResult result = CellFormatMerger.ResolveCellFormat(range, flags, mask);
            if (result.bszy != null || result.btaa != null)
            {
                range.aaqc = result.bszy;
                range.aaqb = result.btaa;
                dnw info = new dnw(result);
                if (result.bszy != null || info.aokb() != null)
                {
                    if (range.aapz && (object)result.bszz == (object)range.aaqa)
                    {
                        range.aaqf();
                        result.bszz = range.aaqa;
                    }
                    range.aaqa = info.aojy();
                    range.aapz = false;
                    if (applyFontColor && info.aojx() != null && info.aojx().bmjm(BorderFlags3.FontColor))
                    {
                        applyFontColor = false;
                    }
                }
            }
        }
        if (applyFontColor && !range.aapr.workbook.opp())
        {
            string format = range.aaqa.bmkz();
            if (string.IsNullOrEmpty(format))
            {
                format = range.aapr.workbook.oph().GetSettings().bsnp().brym(range.aaqa.bmkv());
            }
            if (format != null && format.IndexOf('[') > -1 && range.aaqd() != null)
            {
                CellValue2 value = range.aaqd().akua();
                TypeCode code = TypeCode.String;
                switch (value.akts)
                {
                    case ValueKind11.Null:
                    case ValueKind11.Error:
                        applyFontColor = false;
                        break;
                    case ValueKind11.Double:
                        if (!range.aapr.workbook.opx() && NumericText.IsNormalDouble((double)value.aktt))
                        {
                            applyFontColor = false;
                        }
                        else
                        {
                            code = TypeCode.Double;
                        }
                        break;
                    case ValueKind11.RK:
                        if (!range.aapr.workbook.opx() && (int)value.aktt == 0)
                        {
                            applyFontColor = false;
                        }
                        else
                        {
                            code = TypeCode.Int32;
                        }
                        break;
                    case ValueKind11.Bool:
                        code = TypeCode.Boolean;
                        break;
                }
                if (applyFontColor)
                {
                    IValueFactory factory = range.aapr.workbook.oph().GetSettings().bsnp().bryl(format, range.aapz);
                    if (factory.GetDefault() == FormatKind.Conditional)
                    {
                        factory = ((ConditionalNode)(object)factory).aidg((RenderContext3)null, code, value.aktt);
                    }
                    if (factory != null)
                    {
                        if (!factory.GetCatalog().aqbe().IsEmpty)
                        {
                            range.aaqf();
                            range.aaqa.bmkp().tig(factory.GetCatalog().aqbe());
                        }
                    }
                }
            }
        }
    }

    internal static void SetFormulaBytes(Worksheet2 sheet, int row, CellValue2 value, byte[] tokens)
    {
        if (value.akts == ValueKind11.Formula)
        {
            ((FormulaCell2)value.aktt).auqj = tokens;
            return;
        }
        FormulaCell2 formula = new FormulaCell2(row, (int)value.aktq, tokens);
        sheet.aier.Add(formula);
        value.akts = ValueKind11.Formula;
        value.aktt = formula;
    }

    internal static FormulaCell2 CreateFormula(Worksheet2 sheet, ValueBuffer data, int index, CellValue2 value, byte[] tokens)
    {
        if (value.akts == ValueKind11.Formula)
        {
            FormulaCell2 existing = (FormulaCell2)value.aktt;
            existing.auqj = tokens;
            return existing;
        }
        FormulaCell2 formula = new FormulaCell2(data.Capacity(), (int)value.aktq, tokens);
        sheet.aier.Add(formula);
        value.akts = ValueKind11.Formula;
        value.aktt = formula;
        data.SetItem(index, value);
        return formula;
    }

    internal static bool IsDefaultEmpty(CellValue2 value, int rowStyle, LayerState layer)
    {
        if (value.akts != ValueKind11.Null)
        {
            return false;
        }
        if (value.aktr < 0)
        {
            return true;
        }
        if (value.aktr == rowStyle)
        {
            return true;
        }
        if (rowStyle > -1)
        {
            return false;
        }
        int columnStyle = layer.omw(value.aktq);
        if (columnStyle > -1)
        {
            if (value.aktr == columnStyle)
            {
                return true;
            }
        }
        return false;
    }

    internal static long PackKey(int row, int column, int low)
    {
        return (long)row << 40 | (long)column << 16 | low;
    }

    internal static int UnpackRow(long key)
    {
        return (int)(key >> 40 & 1048575L);
    }

    internal static int UnpackColumn(long key)
    {
        return (int)(key >> 16 & 16777215L);
    }

    internal static int UnpackLow(long key)
    {
        return (int)(key & 65535L);
    }

    internal static long PackWideKey(int row, int column, int low)
    {
        return (long)row << 43 | (long)column << 27 | low;
    }

    internal static long PackWideKey(int row, int column)
    {
        return (long)row << 43 | (long)column << 27;
    }

    internal static long ClearLow(long key)
    {
        return key & 9223372036720558080L;
    }

    internal static long WithLow(long key, int low)
    {
        return key & 9223372036720558080L | low;
    }

    internal static long WithHigh(long key, int high)
    {
        return key & 8796093022207L | (long)high << 43;
    }

    internal static long WithMiddle(long key, int middle)
    {
        return key & 9223363240895971327L | (long)middle << 27;
    }

    internal static int GetLow27(long key)
    {
        return (int)(key & 134217727L);
    }

    internal static int GetHigh(long key)
    {
        return (int)(key >> 43 & 1048575L);
    }

    internal static int GetMiddle(long key)
    {
        return (int)(key >> 27 & 65535L);
    }
}

#pragma warning restore 1591
