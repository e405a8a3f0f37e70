#if NET10_0_OR_GREATER
#nullable enable
#endif

internal sealed class InlineBoxAlignProperty : TypeNameReader
{
    private static Registry<ValueBase> _hashtable;

    static InlineBoxAlignProperty()
    {
        _hashtable = new Registry<ValueBase>();
        _hashtable.Add(StringDecoder.DecodeString(312703125), ValueCatalog.StandardProperties.LineJoinDefault);
        _hashtable.Add(StringDecoder.DecodeString(312698323), ValueCatalog.StandardProperties.LineJoinRound);
    }

    ///<inheritdoc/>
    public override string GetName()
    {
        return StringDecoder.DecodeString(312675417);
    }

    ///<inheritdoc/>
    public override CssProperty GetAlignment()
    {
        return CssProperty.InlineBoxAlign;
    }

    ///<inheritdoc/>
    public override bool IsMultiValued()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.LineJoinRound;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return _hashtable;
    }
}
