/*
 * Writes a table-style object in three parts. CollectReferences turns the style's hexadecimal
 * owner and text-style handle strings into HandleEntry items. Close writes the common object
 * fields and then a body chosen by the document label: five labels select WriteStyleProperties,
 * three select WriteExtraData, and any other label writes no body. At the end of Close,
 * OnInitialize emits the collected handles in list order. CollectReferences has to run before
 * Close for its results to appear, because it fills that list and can clear ShouldWriteOwner.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;

internal class TableStyleObjectWriter : CadObjectRecord3 {
    protected CadTableStyle TableStyle;
    /// <summary>
    /// Starts as true, is set to false when a hard owner is collected, and is written as the owner
    /// bit in Close.
    /// </summary>
    protected bool ShouldWriteOwner;
    private List<HandleEntry> reactors;
    /// <summary>
    /// Fixes the object type to TABLESTYLES, writes through the given owner buffer, and starts with
    /// an empty reactor list.
    /// </summary>
    public TableStyleObjectWriter(BitWriter5 owner, CadTableStyle tableStyle, DimensionData document) : base(AcDbObjectType.TABLESTYLES, document) {
        SetBuffer(owner);
        this.TableStyle = tableStyle;
        SetReactors(new List<HandleEntry>());
        this.ShouldWriteOwner = true;
    }
    public override void Close() {
        WriteXData(this.TableStyle.XdataContainer);
        // The fields follow in a fixed order: extended data, a zero bit-long, the reactor count,
        // the owner bit, then the storage flag.
        GetObjectReader().WriteBitLong(0);
        WriteInteger(this.TableStyle.Numreactors);
        GetObjectReader().WriteBit(this.ShouldWriteOwner);
        GetObjectReader().WriteByte(this.TableStyle.StorageFlag);
        String dependentReferenceName = GetDocument().GetLabel();
        // The label's hash only narrows the choice, and each branch still compares the full label
        // string. A label whose hash matches but whose text differs writes no body.
        uint num = HashUtil.ComputeStringHash(dependentReferenceName);
        if (num <= 2999798721)  {
            if (num <= 2815097817)  {
                if (num != 2798320198)  {
                    if (num == 2815097817) {
                        if (dependentReferenceName == ResourceStrings2.GetString(-923302588)) {
                            this.WriteStyleProperties();
                        }
                    }
                }
                else {
                    if (dependentReferenceName == ResourceStrings2.GetString(-923302297)) {
                        this.WriteStyleProperties();
                    }
                }
            }
            else {
                if (num != 2848653055)  {
                    if (num == 2999798721) {
                        if (dependentReferenceName == ResourceStrings2.GetString(-923302275)) {
                            this.WriteStyleProperties();
                        }
                    }
                }
                else {
                    if (dependentReferenceName == ResourceStrings2.GetString(-923302609)) {
                        this.WriteStyleProperties();
                    }
                }
            }
        }
        else {
            if (num <= 3033353959)  {
                if (num != 3016429245) {
                    if (num == 3033353959) {
                        if (dependentReferenceName == ResourceStrings2.GetString(-923302317)) {
                            this.WriteExtraData();
                        }
                    }
                }
                else {
                    if (dependentReferenceName == ResourceStrings2.GetString(-923302294)) {
                        this.WriteStyleProperties();
                    }
                }
            }
            else {
                if (num != 3050131578)  {
                    if (num == 3117389149) {
                        if (dependentReferenceName == ResourceStrings2.GetString(-923302362)) {
                            this.WriteExtraData();
                        }
                    }
                }
                else {
                    if (dependentReferenceName == ResourceStrings2.GetString(-923302336)) {
                        this.WriteExtraData();
                    }
                }
            }
        }
        this.OnInitialize();
    }
    public override void CollectReferences(ItemCollection12 asVersion) {
        if (!string.IsNullOrEmpty(this.TableStyle.SoftOwner)) {
            // Convert.ToInt64 with base 16 throws FormatException when the owner string is not
            // hexadecimal.
            long handle = Convert.ToInt64(this.TableStyle.SoftOwner, 0x10);
            HandleEntry item = new HandleEntry();
            item.SetCode(4);
            item.SetIndex(CountSignificantBytes(handle));
            item.SetHandle(handle);
            // A soft owner just before this object's start is stored relative to it. A distance of
            // 1 becomes code 8 with no handle bytes (for example, start 0x20 and owner 0x1F). A
            // larger distance becomes code 12 carrying the distance (start 0x30 and owner 0x20
            // give 16). A distance of zero or less uses the absolute handle with code 4.
            long num2 = GetStartPosition() - handle;
            if (num2 == 1L) {
                HandleEntry offsetEntry = new HandleEntry();
                offsetEntry.SetCode(8);
                offsetEntry.SetIndex(0);
                offsetEntry.SetHandle(0L);
                GetReactors().Add(offsetEntry);
            }
            else if (num2 > 1L) {
                HandleEntry offsetEntry = new HandleEntry();
                offsetEntry.SetCode(12);
                offsetEntry.SetIndex(CountSignificantBytes(num2));
                offsetEntry.SetHandle(num2);
                GetReactors().Add(offsetEntry);
            }
            else {
                GetReactors().Add(item);
            }
            // When reactors exist, the absolute soft-owner entry is added again, so in the
            // absolute case it appears twice.
            if (this.TableStyle.Numreactors > 0) {
                GetReactors().Add(item);
            }
        }
        if (!string.IsNullOrEmpty(this.TableStyle.HardOwner)) {
            long num3 = Convert.ToInt64(this.TableStyle.HardOwner, 0x10);
            HandleEntry hardOwnerEntry = new HandleEntry();
            hardOwnerEntry.SetCode(3);
            hardOwnerEntry.SetIndex(CountSignificantBytes(num3));
            hardOwnerEntry.SetHandle(num3);
            HandleEntry entry = hardOwnerEntry;
            GetReactors().Add(entry);
            // A hard owner makes Close write the owner bit as false; the handle goes in this
            // code-3 entry.
            this.ShouldWriteOwner = false;
        }
        // The text-style handle is stored as an absolute handle with code 5.
        if (!string.IsNullOrEmpty(this.TableStyle.TableStyleContent.TextStyleHandle)) {
            long num4 = Convert.ToInt64(this.TableStyle.TableStyleContent.TextStyleHandle, 0x10);
            HandleEntry textStyleEntry = new HandleEntry();
            textStyleEntry.SetCode(5);
            textStyleEntry.SetIndex(CountSignificantBytes(num4));
            textStyleEntry.SetHandle(num4);
            HandleEntry entry = textStyleEntry;
            GetReactors().Add(entry);
        }
    }
    protected List<HandleEntry> GetReactors() {
        return this.reactors;
    }
    protected void SetReactors(List<HandleEntry> value) {
        this.reactors = value;
    }
    /// <summary>
    /// Missing nullable values are written as 0. Each suppression or visibility flag is written as
    /// true only when its value is exactly 1, so 2 and null both give false.
    /// </summary>
    protected virtual void WriteStyleProperties() {
        CadTableStyleCell cadTableStyleCell = default(CadTableStyleCell);
        this.WriteString(this.TableStyle.Description);
        this.WriteSmallInt(this.TableStyle.FlowDirection);
        this.WriteSmallInt(this.TableStyle.Flags);
        this.WriteDouble(this.TableStyle.HorizontalCellMargin ?? 0);
        this.WriteDouble(this.TableStyle.VerticalCellMargin ?? 0);
        this.WriteFlag(this.TableStyle.FlagForWhetherTitleIsSuppressed == 1);
        this.WriteFlag(this.TableStyle.FlagForWhetherColumnHeadingIsSuppressed == 1);
        // Each cell writes its text height, alignment, text and fill colors and background flag,
        // then six border groups of line weight, visibility and color. The number of cells is not
        // written here.
        foreach (CadTableStyleCell obj in this.TableStyle.TableStyleCellList)
        {
            cadTableStyleCell = obj;
            this.WriteDouble(cadTableStyleCell.TextHeight);
            this.WriteSmallInt(cadTableStyleCell.CellAlignment);
            this.WriteColor(cadTableStyleCell.TextColor ?? 0);
            this.WriteColor(cadTableStyleCell.CellFillColor ?? 0);
            this.WriteFlag((cadTableStyleCell.FlagForWhetherBackgroundColorIsEnabled ?? 0) == 1);
            this.WriteSmallInt(cadTableStyleCell.LineWeight1 ?? 0);
            this.WriteFlag((cadTableStyleCell.VisibilityFlag1 ?? 0) == 1);
            this.WriteColor(cadTableStyleCell.ColorValue1 ?? 0);
            this.WriteSmallInt(cadTableStyleCell.LineWeight2 ?? 0);
            this.WriteFlag((cadTableStyleCell.VisibilityFlag2 ?? 0) == 1);
            this.WriteColor(cadTableStyleCell.ColorValue2 ?? 0);
            this.WriteSmallInt(cadTableStyleCell.LineWeight3 ?? 0);
            this.WriteFlag((cadTableStyleCell.VisibilityFlag3 ?? 0) == 1);
            this.WriteColor(cadTableStyleCell.ColorValue3 ?? 0);
            this.WriteSmallInt(cadTableStyleCell.LineWeight4 ?? 0);
            this.WriteFlag((cadTableStyleCell.VisibilityFlag4 ?? 0) == 1);
            this.WriteColor(cadTableStyleCell.ColorValue4 ?? 0);
            this.WriteSmallInt(cadTableStyleCell.LineWeight5 ?? 0);
            this.WriteFlag((cadTableStyleCell.VisibilityFlag5 ?? 0) == 1);
            this.WriteColor(cadTableStyleCell.ColorValue5 ?? 0);
            this.WriteSmallInt(cadTableStyleCell.LineWeight6 ?? 0);
            this.WriteFlag((cadTableStyleCell.VisibilityFlag6 ?? 0) == 1);
            this.WriteColor(cadTableStyleCell.ColorValue6 ?? 0);
        }
    }
    /// <summary>
    /// Writes nothing in this class. Derived classes can override it to supply the body for the
    /// three labels that select it.
    /// </summary>
    protected virtual void WriteExtraData() {
    }
    /// <summary>
    /// Writes each reactor entry in list order, so the order in which CollectReferences added them
    /// is the order in the output.
    /// </summary>
    protected override void OnInitialize() {
        HandleEntry entry = default(HandleEntry);
        foreach (HandleEntry item in this.GetReactors())
        {
            entry = item;
            this.WriteHandleReference(entry);
        }
    }
}
