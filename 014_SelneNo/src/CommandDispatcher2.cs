/// <summary>
/// Applies declarations from a font-face block to a FontFaceRule2. WriteProperty matches the
/// lowercased property name against five keys and checks the value's type code. A matching value is
/// stored on the rule, and a mismatch throws. The source key collects every value in a chained
/// list. The style key maps its keyword through a static registry, and unknown names are logged on
/// the owning sheet instead of thrown.
/// </summary>
internal sealed class CommandDispatcher2 : IPropertyWriter
{
    private FontFaceRule2 fontFaceRule;
    private static Registry<ValueBase> fontStyles;

    static CommandDispatcher2()
    {
        fontStyles = new Registry<ValueBase>();
        fontStyles.Add(StringDecoder.DecodeString(312695413), ValueCatalog.StandardProperties.FontStyleNormal);
        fontStyles.Add(StringDecoder.DecodeString(312695376), ValueCatalog.StandardProperties.FontStyleItalic);
        fontStyles.Add(StringDecoder.DecodeString(312695186), ValueCatalog.StandardProperties.Inherit);
        fontStyles.Add(StringDecoder.DecodeString(312695301), ValueCatalog.StandardProperties.FontStyleOblique);
        fontStyles.Add(StringDecoder.DecodeString(312695477), ValueCatalog.StandardProperties.FontStyleInitial);
        fontStyles.Add(StringDecoder.DecodeString(312695364), ValueCatalog.StandardProperties.FontStyleUnset);
    }

    public CommandDispatcher2(FontFaceRule2 fontFaceRule)
    {
        this.fontFaceRule = fontFaceRule;
    }

    public void WriteProperty(string name, Context2 value, bool important)
    {
        // Names are lowercased before comparison, so matching ignores the case of the incoming
        // name.
        string key = name.ToLowerInvariant();
        if (key == StringDecoder.DecodeString(312676994))
        {
            if (value.GetValueType() != 35)
            {
                throw ErrorFactory.CreateShortError(value.GetValueType());
            }

            // Find returns null for a keyword not registered in the static constructor, which
            // leads to the name error below.
            ValueBase style = fontStyles.Find(value.GetStringValue());
            if (style == null)
            {
                throw ErrorFactory.CreateNameError(value.GetStringValue());
            }

            // Registry entries are cast to LineStyleBase, so only entries of that type can be
            // stored here.
            fontFaceRule.SetFontStyle(((LineStyleBase)style).GetStringValue());
        }
        else if (key == StringDecoder.DecodeString(312638592))
        {
            if (value.GetValueType() != 36)
            {
                throw ErrorFactory.CreateShortError(value.GetValueType());
            }

            fontFaceRule.SetFontStretch(value.GetStringValue());
        }
        else if (key == StringDecoder.DecodeString(312638613))
        {
            if (value.GetValueType() != 36)
            {
                throw ErrorFactory.CreateShortError(value.GetValueType());
            }

            fontFaceRule.SetFontWeight(value.GetStringValue());
        }
        else if (key == StringDecoder.DecodeString(312638630))
        {
            // Walks the chain through GetNext until it ends. A value with the wrong type throws
            // after the earlier values have already been added to the sources list.
            do
            {
                if (value.GetValueType() != 36)
                {
                    throw ErrorFactory.CreateShortError(value.GetValueType());
                }

                fontFaceRule.GetSources().Add(value.GetStringValue());
                value = value.GetNext();
            }
            while (value != null);
        }
        else if (key == StringDecoder.DecodeString(312638651))
        {
            if (value.GetValueType() != 36)
            {
                throw ErrorFactory.CreateShortError(value.GetValueType());
            }

            fontFaceRule.SetUnicodeRange(value.GetStringValue());
        }
        else
        {
            // An unrecognised property is recorded in the sheet's error log with its original-case
            // name and processing continues without an exception.
            fontFaceRule.GetContext().GetOwnerSheet().GetErrorLog().Add(
                new DecodeException2(string.Format(StringDecoder.DecodeString(312638538), name)));
        }
    }
}
