/// <summary>
/// Parses values of the FontVariantAlternates CSS property, allowing an empty value and defaulting
/// to bvji. Plain keywords resolve through a static lookup of eight decoded names, filled once by
/// the static constructor and shared by all instances. CreateExpression handles only a token of
/// kind 41 whose name matches one of two of those same names, building a one-argument
/// FunctionValue. Every other input goes to the base reader.
/// </summary>
internal sealed class FontVariantAlternatesFeature : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    static FontVariantAlternatesFeature()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.bvji);
        lookup.ceqf(StringDecoder.DecodeString(312697102), ValueCatalog.StandardProperties.bvmp);
        lookup.ceqf(StringDecoder.DecodeString(312697118), ValueCatalog.StandardProperties.bvmq);
        lookup.ceqf(StringDecoder.DecodeString(312697129), ValueCatalog.StandardProperties.bvmr);
        lookup.ceqf(StringDecoder.DecodeString(312697144), ValueCatalog.StandardProperties.bvms);
        lookup.ceqf(StringDecoder.DecodeString(312697024), ValueCatalog.StandardProperties.bvmt);
        lookup.ceqf(StringDecoder.DecodeString(312697044), ValueCatalog.StandardProperties.bvmu);
        lookup.ceqf(StringDecoder.DecodeString(312697060), ValueCatalog.StandardProperties.bvmv);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312675670);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.FontVariantAlternates;
    }

    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvji;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }

    public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
    {
        if (context.__n80708e398471d57e748d29e4() == 41)
        {
            string name = context.__n0e93095aeb7b2b555cb1dc01().ToLowerInvariant();
            // The name is lowercased, so matching ignores case, and it loses its last character: a
            // text of length n leaves its first n - 1 characters, and an empty text makes
            // Substring throw.
            name = name.Substring(0, name.Length - 1);
            if (name == StringDecoder.DecodeString(312697102))
            {
                Context2 argument = context.__ne544d9c5930a9ad20a280b4a();
                // A matched name with no argument is an error built by csdh for that name.
                if (argument == null)
                {
                    throw csdh(name);
                }

                return new FunctionValue(name, new ValueBase[] { TextToken.CreateAlternate(argument.GetStringValue()) });
            }

            if (name == StringDecoder.DecodeString(312697129))
            {
                Context2 argument = context.__ne544d9c5930a9ad20a280b4a();
                if (argument == null)
                {
                    throw csdh(name);
                }

                return new FunctionValue(name, new ValueBase[] { TextToken.CreateAlternate(argument.GetStringValue()) });
            }
        }

        return base.CreateExpression(context, parseContext);
    }
}
