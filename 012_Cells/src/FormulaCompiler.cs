/*
 * Turns formula text into encoded byte arrays, and encoded bytes back into instruction trees, for
 * one workbook. Text goes through ParseFormula, which accepts it with or without a leading '='. It
 * then goes through the shared MessageWriter2 encoder, which takes a sheet index, a cell position,
 * option bits and a counter kind. Some methods then wrap the bytes in a formula cell and write it
 * to the CellEditor. Going the other way, encoded bytes are handed to one of two resolvers, and
 * each format-dependent method checks workbook.bcwg().apos() to choose between the extended and
 * the standard resolver and byte layout.
 */
using System;

internal sealed class FormulaCompiler
{
    [Tracked]
    private Workbook3 workbook;

    /// <summary>
    /// Exposed directly and through GetEvaluator, so callers share the encoder instance this class
    /// uses.
    /// </summary>
    internal MessageWriter2 encoder;

    private fxl parser;

    private cub standardResolver;

    private bnn extendedResolver;

    internal FormulaCompiler(Workbook3 workbook)
    {
        this.workbook = workbook;
        this.parser = new fxl(this.workbook);
        this.encoder = new MessageWriter2(this.workbook);
        this.standardResolver = new cub(this.workbook);
        this.extendedResolver = new bnn(this.workbook);
    }

    internal MessageWriter2 GetEvaluator() => this.encoder;

    internal byte[] CompileFormula(string formula, out string label, CellEditor cell)
    {
        // Only text that starts with '=' and parses to a Name token is accepted; anything else
        // throws FormulaException with the same message.
        if (formula[0] != '=')
        {
            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187800632));
        }
        InstructionNode node = this.ParseFormula(formula);
        if (node.GetMode() != TokenKind.Name)
        {
            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187800632));
        }
        // The node is switched to ExternalName before encoding, and its label is returned through
        // the out parameter.
        node.SetMode(TokenKind.ExternalName);
        label = node.GetLabel();
        byte[] encoded = this.encoder.Encode(node, this.workbook, cell.Context.aifb.orp(), 0, 0, 0, CellFlags.Formula, Counter.Cell, false);
        // The result carries a 7-byte prefix whose first byte is 57 and whose other bytes are
        // zero, followed by the encoded tokens.
        byte[] result = new byte[encoded.Length + 7];
        result[0] = 57;
        Array.Copy(encoded, 0, result, 7, encoded.Length);
        return result;
    }

    internal bool Validate() => this.encoder.UsesExtendedEncoder();

    internal byte[] EvaluateWithOptions(int sheetIndex, string formula, int row, int column, Counter counter, CellFlags flags, bool isRelative, bool checkErrors, bool isPivot)
    {
        byte[] result;
        try
        {
            InstructionNode form = this.ParseFormula(formula);
            // Option bits come from BuildFlags. Any failure, including an empty formula string
            // indexed inside ParseFormula, is rethrown as FormulaException with the formula text
            // added to the message.
            result = this.encoder.Encode(form, this.workbook, sheetIndex, row, column, MessageWriter2.BuildFlags(isRelative, isPivot, false), flags, counter, checkErrors);
        }
        catch (Exception ex)
        {
            throw new FormulaException(ErrorKind.Formula, ex.Message + StringPool.Lookup(-187751795) + formula + StringPool.Lookup(-187800663));
        }
        return result;
    }

    internal byte[] EvaluateWithFlag(int sheetIndex, string formula, int row, int column, Counter counter, CellFlags flags, bool checkErrors, int options)
    {
        byte[] result;
        try
        {
            InstructionNode form = this.ParseFormula(formula);
            // Same as EvaluateWithOptions, except that the caller passes the option bits already
            // combined.
            result = this.encoder.Encode(form, this.workbook, sheetIndex, row, column, options, flags, counter, checkErrors);
        }
        catch (Exception ex)
        {
            throw new FormulaException(ErrorKind.Formula, ex.Message + StringPool.Lookup(-187751795) + formula + StringPool.Lookup(-187800663));
        }
        return result;
    }

    internal byte[] ComputeCellValue(CellEditor cell, string formula, byte options)
    {
        int startIndex = 1;
        // This check runs outside the try, so an empty string fails with IndexOutOfRangeException
        // rather than FormulaException.
        if (formula[0] != '=')
        {
            startIndex = 0;
        }
        try
        {
            InstructionNode form = this.parser.bcrh(formula, startIndex);
            // Encodes through EncodeStandard rather than Encode, at the cell's own sheet, row and
            // column; errors name the cell's relative address.
            return this.encoder.EncodeStandard(form, this.workbook, cell.Context.aifb.orp(), cell.GetRow(), cell.GetColumn(), options, CellFlags.Formula, Counter.Cell, true);
        }
        catch (Exception ex)
        {
            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187800656) + cell.GetRelativeAddress() + StringPool.Lookup(-187815500) + ex.Message + StringPool.Lookup(-187751795) + formula + StringPool.Lookup(-187800663));
        }
    }

    internal void StoreCellValue(CellEditor cell, string formula, byte options, bool unused)
    {
        int startIndex = 1;
        if (formula[0] != '=')
        {
            startIndex = 0;
        }
        try
        {
            InstructionNode form = this.parser.bcrh(formula, startIndex);
            byte[] encoded = this.encoder.Encode(form, this.workbook, cell.Context.aifb.orp(), cell.GetRow(), cell.GetColumn(), options, CellFlags.Formula, Counter.Cell, true);
            // The encoded bytes go into a new formula cell at the same row and column, which is
            // then written to the cell; the last parameter is not read.
            eqt formulaCell = new eqt(cell.GetRow(), cell.GetColumn());
            formulaCell.auqj = encoded;
            cell.WriteFormula(formulaCell);
        }
        catch (Exception ex)
        {
            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187800656) + cell.GetRelativeAddress() + StringPool.Lookup(-187815500) + ex.Message + StringPool.Lookup(-187751795) + formula + StringPool.Lookup(-187800663));
        }
    }

    internal byte[] EvaluateFormulaAt(int sheetIndex, int row, int column, string formula, byte options)
    {
        byte[] result;
        try
        {
            InstructionNode form = this.ParseFormula(formula);
            result = this.encoder.Encode(form, this.workbook, sheetIndex, row, column, options, CellFlags.Formula, Counter.Cell, true);
        }
        catch (Exception ex)
        {
            // With no CellEditor available, the error message builds the address from row and
            // column.
            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187800656) + DateConverter3.bbyy(row, column) + StringPool.Lookup(-187815500) + ex.Message + StringPool.Lookup(-187751795) + formula + StringPool.Lookup(-187800663));
        }
        return result;
    }

    internal void AddShapeAt(CellEditor cell, string formula, int rowCount, int columnCount)
    {
        InstructionNode form = this.ParseFormula(formula);
        // Encoded as an array formula with option 0. This method has no try, so parser and encoder
        // exceptions reach the caller unchanged, unlike in AddShapeWithValue.
        byte[] data = this.encoder.Encode(form, this.workbook, cell.Context.aifb.orp(), cell.GetRow(), cell.GetColumn(), 0, CellFlags.Formula, Counter.Array, true);
        CellRange6 range = default;
        // The range spans rowCount rows and columnCount columns from the cell, inclusive: a cell
        // at row 2, column 3 with 4 rows and 2 columns covers rows 2 to 5 and columns 3 to 4.
        range.bhlw = cell.GetRow();
        range.bhly = cell.GetColumn();
        range.bhlx = cell.GetRow() + rowCount - 1;
        range.bhlz = cell.GetColumn() + columnCount - 1;
        FormulaCell4 arrayCell = new FormulaCell4(cell.GetRow(), cell.GetColumn(), range, data);
        // auqj is set to a header built from the anchor row and column, while the encoded formula
        // stays in the FormulaCell4 data.
        arrayCell.auqj = this.encoder.BuildHeader((byte)1, cell.GetRow(), cell.GetColumn());
        arrayCell.auqu(true);
        cell.WriteFormula(arrayCell);
    }

    internal InstructionNode ParseFormula(string formula)
    {
        int startIndex = 1;
        if (formula[0] != '=')
        {
            startIndex = 0;
        }
        return this.parser.bcrh(formula, startIndex);
    }

    internal void AddShapeWithValue(CellEditor cell, string formula, int rowCount, int columnCount)
    {
        try
        {
            InstructionNode form = this.ParseFormula(formula);
            // Unlike AddShapeAt, this uses option 1 and Counter.Cell, wraps failures as
            // FormulaException and does not call auqu.
            byte[] data = this.encoder.Encode(form, this.workbook, cell.Context.aifb.orp(), cell.GetRow(), cell.GetColumn(), 1, CellFlags.Formula, Counter.Cell, true);
            CellRange6 range = default;
            range.bhlw = cell.GetRow();
            range.bhly = cell.GetColumn();
            range.bhlx = cell.GetRow() + rowCount - 1;
            range.bhlz = cell.GetColumn() + columnCount - 1;
            eqt arrayCell = new FormulaCell4(cell.GetRow(), cell.GetColumn(), range, data);
            arrayCell.auqj = this.encoder.BuildHeader((byte)1, cell.GetRow(), cell.GetColumn());
            cell.WriteFormula(arrayCell);
        }
        catch (Exception ex)
        {
            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187800656) + cell.GetAddressText() + StringPool.Lookup(-187815500) + ex.Message + StringPool.Lookup(-187751795) + formula + StringPool.Lookup(-187800663));
        }
    }

    internal InstructionNode ResolveFormula(NameEntry name, CellEditor cell)
    {
        // Stored bytes take priority over the text form; if there is neither, null is returned.
        if (name.bjds() != null)
        {
            return this.ResolveBytes(cell, name.bjds(), -1);
        }
        if (name.bjeb() != null)
        {
            InstructionNode form = this.ParseFormula(name.bjeb());
            // The text is encoded with sheet -1 and Counter.Name, but the bytes are discarded and
            // the parsed node is returned.
            this.encoder.Encode(form, this.workbook, -1, 0, 0, 0, CellFlags.Formula, Counter.Name, true);
            return form;
        }
        return null;
    }

    internal InstructionNode ResolveFormulaFast(NameEntry name, CellEditor cell)
    {
        if (name.bjds() != null)
        {
            if (this.workbook.bcwg().apos())
            {
                // abbl is set only around this call and cleared again once it returns.
                this.extendedResolver.abbl = true;
                InstructionNode result = this.extendedResolver.abbm(cell, name.bjds(), -1);
                this.extendedResolver.abbl = false;
                return result;
            }
            return this.standardResolver.aibr(cell, name.bjds(), -1);
        }
        InstructionNode form = this.ParseFormula(name.bjeb());
        this.encoder.Encode(form, this.workbook, -1, 0, 0, 0, CellFlags.Formula, Counter.Name, true);
        return form;
    }

    internal InstructionNode CompileCellFormula(CellEditor cell)
    {
        // A cell without formula bytes is rejected here; otherwise the resolver receives null data
        // and index -1.
        if (cell.GetFormulaBytes() == null)
        {
            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187800690) + cell.GetAddressText() + StringPool.Lookup(-187800981) + cell.GetFormulaText() + StringPool.Lookup(-187800663));
        }
        return this.ResolveBytes(cell, null, -1);
    }

    internal InstructionNode ResolveBytes(CellEditor cell, byte[] data, int index)
    {
        if (this.workbook.bcwg().apos())
        {
            return this.extendedResolver.abbm(cell, data, index);
        }
        return this.standardResolver.aibr(cell, data, index);
    }

    internal bool IsArrayMode()
    {
        if (this.workbook.bcwg().apos())
        {
            return this.extendedResolver.abbk;
        }
        return this.standardResolver.aibq;
    }

    internal bool CheckHeader(byte kind, byte[] data)
    {
        // Extended layout needs a 32-bit 7 at offset 0 and the kind byte at offset 4; standard
        // layout needs byte 5 at offset 0 and the kind at offset 2.
        if (this.workbook.bcwg().apos())
        {
            return BitConverter.ToInt32(data, 0) == 7 && data[4] == kind;
        }
        return data[0] == 5 && data[2] == kind;
    }

    internal void ReadBounds(byte[] data, out int first, out int second)
    {
        // Extended layout reads a 32-bit value at offset 5 and uses ReadUInt14 at offset 9;
        // standard layout reads a 16-bit value at offset 3 and one byte at offset 5.
        if (this.workbook.bcwg().apos())
        {
            first = BitConverter.ToInt32(data, 5);
            second = BinaryFieldCodec.ReadUInt14(data, 9);
            return;
        }
        first = BitConverter.ToUInt16(data, 3);
        second = data[5];
    }
}
