/*
 * Models a multiline text entity as a set of group-coded property objects, which the constructor
 * builds and attaches and WriteContent writes out in a fixed field order. SetContents splits text
 * longer than 250 characters into 250-character chunks plus a final remainder, and BuildFullText
 * joins the pieces back together. Most accessors just read or write the Value of one property. A
 * few hand out or replace the property object itself, and that changes what WriteContent later
 * writes. The properties for codes 420 to 439 are kept and written as one block after the text
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SelneNo;

/// <summary>
/// Entity representing Mtext primitive
/// </summary>
[TagAttribute]
internal sealed partial class TextEntity : Component
{
    /// <summary>
    /// Vector written under group codes 11, 21 and 31. It is created and passed to SaveTo in the
    /// constructor and can be replaced through SetDirection.
    /// </summary>
    private Vector3D direction;
    /// <summary>
    /// Point written as codes 10, 20 and 30 through WriteField. SetOrigin swaps the whole vector.
    /// </summary>
    private Vector3D origin;

    /// <summary>
    /// Builds every property with its group code before any accessor runs. Each getter and setter
    /// dereferences these objects, so a property left unbuilt here would throw
    /// NullReferenceException on first use.
    /// </summary>
    public TextEntity()
    {
        // Tags the entity with the MTEXT type through axab before any property is attached.
        axab(DxfEntityType.MTEXT);
        // The vector from __n47c8598d90d156c950b771d7 is attached to this entity under a decoded
        // name. WriteContent later reads its X, Y and Z for codes 210, 220 and 230.
        __n47c8598d90d156c950b771d7().SaveTo(StringDecoder.DecodeString(312963907), this);
        origin = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        origin.SaveTo(StringDecoder.DecodeString(312963907), this);
        Height2 = new DoubleProperty(CadGroupCode.Cad040);
        Width2 = new DoubleProperty(CadGroupCode.Cad041);
        // Unlike the plain constructors and CreateColumn, CreateAndRegisterColumn receives this
        // entity and a name. Its result is cast to the expected property type, so the factory must
        // return that type for the code or the cast throws InvalidCastException.
        Block = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad046, this, StringDecoder.DecodeString(312963907));
        Style = new ShortProperty(CadGroupCode.Cad071);
        Alignment = new ShortProperty(CadGroupCode.Cad072);
        Contents = new StringProperty(CadGroupCode.Cad001);
        ContentsPart = new StringProperty(CadGroupCode.Cad003);
        // Starts empty. SetContents fills it only when the text exceeds 250 characters.
        ContentChunks = new List<StringProperty>();
        // Label is built with the Optional flag, and GetLabel checks IsSet to choose between its
        // value and a fallback.
        Label = new StringProperty(CadGroupCode.Cad007, AttributeFlag.Optional, EnumNameFormatter.Prefix);
        direction = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        direction.SaveTo(StringDecoder.DecodeString(312963907), this);
        Scale = new DoubleProperty(CadGroupCode.Cad042);
        Offset2 = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad043);
        Elevation = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad050);
        Flags2 = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad073);
        Spacing = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad044);
        Attachment = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312963907));
        Background2 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad063, this, StringDecoder.DecodeString(312963907));
        // The properties from here through Ratio are created as optional columns with the Optional
        // flag.
        Angle = (DoubleProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad045, AttributeFlag.Optional);
        LineCount = (IntProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad441, AttributeFlag.Optional);
        Color2 = (ShortProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad075, AttributeFlag.Optional);
        Weight = (ShortProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad076, AttributeFlag.Optional);
        Justify2 = (ShortProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad078, AttributeFlag.Optional);
        Tracking = (ShortProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad079, AttributeFlag.Optional);
        Rotation = (DoubleProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad048, AttributeFlag.Optional);
        Ratio = (DoubleProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad049, AttributeFlag.Optional);
        // Values starts empty and is only handed out by GetValues.
        Values = new List<DoubleProperty>();
        // The properties for codes 420 to 439 are all registered against this entity, and
        // WriteContent writes them in the same code order.
        ColumnIndex = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad420, this, StringDecoder.DecodeString(312963907));
        RowIndex = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad421, this, StringDecoder.DecodeString(312963907));
        ColumnWidth = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad422, this, StringDecoder.DecodeString(312963907));
        RowHeight = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad423, this, StringDecoder.DecodeString(312963907));
        CellAlignment = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad424, this, StringDecoder.DecodeString(312963907));
        CellType = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad425, this, StringDecoder.DecodeString(312963907));
        CellFlags = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad426, this, StringDecoder.DecodeString(312963907));
        CellMargin = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad427, this, StringDecoder.DecodeString(312963907));
        CellBorder = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad428, this, StringDecoder.DecodeString(312963907));
        CellFill = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad429, this, StringDecoder.DecodeString(312963907));
        CellText = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad430, this, StringDecoder.DecodeString(312963907));
        CellFormula = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad431, this, StringDecoder.DecodeString(312963907));
        CellValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad432, this, StringDecoder.DecodeString(312963907));
        CellTooltip = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad433, this, StringDecoder.DecodeString(312963907));
        CellStyle = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad434, this, StringDecoder.DecodeString(312963907));
        CellUnit = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad435, this, StringDecoder.DecodeString(312963907));
        CellNote = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad436, this, StringDecoder.DecodeString(312963907));
        CellLink = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad437, this, StringDecoder.DecodeString(312963907));
        CellColor = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad438, this, StringDecoder.DecodeString(312963907));
        CellState = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad439, this, StringDecoder.DecodeString(312963907));
        // Nineteen properties are added as entries. ContentsPart, Block, Background2, Attachment,
        // the 420 to 439 group, ContentChunks and Values are not among them.
        AddEntry(StringDecoder.DecodeString(312963907), Height2);
        AddEntry(StringDecoder.DecodeString(312963907), Width2);
        AddEntry(StringDecoder.DecodeString(312963907), Alignment);
        AddEntry(StringDecoder.DecodeString(312963907), Contents);
        AddEntry(StringDecoder.DecodeString(312963907), Label);
        AddEntry(StringDecoder.DecodeString(312963907), Scale);
        AddEntry(StringDecoder.DecodeString(312963907), Offset2);
        AddEntry(StringDecoder.DecodeString(312963907), Elevation);
        AddEntry(StringDecoder.DecodeString(312963907), Flags2);
        AddEntry(StringDecoder.DecodeString(312963907), Spacing);
        AddEntry(StringDecoder.DecodeString(312963907), Angle);
        AddEntry(StringDecoder.DecodeString(312963907), LineCount);
        AddEntry(StringDecoder.DecodeString(312963907), Color2);
        AddEntry(StringDecoder.DecodeString(312963907), Weight);
        AddEntry(StringDecoder.DecodeString(312963907), Justify2);
        AddEntry(StringDecoder.DecodeString(312963907), Tracking);
        AddEntry(StringDecoder.DecodeString(312963907), Rotation);
        AddEntry(StringDecoder.DecodeString(312963907), Ratio);
        AddEntry(StringDecoder.DecodeString(312963907), Style);
    }

    /// <summary>
    /// Each int accessor from here through SetCellFill reads or writes the Value of the matching
    /// property built in the constructor. No range check is made, so any int is stored as given.
    /// </summary>
    public int GetColumnIndex()
    {
        return ColumnIndex.Value;
    }

    public void SetColumnIndex(int value)
    {
        ColumnIndex.Value = value;
    }

    public int GetRowIndex()
    {
        return RowIndex.Value;
    }

    public void SetRowIndex(int value)
    {
        RowIndex.Value = value;
    }

    public int GetColumnWidth()
    {
        return ColumnWidth.Value;
    }

    public void SetColumnWidth(int value)
    {
        ColumnWidth.Value = value;
    }

    public int GetRowHeight()
    {
        return RowHeight.Value;
    }

    public void SetRowHeight(int value)
    {
        RowHeight.Value = value;
    }

    public int GetCellAlignment()
    {
        return CellAlignment.Value;
    }

    public void SetCellAlignment(int value)
    {
        CellAlignment.Value = value;
    }

    public int GetCellType()
    {
        return CellType.Value;
    }

    public void SetCellType(int value)
    {
        CellType.Value = value;
    }

    public int GetCellFlags()
    {
        return CellFlags.Value;
    }

    public void SetCellFlags(int value)
    {
        CellFlags.Value = value;
    }

    public int GetCellMargin()
    {
        return CellMargin.Value;
    }

    public void SetCellMargin(int value)
    {
        CellMargin.Value = value;
    }

    public int GetCellBorder()
    {
        return CellBorder.Value;
    }

    public void SetCellBorder(int value)
    {
        CellBorder.Value = value;
    }

    public int GetCellFill()
    {
        return CellFill.Value;
    }

    public void SetCellFill(int value)
    {
        CellFill.Value = value;
    }

    /// <summary>
    /// The string accessors for codes 430 to 439 pass values through unchanged, and WriteContent
    /// writes whatever is stored.
    /// </summary>
    public string GetCellText()
    {
        return CellText.Value;
    }

    public void SetCellText(string value)
    {
        CellText.Value = value;
    }

    public string GetCellFormula()
    {
        return CellFormula.Value;
    }

    public void SetCellFormula(string value)
    {
        CellFormula.Value = value;
    }

    public string GetCellValue()
    {
        return CellValue.Value;
    }

    public void SetCellValue(string value)
    {
        CellValue.Value = value;
    }

    public string GetCellTooltip()
    {
        return CellTooltip.Value;
    }

    public void SetCellTooltip(string value)
    {
        CellTooltip.Value = value;
    }

    public string GetCellStyle()
    {
        return CellStyle.Value;
    }

    public void SetCellStyle(string value)
    {
        CellStyle.Value = value;
    }

    public string GetCellUnit()
    {
        return CellUnit.Value;
    }

    public void SetCellUnit(string value)
    {
        CellUnit.Value = value;
    }

    public string GetCellNote()
    {
        return CellNote.Value;
    }

    public void SetCellNote(string value)
    {
        CellNote.Value = value;
    }

    public string GetCellLink()
    {
        return CellLink.Value;
    }

    public void SetCellLink(string value)
    {
        CellLink.Value = value;
    }

    public string GetCellColor()
    {
        return CellColor.Value;
    }

    public void SetCellColor(string value)
    {
        CellColor.Value = value;
    }

    public string GetCellState()
    {
        return CellState.Value;
    }

    public void SetCellState(string value)
    {
        CellState.Value = value;
    }

    /// <summary>
    /// Hands out the property object itself, so callers can change its value in place.
    /// </summary>
    public DoubleProperty GetBlock()
    {
        return Block;
    }

    /// <summary>
    /// Replaces the whole property object. WriteContent reads the field through GetBlock, so the
    /// replacement is what gets written under code 46.
    /// </summary>
    public void SetBlock(DoubleProperty value)
    {
        Block = value;
    }

    /// <summary>
    /// After a long SetContents this holds all full 250-character chunks joined together. After a
    /// short one it holds null.
    /// </summary>
    public string GetContentsPart()
    {
        return ContentsPart.Value;
    }

    /// <summary>
    /// Setting this directly leaves Contents and ContentChunks untouched, and BuildFullText then
    /// joins whatever the two pieces hold.
    /// </summary>
    public void SetContentsPart(string value)
    {
        ContentsPart.Value = value;
    }

    /// <summary>
    /// Returns the live list. WriteContent emits one code 3 field per element, in list order.
    /// </summary>
    public List<StringProperty> GetContentChunks()
    {
        return ContentChunks;
    }

    /// <summary>
    /// After a replacement, a short SetContents clears this new list, not the one that was built
    /// earlier.
    /// </summary>
    public void SetContentChunks(List<StringProperty> value)
    {
        ContentChunks = value;
    }

    /// <summary>
    /// Style stores a short. It is cast to Justification here and back to short in SetStyle, and
    /// WriteContent writes that short under code 71.
    /// </summary>
    public Justification GetStyle()
    {
        return (Justification)Style.Value;
    }

    public void SetStyle(Justification value)
    {
        Style.Value = (short)value;
    }

    /// <summary>
    /// Attachment is an int property, but SetAttachment narrows the enum to short first, so only
    /// values within the short range come back unchanged.
    /// </summary>
    public Attachment GetAttachment()
    {
        return (Attachment)Attachment.Value;
    }

    public void SetAttachment(Attachment value)
    {
        Attachment.Value = (short)value;
    }

    public int GetLineCount()
    {
        return LineCount.Value;
    }

    public void SetLineCount(int value)
    {
        LineCount.Value = value;
    }

    /// <summary>
    /// Returns the property object. WriteContent passes it to WriteOptional rather than writing its
    /// value under a fixed code.
    /// </summary>
    public ShortProperty GetBackground()
    {
        return Background2;
    }

    public void SetBackground(ShortProperty value)
    {
        Background2 = value;
    }

    public short GetTracking()
    {
        return Tracking.Value;
    }

    public void SetTracking(short value)
    {
        Tracking.Value = value;
    }

    public short GetWeight()
    {
        return Weight.Value;
    }

    public void SetWeight(short value)
    {
        Weight.Value = value;
    }

    public short GetJustify()
    {
        return Justify2.Value;
    }

    public void SetJustify(short value)
    {
        Justify2.Value = value;
    }

    public double GetRatio()
    {
        return Ratio.Value;
    }

    public void SetRatio(double value)
    {
        Ratio.Value = value;
    }

    public short GetColor()
    {
        return Color2.Value;
    }

    public void SetColor(short value)
    {
        Color2.Value = value;
    }

    public double GetRotation()
    {
        return Rotation.Value;
    }

    public void SetRotation(double value)
    {
        Rotation.Value = value;
    }

    /// <summary>
    /// WriteContent writes X, Y and Z of whatever vector this returns under codes 11, 21 and 31.
    /// </summary>
    public Vector3D GetDirection()
    {
        return direction;
    }

    /// <summary>
    /// Only the field is replaced. Unlike the vector built in the constructor, the new one is not
    /// passed to SaveTo.
    /// </summary>
    public void SetDirection(Vector3D value)
    {
        direction = value;
    }

    /// <summary>
    /// Alignment holds a short that is read back as BackgroundFill. WriteContent writes it under
    /// code 72.
    /// </summary>
    public BackgroundFill GetAlignment()
    {
        return (BackgroundFill)Alignment.Value;
    }

    public void SetAlignment(BackgroundFill value)
    {
        Alignment.Value = (short)value;
    }

    public double GetAngle()
    {
        return Angle.Value;
    }

    public void SetAngle(double value)
    {
        Angle.Value = value;
    }

    public double GetScale()
    {
        return Scale.Value;
    }

    public void SetScale(double value)
    {
        Scale.Value = value;
    }

    public double GetHeight()
    {
        return Height2.Value;
    }

    public void SetHeight(double value)
    {
        Height2.Value = value;
    }

    /// <summary>
    /// WriteContent reads X, Y and Z of this vector for codes 10, 20 and 30.
    /// </summary>
    public Vector3D GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(Vector3D value)
    {
        origin = value;
    }

    /// <summary>
    /// Flags2 is exposed both as FlowDirection here and as the raw property object through
    /// GetFlagsProperty. Swapping the object with SetFlagsProperty changes what both of them read.
    /// </summary>
    public FlowDirection GetFlags()
    {
        return (FlowDirection)Flags2.Value;
    }

    public void SetFlags(FlowDirection value)
    {
        Flags2.Value = (short)value;
    }

    public ShortProperty GetFlagsProperty()
    {
        return Flags2;
    }

    public void SetFlagsProperty(ShortProperty value)
    {
        Flags2 = value;
    }

    public double GetWidth()
    {
        return Width2.Value;
    }

    public void SetWidth(double value)
    {
        Width2.Value = value;
    }

    public double GetElevation()
    {
        return Elevation.Value;
    }

    public void SetElevation(double value)
    {
        Elevation.Value = value;
    }

    /// <summary>
    /// Spacing is handed out as the property object and is written through WriteOptional.
    /// </summary>
    public DoubleProperty GetSpacing()
    {
        return Spacing;
    }

    public void SetSpacing(DoubleProperty value)
    {
        Spacing = value;
    }

    /// <summary>
    /// Gets mtext string
    /// </summary>
    public string GetContents()
    {
        return Contents.Value;
    }

    /// <summary>
    /// Sets mtext string
    /// </summary>
    public void SetContents(string value)
    {
        // Null, or text of up to 250 characters, is stored whole in Contents. The part and chunk
        // state from any earlier long value is cleared, so BuildFullText and WriteContent see only
        // the new text.
        if (value == null || value.Length <= 250)
        {
            Contents.Value = value;
            ContentsPart.Value = null;
            ContentChunks.Clear();
            return;
        }

        int i;
        int remainder;
        // c counts the full 250-character chunks and remainder the leftover characters. For a
        // 600-character string c is 2 and remainder is 100; for 251 characters c is 1 and
        // remainder is 1.
        int c = Math.DivRem(value.Length, 250, out remainder);

        // A new list is built instead of clearing the old one, with its capacity set to the chunk
        // count.
        ContentChunks = new List<StringProperty>(c);
        i = 0;
        for (int j = 0; j < c; j++)
        {
            // Each chunk is a separate code 3 property, created through CreateColumn rather than
            // the registering factory method.
            StringProperty str = (StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad003);
            str.Value = value.Substring(i, 250);
            ContentChunks.Add(str);
            // After the loop, i equals c times 250, which is where the leftover text starts: 500
            // in the 600-character example.
            i = i + 250;
        }

        // ContentsPart keeps all full chunks joined together, the first 500 characters in the
        // example, so it repeats the text held in the chunk list.
        ContentsPart.Value = value.Substring(0, i);
        // Contents receives the tail, 100 characters in the example. When the length is an exact
        // multiple of 250, Contents becomes empty rather than null.
        Contents.Value = remainder > 0 ? value.Substring(i, remainder) : string.Empty;
    }

    /// <summary>
    /// Rebuilds the text from Contents and ContentsPart only. ContentChunks is not consulted.
    /// </summary>
    public string BuildFullText()
    {
        // With no ContentsPart the text was short, so Contents already holds all of it.
        if (string.IsNullOrEmpty(GetContentsPart()))
        {
            return GetContents();
        }
        // After SetContents the tail is under 250 characters, so the part goes first. For 600
        // characters, 500 from ContentsPart plus 100 from Contents gives the original order. An
        // exact multiple of 250 leaves Contents empty, which also takes this branch.
        if (GetContents().Length < 250)
        {
            return GetContentsPart() + GetContents();
        }
        else
        {
            // SetContents never leaves Contents this long beside a non-empty part. When the pieces
            // are set separately like that, Contents is placed first.
            return GetContents() + GetContentsPart();
        }
    }

    /// <summary>
    /// Converts the reassembled text, so the result covers both pieces of a long string.
    /// </summary>
    public string GetPlainText()
    {
        return MTextPlainConverter.ToPlainText(BuildFullText());
    }

    /// <summary>
    /// Falls back to a fixed decoded string when Label was never set. WriteContent uses this
    /// getter, so code 7 is written in both cases.
    /// </summary>
    public string GetLabel()
    {
        if (Label.IsSet)
        {
            return Label.Value;
        }
        else
        {
            return StringDecoder.DecodeString(312963923);
        }
    }

    public void SetLabel(string value)
    {
        Label.Value = value;
    }

    public double GetOffset()
    {
        return Offset2.Value;
    }

    public void SetOffset(double value)
    {
        Offset2.Value = value;
    }

    /// <summary>
    /// Returns the live list, so callers add and remove values directly.
    /// </summary>
    internal List<DoubleProperty> GetValues()
    {
        return Values;
    }

    /// <summary>
    /// Fixed MTEXT kind for every instance.
    /// </summary>
    public override DwgObjectKind2 DwgObjectType
    {
        get
        {
            return DwgObjectKind2.MTEXT;
        }
    }

    /// <summary>
    /// Dispatches to the visitor's VisitRecord71 overload for this entity.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord71(this);
    }

    /// <summary>
    /// Writes the fields in a fixed order: the axan output, then the point, the vector, the sizes
    /// and the text, then the optional and cell properties, and finally embedded objects and xdata.
    /// Moving a line changes the order of the fields in the output.
    /// </summary>
    internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
    {
        axan(writer, stream, string.Empty, false);

        // WriteField takes the group code as a string formatted with the invariant culture, so the
        // digits never depend on the current locale. WriteProperty instead takes a CadGroupCode
        // together with EntriesByHandle.
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963907), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 10.ToString(CultureInfo.InvariantCulture), GetOrigin().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 20.ToString(CultureInfo.InvariantCulture), GetOrigin().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 30.ToString(CultureInfo.InvariantCulture), GetOrigin().Z, AutoCadVersion.NONE, 3, 1);
        // Codes 210, 220 and 230 come from the vector attached by the constructor's first SaveTo.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad210, __n47c8598d90d156c950b771d7().X, StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad220, __n47c8598d90d156c950b771d7().Y, StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad230, __n47c8598d90d156c950b771d7().Z, StringDecoder.DecodeString(312963907));
        writer.WriteField(stream, 40.ToString(CultureInfo.InvariantCulture), GetHeight(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 41.ToString(CultureInfo.InvariantCulture), GetWidth(), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad050, GetElevation(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad046, (ValueDescriptorBase)GetBlock(), StringDecoder.DecodeString(312963907));
        // The enum getters are cast back to short, so the raw stored value is written.
        writer.WriteField(stream, 71.ToString(CultureInfo.InvariantCulture), (short)GetStyle(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 72.ToString(CultureInfo.InvariantCulture), (short)GetAlignment(), AutoCadVersion.NONE, 3, 1);

        // Full chunks go out as code 3 fields before the code 1 tail, matching the DXF MTEXT
        // layout where the final text piece follows its continuation chunks. For the 600-character
        // example that means two 250-character code 3 fields, then 100 characters under code 1.
        foreach (StringProperty str in GetContentChunks())
        {
            writer.WriteField(stream, 3.ToString(CultureInfo.InvariantCulture), str.Value, AutoCadVersion.NONE, 3, 1);
        }

        // Short text has no chunks, so this single field carries the whole string.
        writer.WriteField(stream, 1.ToString(CultureInfo.InvariantCulture), GetContents(), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad007, GetLabel(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad011, GetDirection().X, StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad021, GetDirection().Y, StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad031, GetDirection().Z, StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad042, GetScale(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad043, GetOffset(), StringDecoder.DecodeString(312963907));
        // Flags2, Spacing and later Background2 go through WriteOptional with their own property
        // objects, so an object replaced by a setter is what gets written.
        writer.WriteOptional(stream, GetFlagsProperty());
        writer.WriteOptional(stream, GetSpacing());
        // Attachment is widened back to int for code 90.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad090, (int)GetAttachment(), StringDecoder.DecodeString(312963907));
        // The cell properties go out in ascending code order, from 420 to 439.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad420, GetColumnIndex(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad421, GetRowIndex(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad422, GetColumnWidth(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad423, GetRowHeight(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad424, GetCellAlignment(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad425, GetCellType(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad426, GetCellFlags(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad427, GetCellMargin(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad428, GetCellBorder(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad429, GetCellFill(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad430, GetCellText(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad431, GetCellFormula(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad432, GetCellValue(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad433, GetCellTooltip(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad434, GetCellStyle(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad435, GetCellUnit(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad436, GetCellNote(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad437, GetCellLink(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad438, GetCellColor(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad439, GetCellState(), StringDecoder.DecodeString(312963907));
        writer.WriteOptional(stream, GetBackground());
        // These optional properties are written through WriteProperty, using the current values
        // read from their getters.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad045, GetAngle(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad441, GetLineCount(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad075, GetColor(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad078, GetJustify(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad079, GetTracking(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad048, GetRotation(), StringDecoder.DecodeString(312963907));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad049, GetRatio(), StringDecoder.DecodeString(312963907));

        // Embedded objects and xdata close the record, after every group-coded field.
        writer.WriteEmbeddedObjects(stream, EmbeddedObjectsContainer);
        writer.WriteXdata(stream, XdataContainer);
    }
}
