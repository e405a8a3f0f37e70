/*
 * Holds four unrelated helpers. ModeSetting parses an integer from a "key=value" line and, for
 * modes 1 and 2, installs a new color table as the shape of both the shading and the stroke state
 * of a document body. BitFilterSet keeps 32 range decoders plus a final one, reads their headers
 * in order, and builds up to 32 decoded bits into an unsigned value. LabeledShape counts as having
 * area only when it has a title, and ShapeConverter2 turns a TIFF image's tags into raw byte
 * blocks.
 */
using System;
using ZenviNor;

internal sealed class ModeSetting : NumericFormatBase {
    private int mode;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() => ResourceStrings2.GetString(-922803379);

    public int GetMode() {
        return mode;
    }

    public void SetMode(int value) {
        this.mode = value;
    }

    /// <summary>
    /// Parses the text after the first '='; with no '=' the whole line is parsed, and non-numeric
    /// text makes int.Parse throw. Example: "mode = 2" sets mode to 2. It always returns 0.
    /// </summary>
    public override int IndexOf(string line) {
        string text = line.Substring(line.IndexOf('=') + 1).Trim();
        mode = int.Parse(text);
        return 0;
    }

    public override void Accept(IDocumentState state) {
        ColorTableBase table = null;
        // Values outside 1 to 2 leave both states unchanged.
        if (mode > 2 || mode < 1) {
            return;
        }
        ShadingState shading = state.GetBody().GetShadingState();
        if (mode == 1) {
            table = new ColorPalette3();
        }
        if (mode == 2) {
            table = new IndexedColorPalette();
        }
        // The shading and stroke states receive the same table instance.
        shading.SetShape(table);
        state.GetBody().GetStrokeState().SetShape(table);
    }

    /// <summary>
    /// Builds the text by replacing a placeholder in a resource template with the mode number.
    /// </summary>
    public override string ToString() {
        string template = ResourceStrings2.GetString(-922803418);
        string placeholder = ResourceStrings2.GetString(-923331296);
        string result = template.Replace(placeholder, mode.ToString());
        return result;
    }
}

internal sealed class BitFilterSet : BitSource {
    private RangeDecoder finalDecoder;
    private RangeDecoder[] decoders = new RangeDecoder[32];

    public BitFilterSet() {
        for (int i = 0; i < decoders.Length; i++) {
            decoders[i] = new RangeDecoder();
        }
        finalDecoder = new RangeDecoder();
    }

    /// <summary>
    /// Headers are read in decoder order and reading stops at the first failure, so a false result
    /// can leave some decoders already set up.
    /// </summary>
    public bool Accepts(ByteReader reader) {
        for (int i = 0; i < 32; i++) {
            if (!decoders[i].TryReadHeader(reader)) {
                return false;
            }
        }
        return finalDecoder.TryReadHeader(reader);
    }

    public bool IsFinalMatch() {
        bool result = finalDecoder.DecodeDefaultBit();
        return result;
    }

    /// <summary>
    /// Each bit comes from its own decoder, most significant first: count 3 with bits 1, 0, 1 gives
    /// 5. Count 0 returns 0, and a count above 32 runs past the array and throws
    /// IndexOutOfRangeException.
    /// </summary>
    public uint DecodeBits(int count) {
        uint value = 0u;
        for (int i = 0; i < count; i++) {
            bool bit = decoders[i].DecodeDefaultBit();
            value = (value << 1) + (bit ? 1u : 0u);
        }
        return value;
    }

    public void ResetAll() {
        for (int i = 0; i < 32; i++) {
            decoders[i].Finish();
        }
        finalDecoder.Finish();
    }

    /// <summary>
    /// Unlike ResetAll, which calls Finish, this resets each decoder's range, including the final
    /// decoder's.
    /// </summary>
    public void ResetState() {
        for (int i = 0; i < 32; i++) {
            decoders[i].ResetRange();
        }
        finalDecoder.ResetRange();
    }
}

[Serializable]
internal sealed class LabeledShape : CornerQuadBase {
    private string title;
    private FontSpec fillStyle;
    private TextFormat3 outline;

    public LabeledShape(string title, RectangleF bounds, FontSpec fillStyle, TextFormat3 outline) : base(bounds) {
        this.title = title;
        this.fillStyle = fillStyle;
        this.outline = outline;
    }

    public string GetTitle() {
        string result = title;
        return result;
    }

    public void SetTitle(string value) {
        title = value;
    }

    public FontSpec GetFillStyle() {
        FontSpec result = fillStyle;
        return result;
    }

    public void SetFillStyle(FontSpec value) {
        fillStyle = value;
    }

    public TextFormat3 GetOutline() {
        TextFormat3 result = outline;
        return result;
    }

    public void SetOutline(TextFormat3 value) {
        outline = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool HasArea() {
        // A null or empty title means no area, whatever the bounds.
        if (string.IsNullOrEmpty(title)) {
            return false;
        }
        bool result = base.HasArea();
        return result;
    }
}

internal static class ShapeConverter2 {
    /// <summary>
    /// Gives one record per tag, in tag order; a null image throws ArgumentNullException.
    /// </summary>
    public static BinaryRecord[] ConvertAll(TiffRasterImage image) {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923696416));
        }
        BinaryRecord[] records = new BinaryRecord[image.GetTags().Count];
        for (int i = 0; i < records.Length; i++) {
            records[i] = ConvertRecord(image.GetTags()[i]);
        }
        return records;
    }

    /// <summary>
    /// Each tag goes through a PsdResource, whose data becomes a RawBytesBlock with the resource id
    /// as its level and the resource name as its name.
    /// </summary>
    private static BinaryRecord ConvertRecord(NamedRecord4 record) {
        BinaryRecord result = ConvertRecord(DataBlockConverter.ToBlock(record));
        return result;
    }

    private static BinaryRecord ConvertRecord(PsdResource resource) {
        RawBytesBlock block = new RawBytesBlock(resource.ResourceData());
        block.set_Level(resource.ResourceId());
        block.set_Name(resource.ResourceName());
        return block;
    }
}
