/*
 * Keeps a text formatting entry as three linked parts, a fill brush state plus stroke and shadow
 * settings blocks, next to the key-value bag it extends. The parts come either from an existing
 * value dictionary or from built-in defaults, and any change in a part triggers OnSourceChanged.
 * Serialization writes the three parts as nested entries between start and end markers, and
 * Serialize adds an outer prefix and suffix.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed class TextFormatting : ParameterBag
{
    private BrushState fill;
    private EncodedSettingsBlock stroke;
    private EncodedSettingsBlock shadow;

    public TextFormatting(Dictionary<string, object> values) : base(values)
    {
        // The fill and stroke entries must be present and hold dictionaries. A missing key throws
        // KeyNotFoundException and any other type throws InvalidCastException. Only the shadow
        // falls back to a resource default.
        SetFill(new BrushState((Dictionary<string, object>)values[StringDecoder.DecodeString(312900841)]));
        SetStroke(new EncodedSettingsBlock((Dictionary<string, object>)values[StringDecoder.DecodeString(312900854)]));
        if (values.ContainsKey(StringDecoder.DecodeString(312889361)))
        {
            SetShadow(new EncodedSettingsBlock((Dictionary<string, object>)values[StringDecoder.DecodeString(312889361)]));
        }
        else
        {
            SetShadow(new EncodedSettingsBlock(ResourceLoader2.ReadText(StringDecoder.DecodeString(312900741))));
        }

        SubscribeToChanges();
    }

    public TextFormatting(Rectangle bounds = default)
    {
        SetFill(new BrushState(bounds));
        SetStroke(new EncodedSettingsBlock(ResourceLoader2.ReadText(StringDecoder.DecodeString(312900772))));
        SetShadow(new EncodedSettingsBlock(ResourceLoader2.ReadText(StringDecoder.DecodeString(312900741))));
        // Copies each default part's values into the bag under the same keys that the dictionary
        // constructor reads.
        SetValue(StringDecoder.DecodeString(312900841), GetFill().GetValues());
        SetValue(StringDecoder.DecodeString(312900854), GetStroke().GetValues());
        SetValue(StringDecoder.DecodeString(312889361), GetShadow().GetValues());
        SubscribeToChanges();
    }

    public BrushState GetFill()
    {
        return fill;
    }

    private void SetFill(BrushState value)
    {
        fill = value;
    }

    public EncodedSettingsBlock GetStroke()
    {
        return stroke;
    }

    internal void SetStroke(EncodedSettingsBlock value)
    {
        stroke = value;
    }

    public EncodedSettingsBlock GetShadow()
    {
        return shadow;
    }

    private void SetShadow(EncodedSettingsBlock value)
    {
        shadow = value;
    }

    public override byte[] GetBytes2(int level)
    {
        byte[] start = PdfValueSerializer.ConvertEncodingBytes(StringDecoder.DecodeString(312890579));
        byte[] end = PdfValueSerializer.ConvertEncodingBytes(StringDecoder.DecodeString(312946506));
        // Fill goes through the generic value serializer, while stroke and shadow serialize
        // themselves. Each part nests one level deeper than this entry.
        byte[] fillBytes = PdfValueSerializer.SerializeEntry(StringDecoder.DecodeString(312900841), PdfValueSerializer.SerializeValue(GetFill().GetValues(), level + 1), 0);
        byte[] strokeBytes = PdfValueSerializer.SerializeEntry(StringDecoder.DecodeString(312900854), GetStroke().GetBytes2(level + 1), 0);
        byte[] shadowBytes = PdfValueSerializer.SerializeEntry(StringDecoder.DecodeString(312889361), GetShadow().GetBytes2(level + 1), 0);

        // Parts are laid end to end. With start 2, fill 10, stroke 6, shadow 4 and end 2 bytes,
        // the result is 24 bytes, with stroke at offset 12, shadow at 18 and end at 22.
        byte[] result = new byte[fillBytes.Length + strokeBytes.Length + shadowBytes.Length + start.Length + end.Length];
        Array.Copy(start, 0, result, 0, start.Length);
        Array.Copy(fillBytes, 0, result, start.Length, fillBytes.Length);
        Array.Copy(strokeBytes, 0, result, start.Length + fillBytes.Length, strokeBytes.Length);
        Array.Copy(shadowBytes, 0, result, start.Length + fillBytes.Length + strokeBytes.Length, shadowBytes.Length);
        Array.Copy(end, 0, result, start.Length + fillBytes.Length + strokeBytes.Length + shadowBytes.Length, end.Length);
        return result;
    }

    public byte[] Serialize()
    {
        List<byte> bytes = new List<byte>();
        byte[] prefix = PdfValueSerializer.ConvertEncodingBytes(StringDecoder.DecodeString(312900682));
        byte[] body = GetBytes2(0);
        byte[] suffix = PdfValueSerializer.ConvertEncodingBytes(StringDecoder.DecodeString(312691327));
        bytes.AddRange(prefix);
        bytes.AddRange(body);
        bytes.AddRange(suffix);
        return bytes.ToArray();
    }

    /// <summary>
    /// Must run after all three parts are set, because it calls AddHandler on each getter's result;
    /// both constructors call it last.
    /// </summary>
    private void SubscribeToChanges()
    {
        GetFill().AddHandler(new EventHandler(OnSourceChanged));
        GetStroke().AddHandler(new EventHandler(OnSourceChanged));
        GetShadow().AddHandler(new EventHandler(OnSourceChanged));
    }
}
