/*
 * Models a text entity whose constructor passes DxfEntityType.ATTRIB to axab, builds a typed
 * property object for each group code and files most of them under one of two decoded keys through
 * AddEntry. The getters and setters either hand out or replace the property objects themselves, or
 * read and write their Value. SetText keeps the geometry in step with the text: when a vertical
 * mode is set, it rescales the insertion point about the alignment point by how much the measured
 * text changes. WriteEntity then emits the properties in a fixed group-code order: the first key's
 * set, then a field with the second key followed by its set, then any nested entity, then the
 * xdata. IndexHolder3 is a separate stream type that carries one integer index.
 */
using System.Globalization;

[Tag]
internal sealed partial class TextEntity2 : ObjectBase
{
    private Vector3D alignmentPoint;

    /// <summary>
    /// Optional entity whose content WriteEntity writes after this record's own properties; null
    /// means there is none.
    /// </summary>
    private TextEntity nestedEntity;

    /// <summary>
    /// AdjustInsertionPoint replaces this vector through SetInsertionPoint rather than changing its
    /// coordinates in place.
    /// </summary>
    private Vector3D insertionPoint;
    /// <summary>
    /// Every property field must exist before the AddEntry calls at the end. Those calls file each
    /// property under one of two decoded keys, the same keys WriteEntity later passes with that
    /// property.
    /// </summary>
    public TextEntity2()
    {
        axab(DxfEntityType.ATTRIB);
        this.__n47c8598d90d156c950b771d7().SaveTo(StringDecoder.DecodeString(312961028), this);
        // Optional entries get explicit defaults here: thickness, width factor and rotation 0.0,
        // scale 1.0, and spacing, the two modes and generation 0.
        this.thickness = new DoubleProperty(CadGroupCode.Cad039, AttributeFlag.Optional, 0.0D);
        this.SetInsertionPoint(new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030));
        this.GetInsertionPoint().SaveTo(StringDecoder.DecodeString(312961141), this);
        this.textHeight = new DoubleProperty(CadGroupCode.Cad040);
        this.text = new StringProperty(CadGroupCode.Cad001);
        this.fontHandle = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad051, this, StringDecoder.DecodeString(312961141));
        this.ownerHandle = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad280);
        this.styleName = (StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad001);
        this.SetDefaultItem((StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad002));
        this.alignment = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad070);
        this.spacing = new ShortProperty(CadGroupCode.Cad073, AttributeFlag.Optional, (short)0);
        this.widthFactor = new DoubleProperty(CadGroupCode.Cad050, AttributeFlag.Optional, 0.0D);
        this.widthFactorHandle = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad050, this, StringDecoder.DecodeString(312961028));
        this.scale = new DoubleProperty(CadGroupCode.Cad041, AttributeFlag.Optional, 1.0D);
        this.scaleHandle = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312961028));
        this.rotation = new DoubleProperty(CadGroupCode.Cad051, AttributeFlag.Optional, 0.0D);
        this.contents = (StringProperty)ColumnFactory.CreateOptionalColumnNamed(CadGroupCode.Cad007, AttributeFlag.Optional, EnumNameFormatter.Prefix);
        this.contentsHandle = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad007, this, StringDecoder.DecodeString(312961028));
        this.horizontalMode = new ShortProperty(CadGroupCode.Cad071, AttributeFlag.Optional, (short)0);
        this.verticalMode = new ShortProperty(CadGroupCode.Cad072, AttributeFlag.Optional, (short)0);
        this.generation = new ShortProperty(CadGroupCode.Cad074, AttributeFlag.Optional, (short)0);
        // The alignment point uses group codes 11/21/31, alongside the insertion point's 10/20/30.
        // WriteEntity writes both triples, and AdjustInsertionPoint scales the insertion point
        // about this one.
        this.alignmentPoint = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        this.alignmentPoint.SaveTo(StringDecoder.DecodeString(312961141), this);
        this.style = (ShortProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad280, AttributeFlag.Optional);
        this.AddEntry(StringDecoder.DecodeString(312961141), this.thickness);
        this.AddEntry(StringDecoder.DecodeString(312961141), this.widthFactor);
        this.AddEntry(StringDecoder.DecodeString(312961141), this.textHeight);
        this.AddEntry(StringDecoder.DecodeString(312961141), this.text);
        this.AddEntry(StringDecoder.DecodeString(312961141), this.scale);
        this.AddEntry(StringDecoder.DecodeString(312961141), this.verticalMode);
        this.AddEntry(StringDecoder.DecodeString(312961141), this.contents);
        this.AddEntry(StringDecoder.DecodeString(312961141), this.horizontalMode);
        this.AddEntry(StringDecoder.DecodeString(312961028), this.GetDefaultItem());
        this.AddEntry(StringDecoder.DecodeString(312961028), this.alignment);
        this.AddEntry(StringDecoder.DecodeString(312961028), this.spacing);
        this.AddEntry(StringDecoder.DecodeString(312961028), this.rotation);
        this.AddEntry(StringDecoder.DecodeString(312961028), this.generation);
        this.AddEntry(StringDecoder.DecodeString(312961028), this.style);
    }

    public  DoubleProperty GetFontHandle()
    {
        return fontHandle;
    }

    public  void SetFontHandle(DoubleProperty value)
    {
        fontHandle = value;
    }

    /// <summary>
    /// Only bit 0 of the alignment value is tested. Alignment 3 (binary 11) gives 1 and alignment 2
    /// gives 0, so higher bits never affect the result.
    /// </summary>
    public override short IsMirrored()
    {
        return (short)((short)(GetAlignment() & 1) > 0 ? 1 : 0);
    }

    public override void __n31317ddac9ea610dbdd00760(short value)
    {
        base.__n31317ddac9ea610dbdd00760(value);
    }

    public  ShortProperty GetSpacing()
    {
        return spacing;
    }

    public  void SetSpacing(ShortProperty value)
    {
        spacing = value;
    }

    public  short GetStyle()
    {
        return style.Value;
    }

    public  void SetStyle(short value)
    {
        this.style.Value = value;
    }

    public  Vector3D GetAlignmentPoint()
    {
        return alignmentPoint;
    }

    public  void SetAlignmentPoint(Vector3D value)
    {
        alignmentPoint = value;
    }

    public  StringProperty GetStyleName()
    {
        return styleName;
    }

    public  void SetStyleName(StringProperty value)
    {
        styleName = value;
    }

    public  short GetAlignment()
    {
        return alignment.Value;
    }

    public  void SetAlignment(short value)
    {
        this.alignment.Value = value;
    }

    /// <summary>
    /// An unset contents property reads as EnumNameFormatter.Prefix, the value also passed when the
    /// column is created. AdjustInsertionPoint and WriteEntity therefore receive that value instead
    /// of an unset Value.
    /// </summary>
    public  string GetContents()
    {
        return this.contents.IsSet ? this.contents.Value : EnumNameFormatter.Prefix;
    }

    public  void SetContents(string value)
    {
        this.contents.Value = value;
    }

    public  StringProperty GetContentsHandle()
    {
        return contentsHandle;
    }

    public  void SetContentsHandle(StringProperty value)
    {
        contentsHandle = value;
    }

    public  DoubleProperty GetWidthFactorHandle()
    {
        return widthFactorHandle;
    }

    public  void SetWidthFactorHandle(DoubleProperty value)
    {
        widthFactorHandle = value;
    }

    /// <summary>
    /// An unset width factor reads as 0.0 regardless of what Value holds.
    /// </summary>
    public  double GetWidthFactor()
    {
        return this.widthFactor.IsSet ? this.widthFactor.Value : 0.0D;
    }

    public  void SetWidthFactor(double value)
    {
        this.widthFactor.Value = value;
    }

    public  string GetText()
    {
        return this.text.Value;
    }

    /// <summary>
    /// The adjustment has to run before the new value is stored, because AdjustInsertionPoint reads
    /// GetText() as the old text. On the first assignment the text is not yet set, so there is
    /// nothing to measure and the insertion point stays as it is.
    /// </summary>
    public  void SetText(string value)
    {
        if (this.text.IsSet)
        {
            this.AdjustInsertionPoint(value);
        }

        this.text.Value = value;
    }

    /// <summary>
    /// Moves the insertion point along the line from the alignment point. It resolves a
    /// regular-style font from GetContents(), builds a FontSpec at the current text height, and
    /// sets ratio to akkt(new text) divided by akkt(current text). Each coordinate then becomes
    /// align + ratio * (insert - align). For example, alignment (0,0,0), insertion (10,4,0), old
    /// result 4 and new result 6 give a ratio of 1.5 and a new insertion point of (15,6,0).
    /// </summary>
    private void AdjustInsertionPoint(string newText)
    {
        float ratio;
        // A vertical mode of 0 leaves the insertion point untouched; only non-zero modes are
        // rescaled.
        if (this.GetVerticalMode() == 0)
        {
            return;
        }

        FontDescriptor2 fontDescriptor = FontRegistry2.GetDefaultInstance().ResolveFont(this.GetContents(), System.Drawing.FontStyle.Regular, null);
        FontSpec fontSpec = new FontSpec((float)this.GetTextHeight(), System.Drawing.FontStyle.Regular, fontDescriptor);
        float oldWidth = ((float)fontSpec.akkt(this.GetText()));
        ratio = ((float)(fontSpec.akkt(newText) / oldWidth));
        // A zero old result makes the ratio infinite, or NaN when both results are zero. In that
        // case the method returns early instead of moving the point to a non-finite position.
        if (float.IsNaN(ratio) || float.IsInfinity(ratio))
        {
            return;
        }
        float factor = ((float)ratio);
        // The ratio is narrowed to float before scaling, so the scale factor has float precision
        // even though the coordinates are doubles.
        double x = this.GetAlignmentPoint().X + ((double)factor) * (this.GetInsertionPoint().X - this.GetAlignmentPoint().X);
        double y = this.GetAlignmentPoint().Y + ((double)factor) * (this.GetInsertionPoint().Y - this.GetAlignmentPoint().Y);
        double z = this.GetAlignmentPoint().Z + ((double)factor) * (this.GetInsertionPoint().Z - this.GetAlignmentPoint().Z);
        this.SetInsertionPoint(new Vector3D(x, y, z));
    }

    public  TextEntity GetNestedEntity()
    {
        return nestedEntity;
    }

    public  void SetNestedEntity(TextEntity value)
    {
        nestedEntity = value;
    }

    public  double GetTextHeight()
    {
        return textHeight.Value;
    }

    public  void SetTextHeight(double value)
    {
        this.textHeight.Value = value;
    }

    public  Vector3D GetInsertionPoint()
    {
        return insertionPoint;
    }

    public  void SetInsertionPoint(Vector3D value)
    {
        insertionPoint = value;
    }

    public  double GetThickness()
    {
        return thickness.Value;
    }

    public  void SetThickness(double value)
    {
        this.thickness.Value = value;
    }

    public  DoubleProperty GetRotation()
    {
        return rotation;
    }

    public  void SetRotation(DoubleProperty value)
    {
        rotation = value;
    }

    public  double GetScale()
    {
        return scale.Value;
    }

    public  void SetScale(double value)
    {
        this.scale.Value = value;
    }

    public  DoubleProperty GetScaleHandle()
    {
        return scaleHandle;
    }

    public  void SetScaleHandle(DoubleProperty value)
    {
        scaleHandle = value;
    }

    public  short GetHorizontalMode()
    {
        return horizontalMode.Value;
    }

    public  void SetHorizontalMode(short value)
    {
        this.horizontalMode.Value = value;
    }

    public  short GetVerticalMode()
    {
        return verticalMode.Value;
    }

    public  void SetVerticalMode(short value)
    {
        this.verticalMode.Value = value;
    }

    public  short GetGeneration()
    {
        return generation.Value;
    }

    public  void SetGeneration(short value)
    {
        this.generation.Value = value;
    }

    public  ShortProperty GetOwnerHandle()
    {
        return ownerHandle;
    }

    public  void SetOwnerHandle(ShortProperty value)
    {
        ownerHandle = value;
    }

    /// <summary>
    /// Dispatches to the visitor's VisitRecord41 for this entity.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord41(this);
    }

    /// <summary>
    /// Writes the record in a fixed order. First comes axan with an empty string and false, then a
    /// field with the first key and that key's properties: thickness, insertion point, height,
    /// text, width factor, scale, font handle, contents, both modes and the alignment point. Next
    /// comes a field with the second key and its properties, then the nested entity if present, and
    /// last the xdata.
    /// </summary>
    internal override void WriteEntity(DocumentWriter writer, SelneNo.StreamContainer stream)
    {
        this.axan(writer, stream, string.Empty, false);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961141), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad039, this.GetThickness(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad010, this.GetInsertionPoint().X, StringDecoder.DecodeString(312961141));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad020, this.GetInsertionPoint().Y, StringDecoder.DecodeString(312961141));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad030, this.GetInsertionPoint().Z, StringDecoder.DecodeString(312961141));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad040, this.GetTextHeight(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad001, this.GetText(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad050, this.GetWidthFactor(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad041, this.GetScale(), StringDecoder.DecodeString(312961141));
        // The handle columns (font, owner, width factor, scale, contents) go out through
        // WriteOptional with no entry key, unlike the WriteProperty calls around them.
        writer.WriteOptional(stream, this.GetFontHandle());
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad007, this.GetContents(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad071, this.GetHorizontalMode(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad072, this.GetVerticalMode(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad011, this.GetAlignmentPoint().X, StringDecoder.DecodeString(312961141));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad021, this.GetAlignmentPoint().Y, StringDecoder.DecodeString(312961141));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad031, this.GetAlignmentPoint().Z, StringDecoder.DecodeString(312961141));
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961028), AutoCadVersion.NONE, 3, 1);
        writer.WriteOptional(stream, this.GetOwnerHandle());
        // Group code 2 is written straight from the style name's Value. The code is formatted with
        // the invariant culture, so the code text is the same under any locale.
        writer.WriteField(stream, 2.ToString(CultureInfo.InvariantCulture), this.GetStyleName().Value, AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad070, this.GetAlignment(), StringDecoder.DecodeString(312961028));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad073, this.GetSpacing().Value, StringDecoder.DecodeString(312961028));
        writer.WriteOptional(stream, this.GetWidthFactorHandle());
        writer.WriteOptional(stream, this.GetScaleHandle());
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad051, this.GetRotation().Value, StringDecoder.DecodeString(312961028));
        writer.WriteOptional(stream, this.GetContentsHandle());
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad074, this.GetGeneration(), StringDecoder.DecodeString(312961028));
        // Writes, as group codes 210/220/230, the same vector the constructor passes to SaveTo
        // with the second key.
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad210, this.__n47c8598d90d156c950b771d7().X, StringDecoder.DecodeString(312961028));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad220, this.__n47c8598d90d156c950b771d7().Y, StringDecoder.DecodeString(312961028));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad230, this.__n47c8598d90d156c950b771d7().Z, StringDecoder.DecodeString(312961028));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad280, this.GetStyle(), StringDecoder.DecodeString(312961028));
        // The nested entity is optional. When present, its content follows all of this record's
        // properties and comes before the xdata.
        if (this.GetNestedEntity() != null)
        {
            this.GetNestedEntity().WriteContent(writer, stream);
        }

        writer.WriteXdata(stream, this.XdataContainer);
    }
}

/// <summary>
/// Adds one integer index to a ChunkedStream. The index starts at 0 and changes only through
/// SetIndex.
/// </summary>
internal sealed class IndexHolder3 : ChunkedStream
{
    private int index;
    public  int GetIndex()
    {
        return index;
    }

    public  void SetIndex(int value)
    {
        this.index = value;
    }
}
