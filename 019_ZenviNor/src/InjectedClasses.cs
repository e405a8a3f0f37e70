/*
 * Holds several separate helpers for a drawing-file reader and writer. DrawablePropertyResolver
 * turns a layer element, and optionally a group element with already-resolved properties, into
 * colour, line thickness, visibility, line pattern and a millimetre unit scale.
 * ObjectPropertySerializer writes and reads back a TextBlock under paired keys.
 * ImageRecordSerializer parses and writes an image header record with two rectangles, fixed state
 * fields, optional extended fields and a UTF-16 label, and wraps the result in a more derived
 * block type for each extended part it reads. AntialiasedSpanRenderer splits fixed-point vertical
 * positions into coverage for two adjacent rows, and TextEntityCodec loads and saves text
 * attributes in one fixed field order.
 */
using System;
using ZenviNor;
using ZenviNor.FileFormats.Iges.CommonDefinitions;
using ZenviNor.FileFormats.Iges.Drawables;

internal sealed class DrawablePropertyResolver : DrawableBase2 {
    /// <summary>
    /// Returns properties built from the layer alone, the caller's inherited properties, or a
    /// per-field mix of both, chosen by the layer's blend kind and the group's property source. The
    /// result is null only when the first branch is skipped and the second branch does not apply.
    /// </summary>
    public IDrawableProperties MergeProperties(IMeshElement layer, IMeshElement group, IDrawableProperties effective) {
        // group and effective must be both null or both non-null; a mismatch throws before any
        // layer data is read.
        if (group == null && effective != null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923464817), ResourceStrings2.GetString(-923464812));
        }
        if (group != null && effective == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923464879), ResourceStrings2.GetString(-923464922));
        }
        IDrawableProperties result = null;
        // Builds properties from the layer's own data whenever they may be needed: for the Global
        // or Own blend kinds, with no group or no inherited properties, or when the group is not
        // purely Inherited (the Mixed merge below reads this result).
        if (layer.GetColors() == BlendKind.Global || layer.GetColors() == BlendKind.Own || group == null || group.GetTransform() != PropertySource.Inherited || effective == null) {
            bool visible = layer.GetNormals() == 0;
            // Thickness is the layer's index times the width of one weight step, for example index
            // 3 with a maximum weight of 1.0 split into 4 gradations gives 3 * 0.25 = 0.75.
            double thickness = layer.GetIndex() * (layer.GetMaterial().GetMaxLineWeight() / layer.GetMaterial().GetLineWeightGradations());
            ColorRGB? color2 = GetColor(layer);
            LinePatternPredef linePatternPredifined2 = LinePatternPredef.Solid;
            // A custom pattern on the layer takes precedence over the layer's scheme value.
            if (layer.GetCustomLinePattern() != null) {
                linePatternPredifined2 = LinePatternPredef.Custom;
            } else {
                ColorScheme lineFontFoundInLayer = layer.GetLayer();
                // None, Solid and any scheme not listed in the switch all leave the pattern at
                // Solid.
                if (lineFontFoundInLayer != ColorScheme.None && lineFontFoundInLayer != ColorScheme.Solid) {
                    switch (lineFontFoundInLayer) {
                        case ColorScheme.Dashed:
                            linePatternPredifined2 = LinePatternPredef.Dashed;
                            break;
                        case ColorScheme.Phantom:
                            linePatternPredifined2 = LinePatternPredef.Phantom;
                            break;
                        case ColorScheme.Centerline:
                            linePatternPredifined2 = LinePatternPredef.DashDot;
                            break;
                        case ColorScheme.Dotted:
                            linePatternPredifined2 = LinePatternPredef.Dotted;
                            break;
                    }
                }
            }
            result = new DrawableProperties(color2, thickness, visible, GetUnitScale(layer.GetMaterial()), linePatternPredifined2);
        }
        // The inheritance branch applies only for the Hierarchy and Deferred blend kinds, when a
        // group and inherited properties are present and the group does not use its own values.
        if ((layer.GetColors() == BlendKind.Hierarchy || layer.GetColors() == BlendKind.Deferred) && group != null && group.GetTransform() != PropertySource.Own && effective != null) {
            if (group.GetTransform() == PropertySource.Inherited) {
                // For a purely Inherited group, the first branch was skipped, so the caller's
                // properties are returned unchanged.
                result = effective;
            } else {
                // Any other group source, or a Mixed group with no bounds, keeps the layer-built
                // result. That result is non-null here because the first branch ran for a
                // non-Inherited group.
                if (group.GetTransform() != PropertySource.Mixed || group.GetBounds() == null) {
                    return result;
                }
                // Each override flag on the group's bounds picks the layer-built value for that
                // one field; otherwise the inherited value is kept. The unit scale always comes
                // from the layer.
                bool visible2 = (!group.GetBounds().OverridesVisibility()) ? effective.Visible : result.Visible;
                double thickness2 = (!group.GetBounds().OverridesLineThickness()) ? effective.LineThickness : result.LineThickness;
                ColorRGB? color = (!group.GetBounds().OverridesColor()) ? effective.Color : result.Color;
                LinePatternPredef linePatternPredifined = (!group.GetBounds().OverridesLinePattern()) ? effective.LinePattern : result.LinePattern;
                result = new DrawableProperties(color, thickness2, visible2, GetUnitScale(layer.GetMaterial()), linePatternPredifined);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns null only for a layer with no colour definition and the NoColor number. A channel
    /// kind not named in the switch falls through to black (0, 0, 0).
    /// </summary>
    private ColorRGB? GetColor(IMeshElement layer) {
        byte r = 0;
        byte g = 0;
        byte b = 0;
        if (layer.GetColorDefinition() == null) {
            if (layer.GetColorNumber() == ColorChannelKind.NoColor) {
                return null;
            }
            switch (layer.GetColorNumber()) {
                case ColorChannelKind.Black:
                    g = (b = (r = 0));
                    break;
                case ColorChannelKind.White:
                    g = (b = (r = byte.MaxValue));
                    break;
                case ColorChannelKind.Red:
                    r = byte.MaxValue;
                    g = (b = 0);
                    break;
                case ColorChannelKind.Green:
                    g = byte.MaxValue;
                    b = (r = 0);
                    break;
                case ColorChannelKind.Blue:
                    b = byte.MaxValue;
                    r = (g = 0);
                    break;
                case ColorChannelKind.Yellow:
                    g = (r = byte.MaxValue);
                    b = 0;
                    break;
                case ColorChannelKind.Magenta:
                    b = (r = byte.MaxValue);
                    g = 0;
                    break;
                case ColorChannelKind.Cyan:
                    g = (b = byte.MaxValue);
                    r = 0;
                    break;
            }
        } else {
            // Percentages map to 0–255 by rounding up, for example 50 * 2.55 is about 127.5 and
            // becomes 128. A result above 255 makes Convert.ToByte throw OverflowException.
            r = Convert.ToByte(Math.Ceiling(layer.GetColorDefinition().GetRedPercent() * 2.55));
            g = Convert.ToByte(Math.Ceiling(layer.GetColorDefinition().GetGreenPercent() * 2.55));
            b = Convert.ToByte(Math.Ceiling(layer.GetColorDefinition().GetBluePercent() * 2.55));
        }
        return new ColorRGB(r, g, b);
    }

    /// <summary>
    /// Gives the number of millimetres in one model unit, for example Inches gives 25.4. Any unit
    /// not listed is treated as millimetres, with factor 1.0.
    /// </summary>
    private double GetUnitScale(IMetadataReader modelSpaceDataSection) {
        return modelSpaceDataSection.GetUnits() switch {
            LengthUnit2.Centimeters => 10.0,
            LengthUnit2.Foot => 304.8,
            LengthUnit2.Inches => 25.4,
            LengthUnit2.Kilometers => 1000000.0,
            LengthUnit2.Meters => 1000.0,
            LengthUnit2.Microinches => 2.54E-05,
            LengthUnit2.Microns => 0.001,
            LengthUnit2.Miles => 1609000.0,
            LengthUnit2.Millimeters => 1.0,
            LengthUnit2.Mils => 0.0254,
            _ => 1.0,
        };
    }
}

/// <summary>
/// Handles TextBlock entities only. WriteAttributes and WriteChildren emit nine values under
/// resource keys, and ReadExtras looks up the same nine keys, so a key changed on one side must be
/// changed on the other.
/// </summary>
internal sealed class ObjectPropertySerializer : ElementWriterBase {
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetElementName() {
        return ResourceStrings2.GetString(-922775029);
    }

    public override bool CanHandle(NodeBase5 entity) {
        return (object)entity is TextBlock;
    }

    protected override void WriteAttributes(ShapeElement dxfEntity, StreamRenderContext ent) {
        // Relies on CanHandle having admitted only TextBlock; any other entity gives null here and
        // fails on the first call.
        TextBlock textBlock = dxfEntity as TextBlock;
        ent.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922775013), textBlock.GetUseSecondaryText());
        ent.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774550), textBlock.GetIndex());
        ent.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774534), textBlock.GetAlignment());
        ent.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774582), textBlock.GetIsBold());
        // Attribute order here is the order of output; the reading side looks each key up by name
        // instead of by position.
        ent.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774568), textBlock.GetLineSpacing());
    }

    protected override void WriteChildren(ShapeElement dxfEntity, StreamRenderContext ent) {
        TextBlock textBlock = dxfEntity as TextBlock;
        ent.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922771663), textBlock.GetLocation());
        ent.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922771689), textBlock.GetPrimaryText());
        ent.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922774601), textBlock.GetDisplayText());
        ent.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-923558732), textBlock.GetFont());
    }

    protected override void ReadExtras(ShapeElement dxfBaseEntity, ScopedValueReader tagReader) {
        TextBlock textBlock = dxfBaseEntity as TextBlock;
        // Each value is applied only if its key is present and parses; missing keys leave the
        // defaults of the TextBlock from CreateTarget.
        if (tagReader.TryGetBool(ResourceStrings2.GetString(-922775013), out var useSecondaryText)) {
            textBlock.SetUseSecondaryText(useSecondaryText);
        }
        if (tagReader.TryGetInt(ResourceStrings2.GetString(-922774550), out var index)) {
            textBlock.SetIndex(index);
        }
        if (tagReader.TryGetNodeRef(ResourceStrings2.GetString(-922774534), out var alignment)) {
            textBlock.SetAlignment(alignment);
        }
        if (tagReader.TryGetBool(ResourceStrings2.GetString(-922774582), out var isBold)) {
            textBlock.SetIsBold(isBold);
        }
        if (tagReader.TryGetFloat(ResourceStrings2.GetString(-922774568), out float lineSpacing)) {
            textBlock.SetLineSpacing(lineSpacing);
        }
        if (tagReader.TryGetSize(ResourceStrings2.GetString(-922771663), out FloatPoint location)) {
            textBlock.SetLocation(location);
        }
        if (tagReader.TryGetName(ResourceStrings2.GetString(-922771689), out var primaryText)) {
            textBlock.SetPrimaryText(primaryText);
        }
        if (tagReader.TryGetName(ResourceStrings2.GetString(-922774601), out var displayText)) {
            textBlock.SetDisplayText(displayText);
        }
        if (tagReader.TryGetTextStyle(ResourceStrings2.GetString(-923558732), out var font)) {
            textBlock.SetFont(font);
        }
    }

    /// <summary>
    /// Supplies the empty TextBlock that ReadExtras then fills.
    /// </summary>
    protected override ShapeElement CreateTarget() {
        return new TextBlock();
    }
}

/// <summary>
/// Keeps two collections built in the constructor: an entry collection exposed as metadata and a
/// name collection exposed as both settings and options.
/// </summary>
internal sealed class ComponentContext : ComponentBase, IConfigurationStore, IStyleInfo {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private EntryCollection4 entries;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private NameEntryCollection names;

    public ComponentContext(XmlBindingContext context, IStyleInfo parent) : base(context, parent, 4) {
        entries = new EntryCollection4(context);
        names = new NameEntryCollection();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        // The display name is built from the settings' lead item and the metadata collection,
        // through a format string from ResourceStrings2.
        return string.Format(ResourceStrings2.GetString(-923509360), GetSettings().GetLeadItem(), GetMetadata());
    }

    /// <summary>
    /// The interface view and GetSettings return the same collection instance, so a change made
    /// through one is visible through the other.
    /// </summary>
    IStringList2 IConfigurationStore.GetOptions() {
        return names;
    }

    public NameEntryCollection GetSettings() {
        return names;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IDataSeries GetMetadata() {
        return entries;
    }
}

/// <summary>
/// Stores four independent byte arrays by reference; setters keep the caller's array, so later
/// changes the caller makes to it show through the getters.
/// </summary>
internal sealed class ByteBufferSet : ByteBufferBase {
    private byte[] firstBuffer;

    private byte[] secondBuffer;

    private byte[] thirdBuffer;

    private byte[] fourthBuffer;

    public byte[] GetFirstBuffer() {
        return firstBuffer;
    }

    public void SetFirstBuffer(byte[] value) {
        firstBuffer = value;
    }

    public byte[] GetSecondBuffer() {
        return secondBuffer;
    }

    public void SetSecondBuffer(byte[] value) {
        secondBuffer = value;
    }

    public byte[] GetThirdBuffer() {
        return thirdBuffer;
    }

    public void SetThirdBuffer(byte[] value) {
        thirdBuffer = value;
    }

    public byte[] GetFourthBuffer() {
        return fourthBuffer;
    }

    public void SetFourthBuffer(byte[] value) {
        fourthBuffer = value;
    }
}

/// <summary>
/// Plain holder of drawing entity fields with no validation; every getter returns exactly what the
/// matching setter stored.
/// </summary>
internal sealed class DrawingEntityData : Element5 {
    private ColorIndex layer;

    private Point startPoint;

    private short majorVersion;

    private short minorVersion;

    private Point endPoint;

    private int handleCount;

    private StreamBundle style;

    public ColorIndex GetLayer() {
        return layer;
    }

    public void SetLayer(ColorIndex value) {
        layer = value;
    }

    public Point GetStartPoint() {
        return startPoint;
    }

    public void SetStartPoint(Point value) {
        startPoint = value;
    }

    public short GetMajorVersion() {
        return majorVersion;
    }

    public void SetMajorVersion(short value) {
        majorVersion = value;
    }

    public short GetMinorVersion() {
        return minorVersion;
    }

    public void SetMinorVersion(short value) {
        minorVersion = value;
    }

    public Point GetEndPoint() {
        return endPoint;
    }

    public void SetEndPoint(Point value) {
        endPoint = value;
    }

    public int GetHandleCount() {
        return handleCount;
    }

    public void SetHandleCount(int value) {
        handleCount = value;
    }

    public StreamBundle GetStyle() {
        return style;
    }

    public void SetStyle(StreamBundle value) {
        style = value;
    }
}

internal sealed class IntPairReader {
    /// <summary>
    /// Consumes 8 bytes: width first, then height, each as a little-endian Int32 through
    /// BinaryReader. A short stream makes ReadInt32 throw EndOfStreamException.
    /// </summary>
    public static Dimensions4 ReadIntPair(System.IO.BinaryReader reader) {
        Dimensions4 result = new Dimensions4();
        result.SetWidth(reader.ReadInt32());
        result.SetHeight(reader.ReadInt32());
        return result;
    }
}

internal sealed class ImageRecordSerializer : RecordSerializer4 {
    /// <summary>
    /// On success the ref argument is replaced by the parsed, more derived block and true is
    /// returned; on failure it is left unchanged and false is returned.
    /// </summary>
    public override bool Read(ref ImageWrapper2 headerWmf, System.IO.BinaryReader reader, DecoderTables3 stream) {
        TaggedBlock block = Read(headerWmf, reader);
        if (block != null) {
            headerWmf = block;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Expects the stream just past 8 bytes that are counted in GetCount(), so recordStart marks
    /// the record's first byte. Any exception, including the one thrown for an over-read, is caught
    /// and turned into null, with the stream left where reading stopped.
    /// </summary>
    public static TaggedBlock Read(ImageWrapper2 headerWmf, System.IO.BinaryReader reader) {
        try {
            // The fixed fields below take 80 bytes, which together with the 8 bytes before
            // recordStart make the 88-byte minimum.
            if (headerWmf.GetCount() >= 88) {
                int headerSize = headerWmf.GetCount();
                long recordStart = reader.BaseStream.Position - 8;
                TaggedBlock block = new TaggedBlock(headerWmf);
                Rectangle clipBounds = default(Rectangle);
                clipBounds.Left = reader.ReadInt32();
                clipBounds.Top = reader.ReadInt32();
                clipBounds.Right = reader.ReadInt32();
                clipBounds.Bottom = reader.ReadInt32();
                Rectangle viewBounds = default(Rectangle);
                viewBounds.Left = reader.ReadInt32();
                viewBounds.Top = reader.ReadInt32();
                viewBounds.Right = reader.ReadInt32();
                viewBounds.Bottom = reader.ReadInt32();
                ImageLayerState state = new ImageLayerState();
                state.SetClipBounds(clipBounds);
                state.SetViewBounds(viewBounds);
                state.SetBlendMode((ImageFormatKind)reader.ReadInt32());
                state.SetOpacity(reader.ReadInt32());
                state.SetFlags(reader.ReadInt32());
                state.SetDepth(reader.ReadInt32());
                state.SetChannel(reader.ReadInt16());
                state.SetCompression(reader.ReadInt16());
                state.SetLeft(reader.ReadInt32());
                state.SetTop(reader.ReadInt32());
                state.SetRight(reader.ReadInt32());
                state.SetTileSize(new Size(reader.ReadInt32(), reader.ReadInt32()));
                state.SetGridSize(new Size(reader.ReadInt32(), reader.ReadInt32()));
                // The text offset replaces the record size as the header size only if it lies past
                // the fixed fields and the text fits inside the record. For example, a count of
                // 120, offset 108 and length 6 gives 108 + 12 = 120, so the header size becomes
                // 108.
                if (state.Top2() >= 88 && state.Top2() + state.Left() * 2 <= headerWmf.GetCount()) {
                    headerSize = state.Top2();
                }
                // A header of at least 100 bytes carries 12 more bytes, wrapped as
                // PayloadContainer; at least 108 adds 8 more, wrapped as SettingsHolder2. The
                // returned block's type therefore records what was read, and Write depends on
                // that.
                if (headerSize >= 100) {
                    PayloadContainer container = new PayloadContainer(block);
                    container.GetMetadata().SetPixelFormatSize(reader.ReadInt32());
                    container.GetMetadata().SetPixelFormatOffset(reader.ReadInt32());
                    container.GetMetadata().SetOpenGlFlag(reader.ReadInt32());
                    block = container;
                    if (headerSize >= 108) {
                        SettingsHolder2 holder = new SettingsHolder2(container);
                        holder.GetSettings2().SetMicrometersX(reader.ReadInt32());
                        holder.GetSettings2().SetMicrometersY(reader.ReadInt32());
                        block = holder;
                    }
                    // The text length is a count of 2-byte units, so count * 2 bytes are read from
                    // the text offset and decoded as UTF-16.
                    if (state.Left() > 0) {
                        reader.BaseStream.Seek(recordStart + state.Top2(), System.IO.SeekOrigin.Begin);
                        byte[] bytes = reader.ReadBytes(state.Left() * 2);
                        block.SetLabel(System.Text.Encoding.Unicode.GetString(bytes));
                    }
                }
                // Skips any unread tail so the stream ends at recordStart + GetCount(). With count
                // 120, offset 108 and length 6, the label read ends at 120, so nothing is skipped.
                int remaining = (int)(recordStart + headerWmf.GetCount() - reader.BaseStream.Position);
                if (remaining > 0) {
                    reader.BaseStream.Seek(remaining, System.IO.SeekOrigin.Current);
                } else if (remaining < 0) {
                    throw new BlockFormatException(ResourceStrings2.GetString(-923691125));
                }
                block.SetSettings(state);
                return block;
            }
        } catch (Exception) {
            return null;
        }
        return null;
    }

    /// <summary>
    /// Walks the same layout as Read but keeps only the blend mode, text length and text offset,
    /// skipping the other fields with relative seeks.
    /// </summary>
    public static TaggedBlock ReadDibRecord(ImageWrapper2 headerWmf, System.IO.BinaryReader reader) {
        try {
            if (headerWmf.GetCount() >= 88) {
                int headerSize = headerWmf.GetCount();
                long recordStart = reader.BaseStream.Position - 8;
                TaggedBlock block = new TaggedBlock(headerWmf);
                ImageLayerState state = new ImageLayerState();
                reader.BaseStream.Seek(32L, System.IO.SeekOrigin.Current);
                state.SetBlendMode((ImageFormatKind)reader.ReadInt32());
                // After the 32 bytes of the two rectangles, the blend mode must be EmfSignature
                // and the next Int32 must equal 65536, or the record is rejected with null.
                if (state.BlendMode2() != ImageFormatKind.EmfSignature) {
                    return null;
                }
                if (reader.ReadInt32() != 65536) {
                    return null;
                }
                // The 12 skipped bytes cover the flags, depth, channel and compression slots; the
                // 20 bytes after the offset cover the last int and the two sizes.
                reader.BaseStream.Seek(12L, System.IO.SeekOrigin.Current);
                state.SetLeft(reader.ReadInt32());
                state.SetTop(reader.ReadInt32());
                reader.BaseStream.Seek(20L, System.IO.SeekOrigin.Current);
                if (state.Top2() >= 88 && state.Top2() + state.Left() * 2 <= headerWmf.GetCount()) {
                    headerSize = state.Top2();
                }
                if (headerSize >= 100) {
                    reader.BaseStream.Seek(12L, System.IO.SeekOrigin.Current);
                    if (headerSize >= 108) {
                        reader.BaseStream.Seek(8L, System.IO.SeekOrigin.Current);
                    }
                    if (state.Left() > 0) {
                        reader.BaseStream.Seek(recordStart + state.Top2(), System.IO.SeekOrigin.Begin);
                        reader.BaseStream.Seek(state.Left() * 2, System.IO.SeekOrigin.Current);
                    }
                }
                // An over-read yields null. Unlike Read, a positive remainder is not skipped, so
                // the stream stays where parsing stopped.
                int remaining = (int)(recordStart + headerWmf.GetCount() - reader.BaseStream.Position);
                if (remaining < 0) {
                    return null;
                }
                block.SetSettings(state);
                return block;
            }
        } catch (Exception) {
            return null;
        }
        return null;
    }

    /// <summary>
    /// Writes the fixed fields in the same order Read consumes them, and does not write the 8 bytes
    /// that come before recordStart. headerWmf must be a TaggedBlock.
    /// </summary>
    public override void Write(ImageWrapper2 headerWmf, System.IO.BinaryWriter writer, ResourceHolder7 c) {
        TaggedBlock block = headerWmf as TaggedBlock;
        ImageLayerState state = block.GetSettings();
        Rectangle clipBounds = state.ClipBounds();
        writer.Write(clipBounds.Left);
        writer.Write(clipBounds.Top);
        writer.Write(clipBounds.Right);
        writer.Write(clipBounds.Bottom);
        Rectangle viewBounds = state.ViewBounds2();
        writer.Write(viewBounds.Left);
        writer.Write(viewBounds.Top);
        writer.Write(viewBounds.Right);
        writer.Write(viewBounds.Bottom);
        writer.Write((int)state.BlendMode2());
        writer.Write(state.Opacity());
        writer.Write(state.Flags2());
        writer.Write(state.Depth2());
        writer.Write(state.Channel2());
        writer.Write(state.Compression2());
        writer.Write(state.Left());
        writer.Write(state.Top2());
        writer.Write(state.Right());
        writer.Write(state.TileSize2().Width);
        writer.Write(state.TileSize2().Height);
        writer.Write(state.GridSize2().Width);
        writer.Write(state.GridSize2().Height);
        // A plain TaggedBlock stops after the fixed fields, so no label is written for it even
        // when the text length is positive.
        if (block is not PayloadContainer container) {
            return;
        }
        writer.Write(container.GetMetadata().GetPixelFormatSize());
        writer.Write(container.GetMetadata().GetPixelFormatOffset());
        writer.Write(container.GetMetadata().GetOpenGlFlag());
        if (container is SettingsHolder2 holder) {
            writer.Write(holder.GetSettings2().GetMicrometersX());
            writer.Write(holder.GetSettings2().GetMicrometersY());
        }
        // The label bytes follow directly after the last written field, not at the stored text
        // offset, so they line up with Read only when that offset equals the header size.
        if (state.Left() > 0) {
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(block.GetLabel());
            writer.Write(bytes);
        }
    }
}

internal sealed class AntialiasedSpanRenderer : RenderSourceBase {
    /// <summary>
    /// y is a 16.16 fixed-point position. Adding half a unit (32768) before splitting makes the
    /// integer part the lower row and bits 8–15 its coverage; the rest goes to the row above. For
    /// example, y = 3.0 (0x30000) becomes 0x38000, giving row 3 coverage 128 and row 2 coverage
    /// 127, each scaled through ScaleAlpha with s. The returned value equals the incoming y.
    /// </summary>
    public override int ComputeSpan(int x, int y, int z, int s) {
        y += 32768;
        int row = y >> 16;
        byte coverage = (byte)(y >> 8);
        uint alpha = (uint)MathUtil2.ScaleAlpha(coverage, s);
        if (alpha != 0) {
            // Covers a single pixel column at x, width 1; a scaled alpha of 0 adds nothing.
            GetSource().AddCoverage(row, x, 1, (byte)alpha);
        }
        alpha = (uint)MathUtil2.ScaleAlpha(byte.MaxValue - coverage, s);
        if (alpha != 0) {
            GetSource().AddCoverage(row - 1, x, 1, (byte)alpha);
        }
        return y - 32768;
    }

    /// <summary>
    /// Same split as ComputeSpan, but over the columns from x1 for x2 - x1 pixels, using the raw
    /// coverage without scaling.
    /// </summary>
    public override int ComputeOffset(int x1, int x2, int y, int s) {
        y += 32768;
        int row = y >> 16;
        byte coverage = (byte)(y >> 8);
        if (coverage > 0) {
            GetSource().AddCoverage(row, x1, x2 - x1, coverage);
        }
        coverage = (byte)(255 - coverage);
        if (coverage > 0) {
            GetSource().AddCoverage(row - 1, x1, x2 - x1, coverage);
        }
        return y - 32768;
    }
}

internal sealed class TextEntityCodec : AttribEntityHandler {
    /// <summary>
    /// Field order must match OnWriteStart exactly. Angles are stored as radians in the stream and
    /// converted to degrees on the entity.
    /// </summary>
    protected override void OnLoadStart() {
        // The leading double is read and discarded; OnWriteStart writes 0.0 in its place.
        ReadDoubleField();
        GetAttribEntity().TextStartPoint.X = ReadDouble();
        GetAttribEntity().TextStartPoint.Y = ReadDouble();
        GetAttribEntity().AttribAlignmentPoint.X = ReadDouble();
        GetAttribEntity().AttribAlignmentPoint.Y = ReadDouble();
        Read3DPointInto(GetAttribEntity().ExtrusionDirection);
        GetAttribEntity().Thickness = ReadDoubleField();
        GetAttribEntity().ObliqueAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
        GetAttribEntity().TextRotation = AngleConverter.RadiansToDegrees(ReadDoubleField());
        GetAttribEntity().TextHeight = ReadDoubleField();
        GetAttribEntity().RelativeScale = ReadDoubleField();
        GetAttribEntity().DefaultText = ReadText();
        GetAttribEntity().TextFlags = ReadShort();
        GetAttribEntity().TextJustH = ReadShort();
        GetAttribEntity().TextJustV = ReadShort();
    }

    /// <summary>
    /// Writes the same fields in the order OnLoadStart reads them, through the handler's reader
    /// field. ReadDouble pairs with WriteReal for the 2D points, and ReadDoubleField pairs with
    /// WriteDouble elsewhere.
    /// </summary>
    protected override void OnWriteStart() {
        reader.WriteDouble(0.0);
        reader.WriteReal(GetAttribEntity().TextStartPoint.X);
        reader.WriteReal(GetAttribEntity().TextStartPoint.Y);
        reader.WriteReal(GetAttribEntity().AttribAlignmentPoint.X);
        reader.WriteReal(GetAttribEntity().AttribAlignmentPoint.Y);
        reader.WritePoint3DCoords(GetAttribEntity().ExtrusionDirection);
        reader.WriteDouble(GetAttribEntity().Thickness);
        reader.WriteDouble(AngleConverter.DegreesToRadians(GetAttribEntity().ObliqueAngle));
        reader.WriteDouble(AngleConverter.DegreesToRadians(GetAttribEntity().TextRotation));
        reader.WriteDouble(GetAttribEntity().TextHeight);
        reader.WriteDouble(GetAttribEntity().RelativeScale);
        WriteText(GetAttribEntity().DefaultText);
        reader.WriteSmallInt(GetAttribEntity().TextFlags);
        reader.WriteSmallInt(GetAttribEntity().TextJustH);
        reader.WriteSmallInt(GetAttribEntity().TextJustV);
    }
}
