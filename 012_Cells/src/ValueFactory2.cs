/*
 * Turns raw cell data, stored payloads and arbitrary .NET objects into formula operands, and
 * unpacks function arguments into typed arrays for callers. Cell reads go through ResolveCellValue
 * or ResolveSheetFormula, which may evaluate a formula on a copy of the EvalContext before falling
 * back to ConvertByValueType, the common converter that several other paths also reach. Argument
 * fillers walk a Cell2 array from a start offset, evaluate each entry with pvj, and stop at the
 * first error, which they return; null means success. The reference resolvers repeatedly follow
 * pef(cxt) until a stopping condition, and the array builders choose a compact int, double or bit
 * array when every entry shares one kind, otherwise a generic ArrayValue. Shared state lives in
 * cxt.akqh and is read or updated in place.
 */
using System;
using System.Globalization;
using System.Collections;

#pragma warning disable 1573, 1591
/// <summary>
/// Holds no fields, and every method shown is static, so each result depends only on the arguments
/// and on the EvalContext passed in.
/// </summary>
internal abstract class ValueFactory2
{
    /// <summary>
    /// Translate data type from FormulaData type to value type.
    /// </summary>
    /// <param name="fd">FormulaData type.</param>
    /// <returns>Value type.</returns>
    public static CellFlags ExtractCellFlags( byte fd)
    {
        // Only bits 5 and 6 survive the mask; for example 0x7F gives 0x60 and 0x25 gives 0x20.
        return (CellFlags)(fd & 0x60);
    }

    /// <summary>
    /// Gets a number value that is the numeric
    /// form of the given string using the contextual
    /// number format while adjusting for dates with respect to the current
    /// base date used for the workbook.
    /// </summary>
    /// <param name="s">The original string data that presumably represents an floating point number.</param>
    /// <param name="cxt">evaluation context.</param>
    /// <returns>A number value if string could be converted. Otherwise, null.</returns>
    public static NumberValue ResolveNamedValue(string s, EvalContext cxt)
    {
        // Matches s against the format data in cxt.akqh.ytm; a null match means the text was not
        // recognised and the method returns null.
        FormatMatch dat = FormatHelper.FindSubstitutionTable(s, cxt.akqh.ytm);
        if (dat != null)
        {
            // Only Int and DateTime matches yield a number; any other kind reported by lrt() drops
            // to the null return, which lets ParseTextOperand keep the text as a string.
            switch (dat.lrt())
            {
                case CellKind3.Int:
                    return new NumberValue((double)dat.abdq());

                case CellKind3.DateTime:
                    // The date is turned into a number by the context rather than cast here, so
                    // the resulting value follows the context's date handling.
                    return cxt.akqj((DateTime)dat.abdq());
            }
        }

        return null;
    }

    /// <summary>
    /// Returns an interned value.
    /// </summary>
    public static Cell2 ResolveCellValue( Worksheet2 cell, int row, int col, bool lax, EvalContext cxt)
    {
        // When yuj is set, the cache in yum.mud, keyed by sheet id, row and column, is tried
        // first; a hit returns the cached operand without reading or evaluating the cell.
        if (cxt.akqh.yuj)
        {
            object o = cxt.akqh.yum.mud[CellEditor.tom( cell.workbook.orp(), row, col)];
            if (o != null)
            {
                return (Cell2)o;
            }
        }

        // Reads the stored cell at row and col; a missing cell yields ArgumentSentinels.Empty2
        // instead of null.
        CellValue2 cv = cell.aify().bigc.tyd( row, new CellValue2(col), 4);
        if (cv == null)
        {
            return ArgumentSentinels.Empty2;
        }
        // Only formula cells take the branch below; every other stored kind is converted directly
        // by ConvertByValueType at the end.
        if (cv.akts == ValueKind11.Formula)
        {
            FormulaCell2 f = (FormulaCell2)cv.aktt;
            // With caqh set, the formula may be evaluated here; with it clear, no evaluation
            // happens and only a null formula result gets special handling.
            if (cxt.akqh.yuq.caqh)
            {
                int shid = cell.workbook.orp();
                // In lax mode the formula is not re-evaluated: if f.aurc(cxt, shid) holds, the
                // caller gets a CellReference to it, otherwise the current value from aurh().
                if (lax)
                {
                    if (f.aurc(cxt, shid))
                    {
                        return new CellReference(shid, f);
                    }
                }
                else if (f.auqp(cxt, shid))
                {
                    // Evaluation runs on a copy of the context so that switching the workbook with
                    // aisw leaves the caller's cxt unchanged; the switch is skipped when the copy
                    // already points at this workbook.
                    EvalContext sdp = new EvalContext(cxt);
                    if (sdp.bkyd != cell.workbook)
                    {
                        sdp.aisw(cell.workbook);
                    }
                    f.aurc(sdp);

                    // After evaluation, when yuc is clear, auqs() returns 4 and the caller is
                    // computing a cell value, yvj is called with akqf and the calling formula
                    // bkyc.
                    if (
                        !cxt.akqh.yuc && f.auqs() == 4 &&
                        cxt.bkyb == Context2.CellValue)
                    {
                        cxt.akqh.yvj(cxt.akqf, (FormulaCell2)cxt.bkyc);
                    }
                }
                else if (f.auqv())
                {
                    // When no evaluation was needed but auqv() holds, yvq is called on the shared
                    // state before the value is returned.
                    cxt.akqh.yvq();
                }
                // Every branch under caqh that did not return a CellReference ends here with the
                // formula's value after any evaluation above.
                return f.aurh();
            }
            else if (f.auqk == ValueKind11.Null)
            {
                // Interned formulas could not be used 
                // if formula generated a null.

                if (cxt.akqh.yuq.caqs.aodt)
                {
                    // When caqs.aodt is set, the workbook and the formula are passed to the
                    // context before the empty string is returned.
                    cxt.akqj(cell.workbook, f);
                }
                // A null formula result becomes SortKey.Empty; with caqh clear and a non-null
                // result, control falls through to ConvertByValueType, whose Formula case returns
                // f.aurh().
                return SortKey.Empty;
            }
        }
        // Interning unsupported or not able for other data types than Formula.
        return ValueFactory2.ConvertByValueType(cv.akts, cv.aktt);
    }

    /// <summary>
    /// Follows the same flow as ResolveCellValue for a cell value the caller already holds, with no
    /// cache lookup, plus a check through cxt.akqh.yur that can return the current value without
    /// evaluating.
    /// </summary>
    public static Cell2 ResolveSheetFormula( Worksheet3 cer, CellValue2 cellValue, bool lax, EvalContext cxt)
    {
        if (cellValue.akts == ValueKind11.Formula)
        {
            FormulaCell2 f = (FormulaCell2)cellValue.aktt;
            if (cxt.akqh.yuq.caqh)
            {
                int typ = cer.orp();
                if (lax)
                {
                    if (f.aurc(cxt, typ))
                    {
                        return new CellReference(typ, f);
                    }
                }
                else if (f.auqp(cxt, typ))
                {
                    FormulaCell4 lr;
                    // The yur check runs only when f.auqt() holds and yur exists; lr is f itself
                    // when auqq() holds, otherwise the formula obtained through aurc from the
                    // sheet's opj().
                    if (f.auqt() && cxt.akqh.yur != null)
                    {
                        if (f.auqq())
                        {
                            lr = (FormulaCell4)(object)f;
                        }
                        else
                        {
                            lr = (FormulaCell4)(object)f.aurc(cxt.akqh.ytk[typ].opj());
                        }
                        // A zero from GetAreaKind skips yur entirely; otherwise aykn receives an
                        // id built from the sheet id and lr.auqi, and if yur.aykg is then set the
                        // current value is returned and the evaluation below is skipped.
                        int count = lr.GetAreaKind();
                        if (count != 0)
                        {
                            cxt.akqh.yur.aykn( FormulaCell2.auqp(typ, lr.auqi), cxt);
                            if (cxt.akqh.yur.aykg)
                            {
                                return f.aurh();
                            }
                        }
                    }

                    // This is the same context copy as in ResolveCellValue, but here the copy is
                    // switched to this sheet object rather than to a workbook.
                    EvalContext sdp = new EvalContext(cxt);
                    if (sdp.bkyd != cer)
                    {
                        sdp.aisw(cer);
                    }
                    f.aurc(sdp);

                    if (!cxt.akqh.yuc && f.auqs() == 4 &&
                        cxt.bkyb == Context2.CellValue)
                    {
                        cxt.akqh.yvj(cxt.akqf, (FormulaCell2)cxt.bkyc);
                    }
                }
                else if (f.auqv())
                {
                    cxt.akqh.yvq();
                }
                return f.aurh();
            }
            else if (f.auqk == ValueKind11.Null)
            {
                // Interned formulas could not be used 
                // if formula generated a null.

                if (cxt.akqh.yuq.caqs.aodt)
                {
                    cxt.akqj(cer, f);
                }
                return SortKey.Empty;
            }
        }
        // Interning unsupported or not able for other data types than Formula.
        return ValueFactory2.ConvertByValueType(cellValue.akts, cellValue.aktt);
    }

    /// <summary>
    /// Maps a stored CellValue2 to an operand by its kind. RK payloads are taken here as a plain
    /// int, unlike ConvertByValueType, which decodes them with NumericEncoder.DecodeDouble, so the
    /// two methods cannot be swapped for the same data.
    /// </summary>
    public static Cell2 ConvertTypedValue( CellValue2 cellValue, EvalContext cxt)
    {
        switch (cellValue.akts)
        {
            case ValueKind11.Null:
                return ArgumentSentinels.Empty2;

            case ValueKind11.Bool:
                return ((bool)cellValue.aktt) ? BoolValue.ayqx : BoolValue.ayqy;

            case ValueKind11.Double:
                {
                    double dv = (double)cellValue.aktt;
                    // -0.0 compares equal to 0.0, so negative zero also maps to the shared
                    // NumberValue.axds.
                    return (dv == 0.0) ? NumberValue.axds : new NumberValue(dv);
                }

            case ValueKind11.RK:
                {
                    int iv = (int)cellValue.aktt;
                    return (iv == 0) ? NumberValue.axds : new NumberValue(iv);
                }

            case ValueKind11.Error:
                // The payload must be a boxed byte; a boxed int would make this unboxing cast
                // throw InvalidCastException.
                return ErrorValue.FromCode((byte)cellValue.aktt);

            case ValueKind11.String:
                return new SortKey((string)cellValue.aktt);

            case ValueKind11.Formula:
                // No evaluation happens in this method; the value comes from whatever aurh()
                // returns.
                return ((FormulaCell2)cellValue.aktt).aurh();

            default:
                {
                    // Any unlisted kind falls back to the payload's ToString() text as a string
                    // operand.
                    return new SortKey(cellValue.aktt.ToString());
                }
        }
    }

    /// <summary>
    /// Serves as the fallback for ResolveCellValue, ResolveSheetFormula and ConvertSingleValue;
    /// unlike ConvertTypedValue, it decodes RK payloads and reads string text from a CellStyleRef.
    /// </summary>
    public static Cell2 ConvertByValueType( ValueKind11 t, object d)
    {
        switch (t)
        {
            case ValueKind11.Null:
                return ArgumentSentinels.Empty2;

            case ValueKind11.Bool:
                return ((bool)d) ? BoolValue.ayqx : BoolValue.ayqy;

            case ValueKind11.Double:
                {
                    double dv = (double)d;
                    return (dv == 0.0) ? NumberValue.axds : new NumberValue(dv);
                }

            case ValueKind11.RK:
                {
                    // The RK int is decoded first, and the zero test is applied to the decoded
                    // double, so only a payload that decodes to zero maps to axds.
                    double dv = NumericEncoder.DecodeDouble((int)d);
                    return (dv == 0.0) ? NumberValue.axds : new NumberValue(dv);
                }

            case ValueKind11.Error:
                return ErrorValue.FromCode((byte)d);

            case ValueKind11.String:
                // String payloads here are CellStyleRef objects whose bjzw text is used; a plain
                // string payload would fail this cast.
                return new SortKey(((CellStyleRef)d).bjzw);

            case ValueKind11.Formula:
                return ((FormulaCell2)d).aurh();

            default:
                {
                    return new SortKey(d.ToString());
                }
        }
    }

    /// <summary>
    /// In this variant the payloads are plain strings, and empty ones become the shared
    /// SortKey.Empty; there is no Formula case, so a formula payload becomes the text of its
    /// ToString().
    /// </summary>
    public static Cell2 ConvertTextValueType( ValueKind11 t, object d)
    {
        switch (t)
        {
            case ValueKind11.Null:
                return ArgumentSentinels.Empty2;

            case ValueKind11.Bool:
                return ((bool)d) ? BoolValue.ayqx : BoolValue.ayqy;

            case ValueKind11.Double:
                {
                    double dv = (double)d;
                    return (dv == 0.0) ? NumberValue.axds : new NumberValue(dv);
                }

            case ValueKind11.RK:
                {
                    // As in ConvertTypedValue, the RK payload is read as an integer value without
                    // decoding.
                    int iv = (int)d;
                    return (iv == 0) ? NumberValue.axds : new NumberValue(iv);
                }

            case ValueKind11.Error:
                return ErrorValue.FromCode((byte)d);

            case ValueKind11.String:
                {
                    string v = ((string)d);
                    return (v.Length < 1) ? SortKey.Empty : new SortKey(v);
                }

            default:
                {
                    return new SortKey(d.ToString());
                }
        }
    }

    /// <summary>
    /// Builds an expression operand rather than a result value: nulls become EmptyArgument.bvat,
    /// numbers go through the NumericValue factories and strings through LengthNode.arlm.
    /// </summary>
    public static Expression2 ConvertToOperand( ValueKind11 t, object d)
    {
        switch (t)
        {
            case ValueKind11.Null:
                return EmptyArgument.bvat;

            case ValueKind11.Bool:
                return ((bool)d) ? BoolValue.ayqx : BoolValue.ayqy;

            case ValueKind11.Double:
                return NumericValue.FromDouble((double)d);

            case ValueKind11.RK:
                return NumericValue.FromInt((int)d);

            case ValueKind11.Error:
                return ErrorValue.FromCode((byte)d);

            case ValueKind11.String:
                return LengthNode.arlm((string)d);

            case ValueKind11.Formula:
                {
                    FormulaCell2 f = (FormulaCell2)d;
                    // A formula is replaced by an operand for its stored result, recursing with
                    // its kind auqk and payload auql.
                    return ValueFactory2.ConvertToOperand(f.auqk, f.auql);
                }

            default:
                {
                    return LengthNode.arlm(d.ToString());
                }
        }
    }

    public static NumberValue CreateIntValue( int v)
    {
        // Reuses NumberValue.axds for 0 and axdt for 1; for example, CreateIntValue(1) returns
        // axdt while CreateIntValue(2) allocates a new value.
        return (v == 0) ? NumberValue.axds : ((v == 1) ? NumberValue.axdt : new NumberValue(v));
    }

    public static NumberValue CreateLongValue( long v)
    {
        return (v == 0) ? NumberValue.axds : ((v == 1) ? NumberValue.axdt : new NumberValue(v));
    }

    public static NumberValue CreateDoubleValue( double v)
    {
        // The comparison is exact: 1.0000000001 allocates a new value, while -0.0 equals 0 and
        // maps to axds.
        return (v == 0) ? NumberValue.axds : ((v == 1) ? NumberValue.axdt : new NumberValue(v));
    }

    /// <summary>
    /// Dispatches on the runtime type of o. Typed jagged arrays become ArrayResult, typed flat
    /// arrays become Alternation, object arrays are converted element by element with
    /// ConvertSingleValue, a CellRange4 becomes an area reference, and anything else is converted
    /// as a single value.
    /// </summary>
    public static Cell2 QuavaLiobjectToResult( object o, EvalContext cxt)
    {
        if (o == null)
        {
            return ArgumentSentinels.Empty2;
        }

        // double[][], int[][] and bool[][] are wrapped whole without converting elements; arrays
        // of value types are not object[] under covariance, so these checks cannot be taken by the
        // object branches below.
        if (o is double[][])
        {
            return new ArrayResult(new ArrayData((double[][])o));
        }
        if (o is int[][])
        {
            return new ArrayResult(new JaggedIntMatrix((int[][])o));
        }
        if (o is bool[][])
        {
            return new ArrayResult(new BitMatrix((bool[][])o));
        }
        if (o is double[])
        {
            return new Alternation(new DoubleArray((double[])o), false);
        }
        if (o is int[])
        {
            return new Alternation(new IntColumn((int[])o), false);
        }
        if (o is bool[])
        {
            return new Alternation(new BufferValue((bool[])o), false);
        }
        // This check must come before the object[] check: an object[][] is also an object[]
        // through array covariance and would otherwise be read as one flat row.
        if (o is object[][])
        {
            object[][] rs = (object[][])o;
            Cell2[][] rs2 = new Cell2[rs.Length][];
            for (int i = 0; i < rs.Length; i++)
            {
                object[] r = rs[i];
                // A null inner row stays null in the result instead of becoming an empty row.
                if (r != null)
                {
                    Cell2[] r2 = new Cell2[r.Length];
                    for (int j = 0; j < r2.Length; j++)
                    {
                        r2[j] = ValueFactory2.ConvertSingleValue(r[j], cxt);
                    }
                    rs2[i] = r2;
                }
            }
            return new ArrayResult(new jqe(rs2));
        }
        // A flat object[] is one row unless some element is itself an object[]; from that element
        // on, the result switches to one row per element, with earlier scalars wrapped as one-cell
        // rows. For example, {1, {2,3}, 4} gives rows [1], [2,3], [4]. A string[] also reaches
        // this branch by covariance.
        if (o is object[])
        {
            object[] rw = (object[])o;
            Cell2[][] rs = null;
            Cell2[] row = new Cell2[rw.Length];
            for (int ic = 0; ic < row.Length; ic++)
            {
                if (rw[ic] != null && rw[ic] is object[])
                {
                    // rs is created once, at the first nested element; when that element is at
                    // index 0, nothing precedes it, so no earlier scalars need moving.
                    if (ic > 0)
                    {
                        if (rs == null)
                        {
                            rs = new Cell2[rw.Length][];
                            for (int kc = 0; kc < ic; kc++)
                            {
                                rs[kc] = new Cell2[] { row[kc] };
                            }
                        }
                    }
                    else
                    {
                        rs = new Cell2[rw.Length][];
                    }
                    object[] mc = (object[])rw[ic];
                    Cell2[] irs = new Cell2[mc.Length];
                    for (int jc = 0; jc < irs.Length; jc++)
                    {
                        irs[jc] = ValueFactory2.ConvertSingleValue(mc[jc], cxt);
                    }
                    rs[ic] = irs;
                }
                else if (rs != null)
                {
                    // Once rows are in use, each later scalar becomes a one-cell row and row is no
                    // longer filled.
                    rs[ic] = new Cell2[] { ValueFactory2.ConvertSingleValue(rw[ic], cxt) };
                }
                else
                {
                    row[ic] = ValueFactory2.ConvertSingleValue(rw[ic], cxt);
                }

            }
            if (rs != null)
            {
                return new ArrayResult(new jqe(rs));
            }
            // Without nested elements, the whole input becomes a single row.
            return new ArrayResult(new jqe(new Cell2[][] { row }));
        }
        // A rectangular array keeps its shape, with GetLength(0) rows of GetLength(1) cells each.
        if (o is object[,])
        {
            object[,] ra = (object[,])o;
            Cell2[][] rs = new Cell2[ra.GetLength(0)][];
            int cc = ra.GetLength(1);
            for (int rc = 0; rc < rs.Length; rc++)
            {
                Cell2[] r = new Cell2[cc];
                for (int c = 0; c < r.Length; c++)
                {
                    r[c] = ValueFactory2.ConvertSingleValue(ra[rc, c], cxt);
                }
                rs[rc] = r;
            }
            return new ArrayResult(new jqe(rs));
        }
        // The area is qualified with the id that yvi returns for the range's sheet; when ra.bhmb()
        // holds, only bhlw and bhly are passed, otherwise all four bounds.
        if (o is CellRange4)
        {
            CellRange4 re = (CellRange4)o;
            CellRange6 ra = re.Area();

            AreaToken range;
            if (ra.bhmb())
            {
                range = AreaToken.brjc(
                    cxt.akqh.yvi(re.army().orp()),
                    ra.bhlw, ra.bhly);
            }
            else
            {
                range = AreaToken.brjc(
                    cxt.akqh.yvi(re.army().orp()),
                    ra.bhlw, ra.bhly, ra.bhlx, ra.bhlz);
            }

            return new ReferenceOperand2(CellFlags.Ref, range);
        }

        return ValueFactory2.ConvertSingleValue(o, cxt);
    }

    /// <summary>
    /// Creates a formula operand from an object.
    /// </summary>
    private static Cell2 ConvertSingleValue( object o, EvalContext cxt)
    {
        // Reference-like inputs are tested first, so they never reach the CellValue2 conversion
        // below.
        if (o is fkp)
        {
            return new ReferenceOperand2(CellFlags.Ref, ((fkp)o).azdb());
        }

        if (o is CellRange4)
        {
            CellRange4 a = (CellRange4)o;
            // With a sheet in arlu, the area is qualified through yvi. End bounds are the first
            // index plus size minus 1, so FirstColumn 2 with Width 3 covers columns 2 to 4.
            if (a.arlu != null)
            {
                return new ReferenceOperand2(CellFlags.Ref,
                    AreaToken.brjc(
                    cxt.akqh.yvi(a.arlu.workbook.orp()),
                    a.FirstColumn(), a.FirstRow(),
                    a.FirstColumn() + a.Width() - 1,
                    a.FirstRow() + a.Height() - 1));
            }

            // Without a sheet, the same bounds build an unqualified area.
            return new ReferenceOperand2(CellFlags.Ref,
                AreaToken.brjc(
                a.FirstColumn(), a.FirstRow(),
                a.FirstColumn() + a.Width() - 1,
                a.FirstRow() + a.Height() - 1));
        }

        if (o is NameEntry)
        {
            // A NameEntry becomes a ResolvedReference, with -1 passed as its third argument.
            return new ResolvedReference(CellFlags.Ref, (NameEntry)o, -1);
        }

        // Other values are loaded into a fresh CellValue2. When aktw reports false, a String kind
        // is handled here, with an empty string giving SortKey.Empty; kinds the switch does not
        // return go through ConvertByValueType.
        CellValue2 cellValue = new CellValue2();
        if (!cellValue.aktw(o, false))
        {
            switch (cellValue.akts)
            {
                case ValueKind11.Double:
                    {
                        return cxt.akqj((DateTime)cellValue.aktt);
                    }

                case ValueKind11.String:
                    {
                        string sv = (string)cellValue.aktt;
                        return (sv == string.Empty) ? SortKey.Empty : new SortKey(sv);
                    }
            }
        }
        return ValueFactory2.ConvertByValueType(cellValue.akts, cellValue.aktt);
    }

    /// <summary>
    /// Creates a formula operand from a string.
    /// </summary>
    public static Cell2 ParseTextOperand( string s, EvalContext cxt)
    {
        // Empty text is treated as a missing argument, not as an empty string.
        if (s.Length < 1)
        {
            return ArgumentSentinels.Empty2;
        }

        char stfs = s[0];
        // TRUE and FALSE match in any letter case: OR-ing with 0x20 folds an upper-case ASCII
        // letter to lower case, so 'A' (0x41) becomes 'a' (0x61). The first letter is tested by
        // the branch itself, and the length test runs first so the indexing cannot overrun.
        if (stfs == 'F' || stfs == 'f')
        {
            if (s.Length == "FaLsE".Length &&
                (s[1] | 0x20) == 'a' &&
                (s[2] | 0x20) == 'l' &&
                (s[3] | 0x20) == 's' &&
                (s[4] | 0x20) == 'e')
            {
                return BoolValue.ayqy;
            }
        }
        else if (stfs == 'T' || stfs == 't')
        {
            if (s.Length == "TrUe".Length &&
                (s[1] | 0x20) == 'r' &&
                (s[2] | 0x20) == 'u' &&
                (s[3] | 0x20) == 'e')
            {
                return BoolValue.ayqx;
            }
        }
        else if (stfs == '#')
        {
            // Text starting with # is tried as an error literal; if Parse returns null, it is
            // tried as a number and then kept as a string.
            ErrorValue en = ErrorValue.Parse(s);
            if (en != null)
            {
                return en;
            }
        }

        // Numbers and dates recognised through ResolveNamedValue come next, and any text still
        // unmatched becomes a string operand.
        NumberValue kfl = ValueFactory2.ResolveNamedValue(s, cxt);
        if (kfl != null)
        {
            return kfl;
        }

        return new SortKey(s);
    }

    /// <summary>
    /// Returns whether the first flag bit is set.
    /// </summary>
    public static bool IsFlag1Set( ArgFlags rf)
    {
        return (((byte)rf & 1) != 0);
    }

    /// <summary>
    /// Returns whether the second flag bit is set.
    /// </summary>
    public static bool IsFlag2Set( ArgFlags rf)
    {
        return (((byte)rf & 2) != 0);
    }

    /// <summary>
    /// Returns whether the third flag bit is set.
    /// </summary>
    public static bool IsFlag4Set( ArgFlags rf)
    {
        // The bit tested has mask 4, the third lowest bit; for example, a flag value of 6 makes
        // IsFlag2Set and IsFlag4Set true and IsFlag1Set false.
        return (((byte)rf & 4) != 0);
    }

    /// <summary>
    /// Get numeric parameters from args.
    /// </summary>
    public static ErrorValue FillDoubleArgs( Cell2[] s, EvalContext cxt,
        int start, double[] values, ArgFlags f)
    {
        // values.Length sets how many arguments are read, starting at s[start], so s must hold at
        // least start + values.Length entries; each entry is evaluated with pvj first.
        for (int i = 0; i < values.Length; i++)
        {
            Cell2 p = s[i + start].pvj(cxt);
            // The first error stops the loop and is returned unchanged; entries already written
            // stay in values, and later entries are untouched.
            if (p.shf())
            {
                return (ErrorValue)p;
            }

            NumberValue c = p.ped( cxt, f);
            // A value that cannot be converted under flags f yields ErrorValue.aell; a null return
            // means every slot was filled.
            if (c == null)
            {
                return ErrorValue.aell;
            }
            values[i] = c.axdv();
        }
        return null;
    }

    /// <summary>
    /// Fills specified double array with numerics from specified arguments and analyze parameters.
    /// </summary>
    public static ErrorValue FillDoubleRange( Cell2[] args, EvalContext cxt,
        int start, double[] values, int s, int u, ArgFlags cn)
    {
        // Fills values at indexes s to s+u-1 while reading arguments from args[start] onward; for
        // example, s=2, u=3, start=1 fills values[2..4] from args[1..3].
        for (int i = s; i < s + u; i++)
        {
            Cell2 arg = args[i - s + start];
            // Arguments for which pef() holds are skipped, and their values slots keep whatever
            // they held before.
            if (!arg.pef())
            {
                arg = arg.pvj(cxt);
                if (arg.shf())
                {
                    return (ErrorValue)arg;
                }
                NumberValue number = arg.ped(cxt, cn);
                if (number == null)
                {
                    return ErrorValue.aell;
                }
                values[i] = number.axdv();
            }
        }
        return null;
    }

    /// <summary>
    /// Get the boolean parameters from operand values.
    /// </summary>
    public static ErrorValue FillBoolArgs( Cell2[] s, EvalContext cxt,
        int start, bool[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            // This follows the same contract as FillDoubleArgs, with peh doing the conversion: the
            // first error is returned, a value that cannot be converted gives aell, and null means
            // success.
            Cell2 p = s[i + start].pvj(cxt);
            if (p.shf())
            {
                return (ErrorValue)p;
            }

            BoolValue c = p.peh(cxt);
            if (c == null)
            {
                return ErrorValue.aell;
            }
            values[i] = c.ayra();
        }
        return null;
    }

    /// <summary>
    /// Fills specified string array with specified arguments.
    /// </summary>
    public static ErrorValue FillStringArgs( Cell2[] s, EvalContext cxt,
        int start, string[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            // Strings follow the same rules, with peg converting and bwhj supplying the text that
            // is stored.
            Cell2 p = s[i + start].pvj(cxt);
            if (p.shf())
            {
                return (ErrorValue)p;
            }

            SortKey c = p.peg(cxt);
            if (c == null)
            {
                return ErrorValue.aell;
            }
            values[i] = c.bwhj();
        }
        return null;
    }

    /// <summary>
    /// Get the DateTime parameters from operand values.
    /// </summary>
    public static ErrorValue FillDateArgs( Cell2[] s, EvalContext cxt,
        int start, DateTime[] values, ArgFlags f)
    {
        for (int i = 0; i < values.Length; i++)
        {
            Cell2 p = s[i + start].pvj(cxt);
            if (p.shf())
            {
                return (ErrorValue)p;
            }

            // Each date is read as a number under ArgFlags.Value and checked by cxt.akqj before
            // cxt.akqp converts it; a number the context rejects yields NumberInvalid rather than
            // aell.
            NumberValue c = p.ped(cxt, ArgFlags.Value);
            if (c == null)
            {
                return ErrorValue.aell;
            }
            if (!cxt.akqj(c.axdv()))
            {
                return ErrorValue.NumberInvalid;
            }
            values[i] = cxt.akqp(c.axdv());
        }
        return null;
    }

    /// <summary>
    /// Fills the criteria array from args.
    /// </summary>
    public static ErrorValue FillCriteriaArgs( Cell2[] s, EvalContext cxt,
        int start, iri[] values)
    {
        // typename holds the bsws() of the first string criterion, and every later string
        // criterion must match it or NumberInvalid is returned; numeric criteria take no part in
        // this check.
        string typename = null;
        for (int i = 0; i < values.Length; i++)
        {
            Cell2 p = s[i + start].pvj(cxt);
            switch (p.ped())
            {
                case ValueKind4.Error:
                    // Return directly.
                    return (ErrorValue)p;

                case ValueKind4.Double:
                    // A number becomes a criterion, with 0 as its second value.
                    values[i] = new iri(
                        ((NumberValue)p).axdv(), 0d);
                    break;

                case ValueKind4.String:
                    string v = ((SortKey)p).bwhj();
                    // Null or empty text is rejected before any criterion is built.
                    if (string.IsNullOrEmpty(v))
                    {
                        return ErrorValue.NumberInvalid;
                    }
                    // The iri constructor may throw on text it cannot read; any exception becomes
                    // NumberInvalid instead of propagating.
                    try
                    {
                        values[i] = new iri(v);
                        if (typename == null)
                        {
                            typename = values[i].bsws();
                        }
                        else if (!typename.Equals(values[i].bsws()))
                        {
                            return ErrorValue.NumberInvalid;
                        }
                    }
                    catch
                    {
                        return ErrorValue.NumberInvalid;
                    }
                    break;

                // Booleans, and every kind not listed, are rejected with NumberInvalid.
                case ValueKind4.Boolean:
                default:
                    return ErrorValue.NumberInvalid;
            }
        }
        return null;
    }

    /// <summary>
    /// Parse Reference arguments.
    /// </summary>
    /// <param name="args">source arguments array.</param>
    /// <param name="cxt">search context.</param>
    /// <param name="offset">offset of the start index in the array.</param>
    /// <param name="inners">array of processed reference cursors.</param>
    /// <param name="error">error returned for an empty argument, if any.</param>
    /// <returns>the error value.</returns>
    public static ErrorValue FillReferenceArgs( Cell2[] args, EvalContext cxt, int offset,
        ICursor[] inners, ErrorValue error)
    {
        // Turns each argument into a cursor with pee(cxt, CellFlags.Value). On a failure, every
        // cursor already made for an earlier argument gets SetFlag(true), walking back from i-1 to
        // 0, before the error is returned.
        for (int i = 0; i < inners.Length; i++)
        {
            Cell2 p = args[i + offset];
            // An empty argument aborts only when the caller passed a non-null error; otherwise it
            // is converted like any other argument.
            if (p == ArgumentSentinels.Empty2)
            {
                if (error != null)
                {
                    // Abort.
                    if (i > 0)
                    {
                        // The loop decrements before use, so with i = 2 it flags inners[1] and
                        // then inners[0]; the i > 0 guard keeps it from running when no earlier
                        // cursor exists.
                        do
                        {
                            i--;
                            ((ComponentBase)inners[i]).SetFlag(true);
                        } while (i != 0);
                    }
                    return error;
                }
                inners[i] = p.pee(cxt, CellFlags.Value);
            }
            else
            {
                // An argument that is already an error aborts before any cursor is made for it.
                ErrorValue casr = p.shf() ? (ErrorValue)p : null;
                if (casr != null)
                {
                    // Abort.
                    if (i > 0)
                    {
                        do
                        {
                            i--;
                            ((ComponentBase)inners[i]).SetFlag(true);
                        } while (i != 0);
                    }
                    return casr;
                }
                inners[i] = p.pee(cxt, CellFlags.Value);
                // A cursor whose context is Error also aborts, and the error returned is read from
                // its cell at (0, 0).
                if (inners[i].Context() == ValueKind4.Error)
                {
                    ErrorValue er = (ErrorValue)inners[i].GetValue(
                        0, 0);
                    // Abort.
                    if (i > 0)
                    {
                        do
                        {
                            i--;
                            ((ComponentBase)inners[i]).SetFlag(true);
                        } while (i != 0);
                    }
                    return er;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns all arguments as numeric arrays.
    /// </summary>
    /// <remarks>
    /// If any argument is evaluated as an error value then abort.
    /// </remarks>
    public static ErrorValue FillMatrixArgs( Cell2[] args, EvalContext cxt, int offset,
        double[][] values, CopyOptions flags, double f)
    {
        // For each argument, an error operand or an error cursor stops the loop and is returned.
        for (int i = 0; i < values.Length; i++)
        {
            Cell2 p = args[i + offset];
            if (p.shf())
            {
                return (ErrorValue)p;
            }
            ICursor c = p.pee(cxt, CellFlags.Value);
            if (c.Context() == ValueKind4.Error)
            {
                return (ErrorValue)c.GetValue(0, 0);
            }
            // vs is sized to the cursor's full cell count; ConvertFromArray fills it and returns
            // either an error or a NumberValue holding the number of entries it wrote.
            double[] vs = new double[c.CellCount()];
            c.Reset();
            p = c.ConvertFromArray(vs, cxt, flags);
            ((ComponentBase)c).SetFlag(true);
            if (p.shf())
            {
                // Simple Error value.
                return (ErrorValue)p;
            }
            // The array is trimmed to that count, so a 6-cell cursor that reports 4 numbers yields
            // a 4-element array; a count equal to the length keeps the original array.
            int nec = (int)((NumberValue)p).axdv();
            if (nec < vs.Length)
            {
                double[] nvs = new double[nec];
                System.Array.Copy(vs, 0, nvs, 0, nec);
                vs = nvs;
            }
            values[i] = vs;
        }
        return null;
    }

    /// <summary>
    /// Fills typed parameters in <c>outArgs</c> from args.
    /// </summary>
    /// <param name="args">Source arguments.</param>
    /// <param name="cxt">specified search context.</param>
    /// <param name="offset">Start index at <c>args</c> array.</param>
    /// <param name="types">parameter types byte array.</param>
    /// <param name="outArgs">parameter array to be filled.</param>
    /// <returns>The error value if any occur.</returns>
    public static ErrorValue FillMixedArgs( Cell2[] args, EvalContext cxt, int offset,
        byte[] types, Cell2[] outArgs)
    {
        // gl records that some argument failed to convert, but the loop keeps going, so an error
        // in a later argument is returned in place of aell.
        bool gl = false;
        for (int i = 0; i < outArgs.Length; i++)
        {
            Cell2 p = args[i + offset].pvj(cxt);
            if (p.shf())
            {
                return (ErrorValue)p;
            }
            // After the first conversion failure, no further slots are written, and outArgs
            // entries from that point on keep their previous contents.
            if (!gl)
            {
                // A type byte with a zero high nibble is passed as ArgFlags for numeric
                // conversion, and the value 16 requests a boolean; any other value, such as 0x21,
                // stores the evaluated operand unchanged.
                if ((types[i] & 0xF0) == 0)
                {
                    NumberValue c = p.ped(
                        cxt, (ArgFlags)types[i]);
                    if (c == null)
                    {
                        gl = true;
                    }
                    else
                    {
                        outArgs[i] = c;
                    }
                }
                else if (types[i] == 16)
                {
                    BoolValue o = p.peh(cxt);
                    if (o == null)
                    {
                        gl = true;
                    }
                    else
                    {
                        outArgs[i] = o;
                    }
                }
                else
                {
                    outArgs[i] = p;
                }
            }
        }
        if (gl)
        {
            return ErrorValue.aell;
        }
        return null;
    }

    /// <summary>
    /// Returns if a double value is infinite or not a number.
    /// </summary>
    /// <param name="v">A double value.</param>
    /// <returns>True if the value is not finite.</returns>
    public static bool IsNonFinite( double v)
    {
        // This is the same test CreateNumberOrError applies; finite values, however large, return
        // false.
        return (double.IsInfinity(v) || double.IsNaN(v));
    }

    /// <summary>
    /// Evaluates the operand and returns it when valid, otherwise an error value.
    /// </summary>
    public static Cell2 UnwrapValidValue( Cell2 p, EvalContext cxt)
    {
        // Only an operand for which shd() holds after pvj is returned; anything else becomes
        // ErrorValue.aell.
        p = p.pvj(cxt);
        if (p.shd())
        {
            return p;
        }
        else
        {
            return ErrorValue.aell;
        }
    }

    /// <summary>
    /// Solve true reference.
    /// </summary>
    public static Cell2 FollowReferenceChain( Cell2 p, EvalContext cxt)
    {
        // A reference is returned as it is unless bmhz(cxt) holds, which gives InvalidReference;
        // errors pass through, and Null kinds become InvalidReference.
        switch (p.ped())
        {
            case ValueKind4.Reference:
                ReferenceOperand2 ref_ = (ReferenceOperand2)p;
                return (ref_.bmhz(cxt)) ? ErrorValue.InvalidReference : p;

            case ValueKind4.Error:
                return p;

            case ValueKind4.Null:
                return ErrorValue.InvalidReference;
        }

        // Other operands are followed through pef(cxt) until a non-reference appears; a step that
        // returns the same object would loop forever, so it yields InvalidReference.
        while (true)
        {
            Cell2 p1 = p.pef(cxt);
            if (p1 == p)
            {
                return ErrorValue.InvalidReference;
            }
            switch (p1.ped())
            {
                // A reference result is resolved again on the next pass.
                case ValueKind4.Reference:
                    break;

                case ValueKind4.Error:
                    return p1;

                case ValueKind4.Null:
                    return ErrorValue.InvalidReference;

                default:
                    return p1;
            }
            p = p1;
        }
    }

    /// <summary>
    /// Solve deeply intersectional reference required by logical functions.
    /// </summary>
    public static Cell2 ResolveFinalReference( Cell2 a, EvalContext cxt)
    {
        // Follows pef(cxt) until pvj() holds or a step returns the same object, and in both cases
        // returns the last operand reached; a chain that stops moving therefore gives back an
        // operand, not an error as in FollowReferenceChain.
        if (a.pvj())
        {
            return a;
        }
        Cell2 a1 = a.pef(cxt);
        if (a1 == a)
        {
            return a1;
        }
        while (true)
        {
            if (a1.pvj())
            {
                return a1;
            }
            Cell2 a2 = a1.pef(cxt);
            if (a1 == a2)
            {
                return a1;
            }
            a1 = a2;
        }
    }

    /// <summary>
    /// Solve deeply intersectional reference required by logical functions.
    /// </summary>
    public static Cell2 ResolveRangeReference( Cell2 a, EvalContext cxt)
    {
        // Works like ResolveFinalReference, but it also stops as soon as pee(cxt) is anything
        // other than CellFlags.Ref, checked for the input and for each step.
        if (a.pvj() || a.pee(cxt) != CellFlags.Ref)
        {
            return a;
        }

        Cell2 a1 = a.pef(cxt);
        if (a1 == a)
        {
            return a1;
        }
        while (true)
        {
            if (a1.pvj() || a1.pee(cxt) != CellFlags.Ref)
            {
                return a1;
            }
            Cell2 a2 = a1.pef(cxt);
            if (a1 == a2)
            {
                return a1;
            }
            a1 = a2;
        }
    }

    /// <summary>
    /// Takes two pef(cxt) steps per pass and returns when a step gives back the operand it was
    /// called on. For A to B to C, where C resolves to itself: A gives B, B gives C, C gives C, and
    /// C is returned.
    /// </summary>
    public static Cell2 ResolveCycleReference( Cell2 p, EvalContext cxt)
    {
        Cell2 p1 = p.pef(cxt);
        if (p1 == p)
        {
            return p1;
        }
        do
        {
            p = p1.pef(cxt);
            if (p1 == p)
            {
                return p1;
            }
            p1 = p.pef(cxt);
        }
        while (p1 != p);
        return p1;
    }

    /// <summary>
    /// Converts a numeric double matrix to number operands.
    /// </summary>
    /// <param name="d">A numeric double matrix.</param>
    /// <returns>An equal size array with the input, the elements are number values.</returns>
    public static Cell2[][] ToOperandMatrix( double[][] d)
    {
        // Every cell gets its own NumberValue, zeros included, instead of the shared axds; row
        // lengths match those of d.
        Cell2[][] r = new Cell2[d.Length][];
        for (int i = 0; i < d.Length; i++)
        {
            double[] a = d[i];
            Cell2[] b = new Cell2[a.Length];
            r[i] = b;
            for (int j = 0; j < a.Length; j++)
            {
                b[j] = new NumberValue(a[j]);
            }
        }
        return r;
    }

    /// <summary>
    /// Returns if two args are equal. Supports <c>null</c>.
    /// </summary>
    /// <param name="a">First object.</param>
    /// <param name="b">Second object.</param>
    /// <returns>if objects are equal.</returns>
    public static bool AreOperandsEqual( Cell2[] a, Cell2[] b)
    {
        // Null and empty arrays count as equal to each other; null against new Cell2[0] returns
        // true, while null against a one-element array returns false.
        if (a == null || a.Length < 1)
        {
            if (b != null && b.Length != 0)
            {
                return false;
            }
        }
        else
        {
            if (b == null || b.Length < 1)
            {
                return false;
            }

            if (a.Length != b.Length)
            {
                return false;
            }

            for (int i = 0; i < a.Length; i++)
            {
                // A null element in a matches only a null in b; for a non-null element,
                // a[i].ped(b[i]) decides, including the case where b[i] is null.
                if (a[i] == null)
                {
                    if (b[i] != null)
                    {
                        return false;
                    }
                }
                else if (!a[i].ped(b[i]))
                {
                    return false;
                }
            }
        }
        return true;
    }

    public static Cell2 CreateNumberOrError( double v)
    {
        if (double.IsNaN(v) ||
            double.IsInfinity(v))
        {
            return ErrorValue.NumberInvalid;
        }
        return new NumberValue(v);
    }

    /// <summary>
    /// Collects operands recursively, expanding composite operands.
    /// </summary>
    public static Cell2[] CollectLeafOperands( ResultFactory o)
    {
        // Leaves under ajsg are added before those under ajsi, which keeps left-to-right order;
        // the ArrayList is then copied into a typed array.
        System.Collections.ArrayList result = new System.Collections.ArrayList();
        ValueFactory2.AddLeafOperands(result, o.ajsg());
        ValueFactory2.AddLeafOperands(result, o.ajsi());

        Cell2[] primitives = new Cell2[result.Count];
        for (int i = 0; i < primitives.Length; i++)
        {
            primitives[i] = (Cell2)result[i];
        }
        return primitives;
    }

    /// <summary>
    /// Adds operands recursively, expanding composite and named operands.
    /// </summary>
    /// <param name="result">The container receives operand objects.</param>
    public static void AddLeafOperands( System.Collections.ArrayList result, Cell2 prim)
    {
        // An operand with kind code 16 is split into its two parts, each flattened in turn; kind
        // code 21 is replaced by its zpm() operand; any other operand is a leaf. Each level of
        // nesting adds one level of recursion.
        if (prim.mkl() == 16)
        {
            ResultFactory itv = (ResultFactory)(object)prim;
            ValueFactory2.AddLeafOperands(result, itv.ajsg());
            ValueFactory2.AddLeafOperands(result, itv.ajsi());
        }
        else if (prim.mkl() == 21)
        {
            ValueFactory2.AddLeafOperands(result, ((ParseNode)(object)prim).zpm());
        }
        else
        {
            result.Add(prim);
        }
    }

    /// <summary>
    /// Returns a boolean indicates if an operand is a bindable reference.
    /// </summary>
    /// <param name="p">an operand instance.</param>
    /// <returns><b>true</b> if so.</returns>
    public static bool IsReferenceOrErrorType( Cell2 p)
    {
        // Returns true only for the Reference, Table3d and NameOp kinds; an Error operand returns
        // false.
        ValueKind4 t = p.ped();
        return (t == ValueKind4.Reference ||
            t == ValueKind4.Table3d ||
            t == ValueKind4.NameOp);
    }

    /// <summary>
    /// Performs sheet name binding for reference.
    /// </summary>
    public static void LinkCellDependency( Cell2 a, Cell2 b)
    {
        // Nothing happens unless b.agqb() holds, and nothing happens when pee(b) gives null for a.
        if (!b.agqb())
        {
            return;
        }

        a = a.pee(b);
        if (a == null)
        {
            return;
        }

        // Afterwards a and b hold the same CacheEntry. An entry already on a wins and is given to
        // b; otherwise b's entry is reused, and if b has none, a new one is created and stored on
        // b first.
        CacheEntry sn2 = a.agqc();
        if (sn2 == null)
        {
            sn2 = b.agqc();
            if (sn2 == null)
            {
                // Create a Workbook name search result.
                sn2 = new CacheEntry();
                b.ped(sn2);
            }
            a.ped(sn2);
        }
        else
        {
            b.ped(sn2);
        }
    }

    /// <summary>
    /// Get value from multiple sheet nearest dimension defined function.
    /// </summary>
    public static Cell2 ResolveOffsetReference(
        EvalContext cxt, int index, int dim, int startRow, int startCol, bool lax)
    {
        // In lax mode, a Subtotal context is rejected before any lookup.
        if (lax)
        {
            if (cxt.bkyb == Context2.Subtotal)
            {
                return ErrorValue.InvalidReference;
            }
        }

        NameDefinition eDef = cxt.akqh.ytk.bcwu()[index];
        // A missing dims list, or a dim past its end, gives InvalidReference in lax mode and an
        // empty argument otherwise.
        int[] dims = eDef.aofv();
        if (dims == null || dim >= dims.Length)
        {
            if (lax)
            {
                return ErrorValue.InvalidReference;
            }
            return ArgumentSentinels.Empty2;
        }

        Workbook flags = null;
        // The workbook comes from the caqn collection when it exists and aofs finds a position in
        // it; a result of -1, or no collection, falls back to the name's own aofl.
        if (cxt.akqh.yuq.caqn != null)
        {
            int sh = eDef.aofs(
                cxt.akqh.ytj, cxt.akqh.yuq.caqn);
            if (sh > -1)
            {
                flags = cxt.akqh.yuq.caqn[sh];
            }
            else
            {
                flags = eDef.aofl;
            }
        }
        else
        {
            flags = eDef.aofl;
        }

        if (flags != null)
        {
            // The sheet is looked up by dims[dim]; a missing sheet, or one whose state is not
            // Visible, is handled like a missing dimension.
            Worksheet3 f = flags.GetWorksheets().bcwi(eDef.aofv()[dim]);
            if (f == null ||
                f.opn() != SheetState.Visible)
            {
                if (lax)
                {
                    return ErrorValue.InvalidReference;
                }
                return ArgumentSentinels.Empty2;
            }
            CellValue2 cellValue = f.opj().aify().bigc.tyd(
                startRow,new CellValue2(startCol),  4);
            // An absent cell is empty even in lax mode; a present cell is converted from its
            // akua() object through QuavaLiobjectToResult, so arrays and ranges stored there keep
            // their shape.
            if (cellValue == null)
            {
                return ArgumentSentinels.Empty2;
            }
            return ValueFactory2.QuavaLiobjectToResult(
                cellValue.akua(),
                cxt);
        }

        // Without a workbook, the value comes from aofx(dim), and a null there is handled like a
        // missing dimension.
        CellRangeStyles esc = eDef.aofx(dim);
        if (esc == null)
        {
            /* Basically,it will not arrive here */
            if (lax)
            {
                return ErrorValue.InvalidReference;
            }
            return ArgumentSentinels.Empty2;
        }
        CellValue2 mdcb = esc.ncd(
            startRow, startCol);
        if (mdcb == null)
        {
            // A missing cell counts as an error only when lax is set and esc.nbw holds; otherwise
            // it is empty.
            if (lax && esc.nbw)
            {
                return ErrorValue.InvalidReference;
            }
            return ArgumentSentinels.Empty2;
        }
        return ValueFactory2.ConvertTypedValue(mdcb, cxt);
    }

    /// <summary>
    /// Returns a enumerable data entry sequence set instance.
    /// </summary>
    /// <param name="a">an array of objects.</param>
    /// <param name="b">start index.</param>
    /// <param name="e">end index.</param>
    /// <param name="g">value used for missing entries.</param>
    /// <returns></returns>
    public static IValueArray BuildTypedArray( Cell2[] a, int b, int e, Cell2 g)
    {
        bool k;
        int j;
        ValueKind4 t;
        // hpt means nulls are filled with g, and hptail means g still has to be checked against
        // the array's kind. If the first entry is null, g stands in for it and is checked at once
        // as o, so hptail is cleared.
        bool hpt = (g != null);
        bool hptail = hpt;

        Cell2 o = a[b];
        if (hpt)
        {
            if (o == null)
            {
                o = g;
                hptail = false;
            }
        }

        // The first entry fixes the kind t; only Double and Boolean continue here, and anything
        // else goes to BuildGenericArray.
        t = o.ped();
        k = false;
        if (t == ValueKind4.Double)
        {
            // k tracks whether every number seen passes axdz(); it becomes the ci flag that makes
            // BuildTypedArrayOfKind build an IntColumn, and it stays false for booleans.
            k = ((NumberValue)o).axdz();
        }
        else if (t != ValueKind4.Boolean)
        {
            return ValueFactory2.BuildGenericArray(a, b, e, g);
        }

        for (j = b + 1; j < e; j++)
        {
            // At the first null after the start, g is checked once against t (and against axdz()
            // while k holds); later nulls need no check.
            if (hpt && a[j] == null)
            {
                if (hptail)
                {
                    if (g.ped() != t)
                    {
                        return ValueFactory2.BuildGenericArray(a, b, e, g);
                    }
                    if (k)
                    {
                        // This tests the fill value g, which stands in for the null entries.
                        k = ((NumberValue)g).axdz();
                    }
                    hptail = false;
                }
            }
            else
            {
                // Any entry of another kind switches to the generic array, such as a Boolean met
                // in a Double run.
                if (t != a[j].ped())
                {
                    return ValueFactory2.BuildGenericArray(a, b, e, g);
                }
                if (k)
                {
                    k = ((NumberValue)a[j]).axdz();
                }
            }
        }
        // g is passed on only if a null was found or g filled the first entry; with no nulls,
        // hptail is still true and null is passed, so no fill is applied.
        return ValueFactory2.BuildTypedArrayOfKind(a, b, e, hptail ? null : g, t, k);
    }

    /// <summary>
    /// Returns a enumerable data entry sequence set instance.
    /// </summary>
    /// <param name="a">an array of objects.</param>
    /// <param name="b">start index.</param>
    /// <param name="e">end index.</param>
    /// <param name="g">value used for missing entries.</param>
    /// <param name="f">the uniform data type.</param>
    /// <param name="ci">if all objects is an integer number.</param>
    /// <returns>a value array instance.</returns>
    public static IValueArray BuildTypedArrayOfKind( Cell2[] a, int b, int e, Cell2 g, ValueKind4 f, bool ci)
    {
        int i, j, n, k;
        int[] dataInt;
        double[] dataDouble;
        BitArrayBase dataBool;
        Cell2[] newPrimitives;
        // In the integer path, present values are cast from axdv() to int, and nulls take g's
        // axdw() when g is given; the slice [b, e) maps to indexes 0 to e-b-1, so b=2, e=5 gives
        // three entries.
        if (ci)
        {
            int tailInt = 0;
            bool useTail;
            if (g != null)
            {
                useTail = true;
                tailInt = ((NumberValue)g).axdw();
            }
            else
            {
                useTail = false;
            }
            dataInt = new int[e - b];
            for (n = b; n < e; n++)
            {
                if (useTail && a[n] == null)
                {
                    dataInt[n - b] = tailInt;
                }
                else
                {
                    dataInt[n - b] = (int)((NumberValue)a[n]).axdv();
                }
            }
            return new IntColumn(dataInt);
        }
        else
        {
            // The double path follows the same mapping, storing axdv() directly and filling nulls
            // with g's axdv().
            if (f == ValueKind4.Double)
            {
                double tailDouble = 0;
                bool useTail;
                if (g != null)
                {
                    useTail = true;
                    tailDouble = ((NumberValue)g).axdv();
                }
                else
                {
                    useTail = false;
                }
                dataDouble = new double[e - b];
                for (k = b; k < e; k++)
                {
                    if (useTail && a[k] == null)
                    {
                        dataDouble[k - b] = tailDouble;
                    }
                    else
                    {
                        dataDouble[k - b] = ((NumberValue)a[k]).axdv();
                    }
                }
                return new DoubleArray(dataDouble);
            }
            else if (f == ValueKind4.Boolean)
            {
                bool tailBool = false;
                bool useTail;
                if (g != null)
                {
                    useTail = true;
                    tailBool = ((BoolValue)g).ayra();
                }
                else
                {
                    useTail = false;
                }
                // Booleans are packed into a BitArrayBase of e-b bits, with nulls taking g's
                // ayra() when g is given.
                dataBool = BitArrayBase.bglq(e - b);
                for (j = b; j < e; j++)
                {
                    if (useTail && a[j] == null)
                    {
                        dataBool[j - b] = tailBool;
                    }
                    else
                    {
                        dataBool[j - b] = ((BoolValue)a[j]).ayra();
                    }

                }
                return new BufferValue(dataBool);
            }
        }

        // Other kinds keep their operands. A sub-range is copied first, but when the whole array
        // is used no copy is made, so the null filling below writes into the caller's array.
        if (b > 0 || e < a.Length)
        {
            newPrimitives = new Cell2[e - b];
            System.Array.Copy(a, b, newPrimitives, 0, newPrimitives.Length);
            a = newPrimitives;
        }

        if (g != null)
        {
            bool exists_null = true;
            for (i = 0; i < a.Length; i++)
            {
                if (a[i] == null)
                {
                    a[i] = g;
                }
                else
                {
                    exists_null = false;
                }
            }

            // When every entry was null, or the range was empty, no array is built and null is
            // returned; this can happen only when g is given.
            if (exists_null)
            {
                return null;
            }
        }
        return new ArrayValue(a);
    }

    /// <summary>
    /// Returns a value array from an operand array.
    /// </summary>
    public static IValueArray BuildGenericArray( Cell2[] a, int b, int e, Cell2 g)
    {
        // Follows the same copy-or-share rule as BuildTypedArrayOfKind, but an all-null or empty
        // range is still returned as an ArrayValue.
        if (b > 0 || e < a.Length)
        {
            Cell2[] pl = new Cell2[e - b];
            System.Array.Copy(a, b, pl, 0, pl.Length);
            a = pl;
        }

        if (g != null)
        {
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] == null) a[i] = g;
            }
        }

        return new ArrayValue(a);
    }

    /// <summary>
    /// Returns an array of value arrays.
    /// </summary>
    public static IReaderSource BuildArrayOfArrays( Cell2[][] a, Cell2 g)
    {
        // Each row is built on its own with the same g, so rows may end up with different array
        // types, such as an IntColumn next to an ArrayValue.
        IValueArray[] dses = new IValueArray[a.Length];
        for (int i = 0; i < a.Length; i++)
        {
            dses[i] = ValueFactory2.BuildTypedArray(
                a[i], 0, a[i].Length, g);
        }
        return new SegmentCollection(dses);
    }

    /// <summary>
    /// Returns a value array from a single operand.
    /// </summary>
    public static IValueArray BuildSingleElementArray( Cell2 prim)
    {
        // Numbers become a one-element IntColumn or DoubleArray depending on axdz(), booleans
        // detected by she() a one-bit BufferValue, and anything else a one-element ArrayValue.
        if (prim.shd())
        {
            if(((NumberValue)prim).axdz())
            {
                return new IntColumn(
                    new int[]{((NumberValue)prim).axdw()});
            }

            return new DoubleArray(
                new double[]{((NumberValue)prim).axdv()});
        }

        if (prim.she())
        {
            BitArrayBase rn = BitArrayBase.bglq(1);
            rn[0] = ((BoolValue)prim).ayra();
            return new BufferValue(rn);
        }

        return new ArrayValue(new Cell2[] { prim });
    }
}
#pragma warning restore 1573, 1591
