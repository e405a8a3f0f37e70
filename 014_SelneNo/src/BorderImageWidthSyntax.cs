/// <summary>
/// Describes the single-valued property identified as BorderImageWidth. Its initial value is a list
/// holding One, and it knows one keyword, which maps to Auto. ReadValue walks the linked chain of
/// values, parses each one with the base reader and collects them into one OptionList.
/// </summary>
internal sealed class BorderImageWidthSyntax : TypeNameReader {
    override public string Keyword() {
        return StringDecoder.DecodeString(312674408);
    }

    override public CssProperty PropertyId() {
        return CssProperty.BorderImageWidth;
    }

    override public bool AllowsMultiple() {
        return false;
    }

    override public ValueBase GetInitialValue() {
        return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.One });
    }

    override public Registry<ValueBase> GetKnownTypes() {
        return keywords;
    }

    override public ValueBase ReadValue(Context2 values, ParseContext helper) {
        OptionList ret = new OptionList();

        // A null start yields an empty list, and nodes are parsed in chain order, so the list
        // keeps the input order.
        while (values != null) {
            ret.Add(base.ReadValue(values, helper));
            values = values.GetNext();
        }

        return ret;
    }

    private static Registry<ValueBase> keywords;

    static BorderImageWidthSyntax() {
        keywords = new Registry<ValueBase>();
        keywords.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.Auto);
    }
}
