/// <summary>
/// Reads a text run's font name, horizontal and vertical scale and font face from a descriptor
/// during construction, and exposes them through getters. The descriptor must be a NamedChildren,
/// or AiParseException is thrown. Each of the four entries is optional, and an entry of the wrong
/// type is ignored, so the name stays null, the scales stay 1 and the face stays null.
/// </summary>
internal sealed class TextRunStyle
{
    private TextBase descriptor;
    private ResourceRegistry resources;
    private string fontName;
    private float horizontalScale = 1f;
    private float verticalScale = 1f;
    private GStateData fontFace;

    public TextRunStyle(TextBase descriptor,
                        ResourceRegistry resources)
    {
        this.descriptor = descriptor;
        this.resources = resources;

        ParseDescriptor();
    }

    internal string GetFontName()
    {
        return fontName;
    }

    internal float GetHorizontalScale()
    {
        return horizontalScale;
    }

    internal float GetVerticalScale()
    {
        return verticalScale;
    }



    internal GStateData GetFontFace()
    {
        return fontFace;
    }

    private void ParseDescriptor()
    {
        NamedChildren children = descriptor as NamedChildren;
        if (children == null)
        {
            throw new AiParseException(StringTable.DecodeString(2109503524));
        }

        // Each name is checked with ContainsName first, so an absent entry leaves its field
        // untouched.
        if (children.ContainsName(StringTable.DecodeString(2109503606)))
        {
            StringValueHolder value =
                children.GetChild(StringTable.DecodeString(2109503606)) as
                StringValueHolder;
            if (value != null)
            {
                fontName = value.GetText();
            }
        }

        if (children.ContainsName(StringTable.DecodeString(2109503615)))
        {
            NumericValue3 value =
                children.GetChild(StringTable.DecodeString(2109503615)) as
                NumericValue3;
            if (value != null)
            {
                // The numeric value is narrowed to float.
                horizontalScale = (float)value.GetValue();
            }
        }

        if (children.ContainsName(StringTable.DecodeString(2109503588)))
        {
            NumericValue3 value =
                children.GetChild(StringTable.DecodeString(2109503588)) as
                NumericValue3;
            if (value != null)
            {
                verticalScale = (float)value.GetValue();
            }
        }

        if (children.ContainsName(StringTable.DecodeString(2109503597)))
        {
            // The face is stored indirectly: the IndexPairKey becomes a key string, the registry
            // resolves it, and the parsed object of the resolved entry is wrapped in GStateData
            // along with the same registry.
            IndexPairKey key =
                children.GetChild(StringTable.DecodeString(2109503597)) as
                IndexPairKey;
            if (key != null)
            {
                PendingEntry entry = resources.Resolve(key.ToKey());
                fontFace = new GStateData(entry.GetParsedObject(), resources);
            }
        }
    }
}
