using System;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;

/// <summary>
/// Emits a table style object. CollectReferences turns the style's hexadecimal handle strings into
/// HandleEntry items in the reactor list, and WriteExtraData serializes the style description, the
/// main cell style content and each cell style row. Entries carry a code taken from the constants
/// and an index equal to the handle's significant-byte count. They are appended in a fixed order:
/// owner entries, hard owners, the main content's text style and borders, then each row's text
/// style and borders. Close initializes the data list before the base close and syncs context state
/// afterwards. Strings written during serialization go through the WriteString override.
/// </summary>
internal sealed class TableStyleObject : TableStyleObjectWriter
{
    /// <summary>
    /// Code values placed on handle entries; 8 and 12 encode the soft owner relative to this
    /// object's start position.
    /// </summary>
    private const int HardPointerCode = 3;
    private const int SoftOwnerCode = 4;
    private const int SoftPointerCode = 5;
    private const int OwnerOffsetCode = 8;
    private const int OwnerDistanceCode = 12;

    public override void Close()
    {
        this.InitializeDataList();
        base.Close();
        this.SyncContextState();
    }

    public override void CollectReferences(ItemCollection12 collection)
    {
        // Owner handles are hexadecimal strings, and Convert.ToInt64 with base 16 throws
        // FormatException on text that isn't hex.
        if (!String.IsNullOrEmpty(this.TableStyle.SoftOwner))
        {
            long handleForSoftOwner = Convert.ToInt64(this.TableStyle.SoftOwner, 16);
            HandleEntry trackForSoftOwner = new HandleEntry();
            trackForSoftOwner.SetCode(SoftOwnerCode);
            trackForSoftOwner.SetIndex(this.CountSignificantBytes(handleForSoftOwner));
            trackForSoftOwner.SetHandle(handleForSoftOwner);
            // Distance from this object's start position back to the owner. For example, with
            // start 42 and owner 41 the distance is 1, which gives code 8 with handle 0. With
            // owner 32 the distance is 10, which gives code 12 carrying 10. An owner at or after
            // the start gives the absolute code-4 entry.
            long num = this.GetStartPosition() - handleForSoftOwner;
            if (num == 1L)
            {
                HandleEntry offsetTrack = new HandleEntry();
                offsetTrack.SetCode(OwnerOffsetCode);
                offsetTrack.SetIndex(0);
                offsetTrack.SetHandle(0L);
                this.GetReactors().Add(offsetTrack);
            }
            else if (num > 1L)
            {
                HandleEntry distanceTrack = new HandleEntry();
                distanceTrack.SetCode(OwnerDistanceCode);
                distanceTrack.SetIndex(this.CountSignificantBytes(num));
                distanceTrack.SetHandle(num);
                this.GetReactors().Add(distanceTrack);
            }
            else
            {
                this.GetReactors().Add(trackForSoftOwner);
            }
            // Added on top of whichever entry was chosen above, so with a distance of 0 or less
            // the absolute entry appears twice.
            if (this.TableStyle.Numreactors > 0)
            {
                this.GetReactors().Add(trackForSoftOwner);
            }
        }

        if (!String.IsNullOrEmpty(this.TableStyle.HardOwner))
        {
            long handleForHardOwner = Convert.ToInt64(this.TableStyle.HardOwner, 16);
            HandleEntry trackForHardOwner = new HandleEntry();
            trackForHardOwner.SetCode(HardPointerCode);
            trackForHardOwner.SetIndex(this.CountSignificantBytes(handleForHardOwner));
            trackForHardOwner.SetHandle(handleForHardOwner);
            this.GetReactors().Add(trackForHardOwner);
            // Only this hard owner clears ShouldWriteOwner; the unknown hard owner below leaves
            // the flag as it is.
            this.ShouldWriteOwner = false;
        }



        if (!String.IsNullOrEmpty(this.TableStyle.UnknownHardOwner))
        {
            // Also recorded with the hard pointer code, in the list after the hard owner.
            long handleForUnknownHardOwner = Convert.ToInt64(this.TableStyle.UnknownHardOwner, 16);
            HandleEntry trackForUnknownHardOwner = new HandleEntry();
            trackForUnknownHardOwner.SetCode(HardPointerCode);
            trackForUnknownHardOwner.SetIndex(this.CountSignificantBytes(handleForUnknownHardOwner));
            trackForUnknownHardOwner.SetHandle(handleForUnknownHardOwner);
            this.GetReactors().Add(trackForUnknownHardOwner);
        }

        //add the soft pointer handles.

        if (!String.IsNullOrEmpty(this.TableStyle.TableStyleContent.TextStyleHandle))
        {
            // add this handle to collection.
            long handleSoftPointerManual = Convert.ToInt64(this.TableStyle.TableStyleContent.TextStyleHandle, 16);
            // The main content's text style and all of its border entries are added only when
            // TextStyleHandle is non-empty. Otherwise this whole group is missing from the reactor
            // list.
            HandleEntry trackSoftPointerManual = new HandleEntry();
            trackSoftPointerManual.SetCode(SoftPointerCode);
            trackSoftPointerManual.SetIndex(this.CountSignificantBytes(handleSoftPointerManual));
            trackSoftPointerManual.SetHandle(handleSoftPointerManual);
            this.GetReactors().Add(trackSoftPointerManual);

            // Each border adds exactly one entry. If the collection resolves the handle to a
            // LineTypeTableWriter2, the entry carries that handle; otherwise it is a code-5 entry
            // with only the code set. The entry count therefore always matches the border count.
            foreach (TableStyleCellBorder border in this.TableStyle.TableStyleContent.CellBorders)
            {
                long lineTypeHandle = Convert.ToInt64(border.LineTypeHandle, 16);
                if (collection.Find(lineTypeHandle) is LineTypeTableWriter2)
                {
                    HandleEntry LineTypeHandleTrack = new HandleEntry();
                    LineTypeHandleTrack.SetCode(SoftPointerCode);
                    LineTypeHandleTrack.SetIndex(this.CountSignificantBytes(lineTypeHandle));
                    LineTypeHandleTrack.SetHandle(lineTypeHandle);
                    this.GetReactors().Add(LineTypeHandleTrack);
                }
                else
                {
                    HandleEntry emptyTrack = new HandleEntry();
                    emptyTrack.SetCode(SoftPointerCode);
                    this.GetReactors().Add(emptyTrack);
                }
            }
        }

        foreach (CadTableStyleCell row in this.TableStyle.TableStyleCellList)
        {
            //Handling Text Style Handles
            long handleSoftPointerManualColumn = String.IsNullOrEmpty(row.CellContent.TextStyleHandle) ? 0L : Convert.ToInt64(row.CellContent.TextStyleHandle, 16);
            // An empty text style maps to 0 and falls through to the placeholder. A non-empty one
            // is used only if the collection resolves it to a CadTextStyleHandler, so every row
            // gets exactly one text style entry.
            if (!String.IsNullOrEmpty(row.CellContent.TextStyleHandle) && collection.Find(handleSoftPointerManualColumn) is CadTextStyleHandler)
            {
                HandleEntry trackSoftPointerManual = new HandleEntry();
                trackSoftPointerManual.SetCode(SoftPointerCode);
                trackSoftPointerManual.SetIndex(this.CountSignificantBytes(handleSoftPointerManualColumn));
                trackSoftPointerManual.SetHandle(handleSoftPointerManualColumn);
                this.GetReactors().Add(trackSoftPointerManual);
            }
            else
            {
                HandleEntry emptyTrack = new HandleEntry();
                emptyTrack.SetCode(SoftPointerCode);
                this.GetReactors().Add(emptyTrack);
            }

            //Handling Line Type Object Handles
            foreach (TableStyleCellBorder border in row.CellContent.CellBorders)
            {
                // Same one-entry-per-border rule as for the main content.
                long lineTypeHandle = Convert.ToInt64(border.LineTypeHandle, 16);
                if (collection.Find(lineTypeHandle) is LineTypeTableWriter2)
                {
                    HandleEntry LineTypeHandleTrack = new HandleEntry();
                    LineTypeHandleTrack.SetCode(SoftPointerCode);
                    LineTypeHandleTrack.SetIndex(this.CountSignificantBytes(lineTypeHandle));
                    LineTypeHandleTrack.SetHandle(lineTypeHandle);
                    this.GetReactors().Add(LineTypeHandleTrack);
                }
                else
                {
                    HandleEntry emptyTrack = new HandleEntry();
                    emptyTrack.SetCode(SoftPointerCode);
                    this.GetReactors().Add(emptyTrack);
                }
            }
        }
    }

    protected override void WriteExtraData()
    {
        // write the object data
        this.WriteByte(this.TableStyle.Unknown1);
        // The description follows the leading byte and comes before the two integers.
        this.WriteString(this.TableStyle.Description);
        this.WriteInteger(this.TableStyle.Unknown2);
        this.WriteInteger(this.TableStyle.Unknown3);

        //Write TableStyleContent
        this.WriteInteger(this.TableStyle.TableStyleContent.CellStyleType);
        // Written as a small integer. The full cell style block follows only when the value is
        // exactly 1; any other value ends the main content right here.
        this.WriteSmallInt(this.TableStyle.TableStyleContent.DataFlags);
        if (this.TableStyle.TableStyleContent.DataFlags == 1)
        {
            this.WriteInteger(this.TableStyle.TableStyleContent.PropertyOverrideFlags1);
            this.WriteInteger(this.TableStyle.TableStyleContent.MergeFlags);
            this.WriteColor(this.TableStyle.TableStyleContent.BackgroundColor);
            this.WriteInteger(this.TableStyle.TableStyleContent.ContentLayoutFlags);
            this.WriteInteger(this.TableStyle.TableStyleContent.PropertyOverrideFlags2);
            this.WriteInteger(this.TableStyle.TableStyleContent.PropertyFlags);
            this.WriteInteger(this.TableStyle.TableStyleContent.ValueDataType);
            this.WriteInteger(this.TableStyle.TableStyleContent.ValueUnitType);
            this.WriteString(this.TableStyle.TableStyleContent.ValueFormatString);
            this.WriteDouble(this.TableStyle.TableStyleContent.Rotation);
            this.WriteDouble(this.TableStyle.TableStyleContent.BlockScale);
            this.WriteInteger(this.TableStyle.TableStyleContent.CellAlignment);
            this.WriteColor(this.TableStyle.TableStyleContent.ContentColor);
            this.WriteDouble(this.TableStyle.TableStyleContent.TextHeight);
            this.WriteSmallInt(this.TableStyle.TableStyleContent.MarginFlag);
            // The six margin doubles are present only when MarginFlag is exactly 1.
            if (this.TableStyle.TableStyleContent.MarginFlag == 1)
            {
                this.WriteDouble(this.TableStyle.TableStyleContent.VerticalMargin);
                this.WriteDouble(this.TableStyle.TableStyleContent.HorizontalMargin);
                this.WriteDouble(this.TableStyle.TableStyleContent.BottomMargin);
                this.WriteDouble(this.TableStyle.TableStyleContent.RightMargin);
                this.WriteDouble(this.TableStyle.TableStyleContent.MarginHorizontalSpacing);
                this.WriteDouble(this.TableStyle.TableStyleContent.MarginVerticalSpacing);
            }
            // The count covers every border. A border with an edge flag of 0 contributes only that
            // flag, while a positive flag adds six more values.
            this.WriteInteger(this.TableStyle.TableStyleContent.CellBorders.Count);
            foreach (TableStyleCellBorder cellBorder in this.TableStyle.TableStyleContent.CellBorders)
            {
                this.WriteInteger((int)cellBorder.EdgeFlag);
                if ((int)cellBorder.EdgeFlag > 0)
                {
                    this.WriteInteger(cellBorder.Overrides);
                    this.WriteInteger(cellBorder.Type);
                    this.WriteColor(cellBorder.Color);
                    this.WriteInteger(cellBorder.LineWeight);
                    this.WriteInteger(cellBorder.Invisibility);
                    this.WriteDouble(cellBorder.LineSpacing);
                }
            }
            // Id, class and name close the block, and they are written only when DataFlags is 1.
            this.WriteInteger(this.TableStyle.TableStyleContent.CellStyleId);
            this.WriteInteger(this.TableStyle.TableStyleContent.CellStyleClass);
            this.WriteString(this.TableStyle.TableStyleContent.CellStyleName);
        }
        // The row count is written whether or not the main content block was present.
        this.WriteInteger(this.TableStyle.TableStyleCellList.Count);
        foreach (CadTableStyleCell cadTableStyleRow in this.TableStyle.TableStyleCellList)
        {
            // Each row starts with Unknown1 and CellStyleType before its own DataFlags. The rest
            // of the row repeats the main content layout.
            this.WriteInteger(cadTableStyleRow.CellContent.Unknown1);
            this.WriteInteger(cadTableStyleRow.CellContent.CellStyleType);
            this.WriteSmallInt(cadTableStyleRow.CellContent.DataFlags);
            // Same layout and conditions as the main content block: margins depend on MarginFlag
            // and border detail depends on the edge flag.
            if (cadTableStyleRow.CellContent.DataFlags == 1)
            {
                this.WriteInteger(cadTableStyleRow.CellContent.PropertyOverrideFlags1);
                this.WriteInteger(cadTableStyleRow.CellContent.MergeFlags);
                this.WriteColor(cadTableStyleRow.CellContent.BackgroundColor);
                this.WriteInteger(cadTableStyleRow.CellContent.ContentLayoutFlags);
                this.WriteInteger(cadTableStyleRow.CellContent.PropertyOverrideFlags2);
                this.WriteInteger(cadTableStyleRow.CellContent.PropertyFlags);
                this.WriteInteger(cadTableStyleRow.CellContent.ValueDataType);
                this.WriteInteger(cadTableStyleRow.CellContent.ValueUnitType);
                this.WriteString(cadTableStyleRow.CellContent.ValueFormatString);
                this.WriteDouble(cadTableStyleRow.CellContent.Rotation);
                this.WriteDouble(cadTableStyleRow.CellContent.BlockScale);
                this.WriteInteger(cadTableStyleRow.CellContent.CellAlignment);
                this.WriteColor(cadTableStyleRow.CellContent.ContentColor);
                this.WriteDouble(cadTableStyleRow.CellContent.TextHeight);
                this.WriteSmallInt(cadTableStyleRow.CellContent.MarginFlag);
                if (cadTableStyleRow.CellContent.MarginFlag == 1)
                {
                    this.WriteDouble(cadTableStyleRow.CellContent.VerticalMargin);
                    this.WriteDouble(cadTableStyleRow.CellContent.HorizontalMargin);
                    this.WriteDouble(cadTableStyleRow.CellContent.BottomMargin);
                    this.WriteDouble(cadTableStyleRow.CellContent.RightMargin);
                    this.WriteDouble(cadTableStyleRow.CellContent.MarginHorizontalSpacing);
                    this.WriteDouble(cadTableStyleRow.CellContent.MarginVerticalSpacing);
                }
                this.WriteInteger(cadTableStyleRow.CellContent.CellBorders.Count);
                foreach (TableStyleCellBorder cellBorder in cadTableStyleRow.CellContent.CellBorders)
                {
                    this.WriteInteger((int)cellBorder.EdgeFlag);
                    if ((int)cellBorder.EdgeFlag > 0)
                    {
                        this.WriteInteger(cellBorder.Overrides);
                        this.WriteInteger(cellBorder.Type);
                        this.WriteColor(cellBorder.Color);
                        this.WriteInteger(cellBorder.LineWeight);
                        this.WriteInteger(cellBorder.Invisibility);
                        this.WriteDouble(cellBorder.LineSpacing);
                    }
                }
                this.WriteInteger(cadTableStyleRow.CellContent.CellStyleId);
                this.WriteInteger(cadTableStyleRow.CellContent.CellStyleClass);
                this.WriteString(cadTableStyleRow.CellContent.CellStyleName);
            }
        }
    }

    /// <summary>
    /// Calls to WriteString from WriteExtraData land here, so their strings are passed to
    /// AddStringValue.
    /// </summary>
    public override void WriteString(string value)
    {
        this.AddStringValue(value);
    }

    protected override void OnInitialize()
    {
        // OnUpdate runs before the base initialization.
        this.OnUpdate();
        base.OnInitialize();
    }
}
