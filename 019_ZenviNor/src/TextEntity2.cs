/// <internal/>
[StringValue]
internal sealed class TextEntity2 : INamedValue4
{
    /// <summary>
    /// These fields are initialised here and never reassigned, so GetValue and GetKind always
    /// return these same instances.
    /// </summary>
    private string text = string.Empty;
    private PsdSaveOptions textRect = new PsdSaveOptions();
    private TextStyle textPosition = new TextStyle();

    public TextEntity2()
    {
    }

    /// <internal/>
    public TextEntity2(string text, IDrawingStyle TextPosition, ISettings TextRect)
    {
        if (TextPosition == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923777696));
        }

        if (TextRect == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923777675));
        }

        // The arguments' values are applied to the entity's own objects through CopyFrom; the
        // arguments themselves are not kept.
        GetValue().CopyFrom(TextPosition);
        GetKind().CopyFrom(TextRect);
        SetName(text);
    }

    /// <internal/>
    public TextEntity2(INamedValue4 anchor, string text)
    {
        if (anchor == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923777670));
        }

        GetKind().CopyFrom(anchor.GetKind());
        GetValue().CopyFrom(anchor.GetValue());
        SetName(text);
    }

    public string GetName()
    {
        return this.text;
    }

    public void SetName(string value)
    {
        // The marker string may appear only at the end. A value ending with it passes even if it
        // also occurs earlier, while one containing it anywhere else throws.
        if (value.Contains(ResourceStrings2.GetString(-923330462)) && !value.EndsWith(ResourceStrings2.GetString(-923330462)))
        {
            throw new System.FormatException(ResourceStrings2.GetString(-923777713));
        }

        // At most one carriage return is allowed: "a\rb" splits into 2 parts and passes, while
        // "a\rb\rc" splits into 3 and throws.
        if (value.Split('\r').Length > 2)
        {
            throw new System.FormatException(ResourceStrings2.GetString(-923777792));
        }

        this.text = value;
    }

    /// <internal/>
    public IDrawingStyle GetValue()
    {
        // GetValue returns the TextStyle field and GetKind returns the PsdSaveOptions field.
        return textPosition;
    }

    /// <internal/>
    public ISettings GetKind()
    {
        return textRect;
    }
}
