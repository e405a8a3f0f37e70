/// <summary>
/// Writes and reads TextField annotations. IsApplicable picks TextField nodes, and two write hooks
/// emit the field's properties under decoded key names. ReadAttributes copies back each value it
/// finds, leaving absent ones at the defaults of a new TextField.
/// </summary>
internal sealed class TextFieldSerializer : ShapeSerializer
{
    /// <summary>
    /// Returns a decoded name string to the base class.
    /// </summary>
    protected override string __n0f27a22bbffcad1f005223ae()
    {
        return StringDecoder.DecodeString(312809285);
    }

    public override bool IsApplicable(SceneNode tb)
    {
        return tb is TextField;
    }

    /// <summary>
    /// Writes five scalar properties with cnto. ReadAttributes reads the same keys back, so the
    /// names and types on both sides must stay in step. The cast relies on IsApplicable having
    /// selected a TextField.
    /// </summary>
    protected override void __na95a7a17201edae09036feb9(Annotation b, LazyPackageReader context)
    {
        var mgb = b as TextField;
        context.GetLazyReader().cnto(StringDecoder.DecodeString(312809301), mgb.IsRichText);
        context.GetLazyReader().cnto(StringDecoder.DecodeString(312809314), mgb.MaxLength);
        context.GetLazyReader().cnto(StringDecoder.DecodeString(312809330), mgb.FontColor);
        context.GetLazyReader().cnto(StringDecoder.DecodeString(312809218), mgb.IsMultiline);
        context.GetLazyReader().cnto(StringDecoder.DecodeString(312809232), mgb.LineHeight);
    }

    /// <summary>
    /// Writes size, value, plain text and default font with cntm rather than cnto. On reading,
    /// Value and PlainText come back as node text and the other two through their own typed
    /// getters.
    /// </summary>
    protected override void WriteTail(Annotation b, LazyPackageReader context)
    {
        var mgb = b as TextField;
        context.GetLazyReader().cntm(StringDecoder.DecodeString(312942791), mgb.Size);
        context.GetLazyReader().cntm(StringDecoder.DecodeString(312808238), mgb.Value);
        context.GetLazyReader().cntm(StringDecoder.DecodeString(312809249), mgb.PlainText);
        context.GetLazyReader().cntm(StringDecoder.DecodeString(312808274), mgb.DefaultFont);
    }

    /// <summary>
    /// Each property is set only when its Try call returns true, so a missing key leaves the value
    /// CreateNode gave it.
    /// </summary>
    protected override void ReadAttributes(Annotation b, ConfigReader cs)
    {
        var mgb = b as TextField;
        if (cs.TryGetBool(StringDecoder.DecodeString(312809301), out bool isRichText))
        {
            mgb.IsRichText = isRichText;
        }

        if (cs.TryGetInt(StringDecoder.DecodeString(312809314), out int maxLength))
        {
            mgb.MaxLength = maxLength;
        }

        if (cs.TryGetColor(StringDecoder.DecodeString(312809330), out ArgbColor fontColor))
        {
            mgb.FontColor = fontColor;
        }

        if (cs.TryGetBool(StringDecoder.DecodeString(312809218), out bool isMultiline))
        {
            mgb.IsMultiline = isMultiline;
        }

        if (cs.cpta(StringDecoder.DecodeString(312809232), out float lineHeight))
        {
            mgb.LineHeight = lineHeight;
        }

        // The inferred type of size must be assignable to TextField.Size.
        if (cs.cptl(StringDecoder.DecodeString(312942791), out var size))
        {
            mgb.Size = size;
        }

        if (cs.TryGetNodeText(StringDecoder.DecodeString(312808238), out string text))
        {
            mgb.Value = text;
        }

        if (cs.TryGetNodeText(StringDecoder.DecodeString(312809249), out string plainText))
        {
            mgb.PlainText = plainText;
        }

        if (cs.TryGetFont(StringDecoder.DecodeString(312808274), out FontSpec fnt))
        {
            mgb.DefaultFont = fnt;
        }
    }

    /// <inheritdoc />
    protected override Annotation CreateNode()
    {
        return new TextField();
    }
}
