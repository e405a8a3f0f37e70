/*
 * Reads a table style object from a drawing stream into the record arhm. ReadTableStyle reads
 * header fields first. Next comes a cell style content block that is present only when DataFlags
 * is 1. Last comes a counted list of table style cells, each of which may carry the same block.
 * Object references are resolved through ComputeRelativeHandle and stored as formatted strings.
 * Every read consumes the stream in sequence, so the order of calls here must match the stream
 * exactly: skipping or adding one read shifts every later field.
 */
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;

internal sealed class TableStyleObject2 : TableStyleReader
{
    public override void ReadBody()
    {
        this.LoadBuffer();
        this.ClearBuffer();
        base.ReadBody();
    }

    internal override string ReadText()
    {
        return this.ReadString();
    }

    internal override HandleEntry ReadObjectRef()
    {
        return this.GetHandle().aodh();
    }

    protected override void ReadTableStyle()
    {
        this.arhm.Unknown1 = this.ReadByteValue();
        this.arhm.Description = this.ReadText();
        this.arhm.Unknown2 = this.ReadInt();
        this.arhm.Unknown3 = this.ReadInt();
        // The reference is resolved by ComputeRelativeHandle and kept as text, formatted with a
        // resource format string. This text form is also used for the text style and line type
        // handles below.
        this.arhm.UnknownHardOwner = this.ComputeRelativeHandle(this.ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        this.arhm.TableStyleContent.CellStyleType = this.ReadInt();
        this.arhm.TableStyleContent.DataFlags = this.ReadShort();
        // The content block follows only when DataFlags is exactly 1. Any other value, such as 0
        // or 2, goes straight to the cell count and leaves the content fields at their defaults.
        if (this.arhm.TableStyleContent.DataFlags == 1)
        {
            this.arhm.TableStyleContent.PropertyOverrideFlags1 = this.ReadInt();
            this.arhm.TableStyleContent.MergeFlags = this.ReadInt();
            this.arhm.TableStyleContent.BackgroundColor = this.ReadColorIndex();
            this.arhm.TableStyleContent.ContentLayoutFlags = this.ReadInt();
            this.arhm.TableStyleContent.PropertyOverrideFlags2 = this.ReadInt();
            this.arhm.TableStyleContent.PropertyFlags = this.ReadInt();
            this.arhm.TableStyleContent.ValueDataType = this.ReadInt();
            this.arhm.TableStyleContent.ValueUnitType = this.ReadInt();
            this.arhm.TableStyleContent.ValueFormatString = this.ReadText();
            this.arhm.TableStyleContent.Rotation = this.ReadDoubleField();
            this.arhm.TableStyleContent.BlockScale = this.ReadDoubleField();
            this.arhm.TableStyleContent.CellAlignment = this.ReadInt();
            this.arhm.TableStyleContent.ContentColor = this.ReadColorIndex();
            this.arhm.TableStyleContent.TextHeight = this.ReadDoubleField();
            // MarginFlag is read before the text style handle but tested after it, because the
            // handle always sits between the flag and the margins.
            this.arhm.TableStyleContent.MarginFlag = this.ReadShort();

            this.arhm.TableStyleContent.TextStyleHandle = this.ComputeRelativeHandle(this.ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
            // The six margin doubles are in the stream only when MarginFlag is 1.
            if (this.arhm.TableStyleContent.MarginFlag == 1)
            {
                this.arhm.TableStyleContent.VerticalMargin = this.ReadDoubleField();
                this.arhm.TableStyleContent.HorizontalMargin = this.ReadDoubleField();
                this.arhm.TableStyleContent.BottomMargin = this.ReadDoubleField();
                this.arhm.TableStyleContent.RightMargin = this.ReadDoubleField();
                this.arhm.TableStyleContent.MarginHorizontalSpacing = this.ReadDoubleField();
                this.arhm.TableStyleContent.MarginVerticalSpacing = this.ReadDoubleField();
            }

            // Number of borders. A count of zero or less reads none, because the loop body never
            // runs. A count of 2 reads two borders, each through ReadCellBorder.
            int length = this.ReadInt();
            for (int i1 = 0; i1 < length; i1++)
            {
                // Borders are appended to the existing list, so a record that already holds
                // borders keeps them and gains the new ones.
                this.arhm.TableStyleContent.CellBorders.Add(this.ReadCellBorder());
            }

            this.arhm.TableStyleContent.CellStyleId = this.ReadInt();
            this.arhm.TableStyleContent.CellStyleClass = this.ReadInt();
            this.arhm.TableStyleContent.CellStyleName = this.ReadText();
        }

        // Number of table style cells. Each one is read into a new CadTableStyleCell.
        int num = this.ReadInt();
        for (int i = 0; i < num; i++)
        {
            var cadTableStyleCell = new CadTableStyleCell();
            cadTableStyleCell.CellContent.Unknown1 = this.ReadInt();
            cadTableStyleCell.CellContent.CellStyleType = this.ReadInt();
            cadTableStyleCell.CellContent.DataFlags = this.ReadShort();
            // A cell without DataFlags 1 is still added, with only Unknown1, CellStyleType and
            // DataFlags set. This way a non-negative count always yields that many entries in the
            // list.
            if (cadTableStyleCell.CellContent.DataFlags != 1)
            {
                this.arhm.TableStyleCellList.Add(cadTableStyleCell);
                continue;
            }

            // This field sequence mirrors the header's content block, so a change to one must be
            // made to the other.
            cadTableStyleCell.CellContent.PropertyOverrideFlags1 = this.ReadInt();
            cadTableStyleCell.CellContent.MergeFlags = this.ReadInt();
            cadTableStyleCell.CellContent.BackgroundColor = this.ReadColorIndex();
            cadTableStyleCell.CellContent.ContentLayoutFlags = this.ReadInt();
            cadTableStyleCell.CellContent.PropertyOverrideFlags2 = this.ReadInt();
            cadTableStyleCell.CellContent.PropertyFlags = this.ReadInt();
            cadTableStyleCell.CellContent.ValueDataType = this.ReadInt();
            cadTableStyleCell.CellContent.ValueUnitType = this.ReadInt();
            cadTableStyleCell.CellContent.ValueFormatString = this.ReadText();
            cadTableStyleCell.CellContent.Rotation = this.ReadDoubleField();
            cadTableStyleCell.CellContent.BlockScale = this.ReadDoubleField();
            cadTableStyleCell.CellContent.CellAlignment = this.ReadInt();
            cadTableStyleCell.CellContent.ContentColor = this.ReadColorIndex();
            cadTableStyleCell.CellContent.TextHeight = this.ReadDoubleField();
            cadTableStyleCell.CellContent.MarginFlag = this.ReadShort();

            cadTableStyleCell.CellContent.TextStyleHandle = this.ComputeRelativeHandle(this.ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
            if (cadTableStyleCell.CellContent.MarginFlag == 1)
            {
                cadTableStyleCell.CellContent.VerticalMargin = this.ReadDoubleField();
                cadTableStyleCell.CellContent.HorizontalMargin = this.ReadDoubleField();
                cadTableStyleCell.CellContent.BottomMargin = this.ReadDoubleField();
                cadTableStyleCell.CellContent.RightMargin = this.ReadDoubleField();
                cadTableStyleCell.CellContent.MarginHorizontalSpacing = this.ReadDoubleField();
                cadTableStyleCell.CellContent.MarginVerticalSpacing = this.ReadDoubleField();
            }

            // Per-cell border count. It follows the same rules as the header count, where zero or
            // less reads nothing.
            int num2 = this.ReadInt();
            for (int j = 0; j < num2; j++)
            {
                cadTableStyleCell.CellContent.CellBorders.Add(this.ReadCellBorder());
            }

            cadTableStyleCell.CellContent.CellStyleId = this.ReadInt();
            cadTableStyleCell.CellContent.CellStyleClass = this.ReadInt();
            cadTableStyleCell.CellContent.CellStyleName = this.ReadText();
            // The cell is added only after all of its fields are read, so an exception partway
            // through leaves it out of the list.
            this.arhm.TableStyleCellList.Add(cadTableStyleCell);
        }
    }

    /// <summary>
    /// Reads one border. A positive edge flag is followed by overrides, type, color, line weight,
    /// invisibility, line spacing and a line type handle.
    /// </summary>
    private TableStyleCellBorder ReadCellBorder()
    {
        var tableStyleCellBorder = new TableStyleCellBorder();
        tableStyleCellBorder.EdgeFlag = (CellBorderEdgeType)this.ReadInt();
        // The flag is compared as an int, so any value of 0 or below ends the border after one
        // integer. The remaining fields keep their defaults and no further data is read for it.
        if ((int)tableStyleCellBorder.EdgeFlag <= 0)
        {
            return tableStyleCellBorder;
        }
        
        tableStyleCellBorder.Overrides = this.ReadInt();
        tableStyleCellBorder.Type = this.ReadInt();
        tableStyleCellBorder.Color = this.ReadColorIndex();
        tableStyleCellBorder.LineWeight = this.ReadInt();
        tableStyleCellBorder.Invisibility = this.ReadInt();
        tableStyleCellBorder.LineSpacing = this.ReadDoubleField();
        tableStyleCellBorder.LineTypeHandle = this.ComputeRelativeHandle(this.ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));

        return tableStyleCellBorder;
    }
}
