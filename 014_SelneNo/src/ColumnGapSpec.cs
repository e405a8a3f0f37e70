/// <summary>
/// Describes the column-gap property to the TypeNameReader base: it reports CssProperty.ColumnGap
/// and returns false for AllowsEmpty. It uses ValueCatalog.StandardProperties.bvji both as the
/// default and as the single entry, under a decoded name, in a registry that the static constructor
/// builds once and all instances share.
/// </summary>
sealed class ColumnGapSpec : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;

    static ColumnGapSpec()
    {
        ColumnGapSpec.knownTypes = new Registry<ValueBase>();
        ColumnGapSpec.knownTypes.ceqf(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.bvji);
    }

    public override string DisplayName
    {
        get { return StringDecoder.DecodeString(312675196); }
    }

    public override CssProperty ColumnGapStyle
    {
        get { return CssProperty.ColumnGap; }
    }

    public override bool AllowsEmpty
    {
        get { return false; }
    }

    public override ValueBase get_DefaultValue()
    {
        return ValueCatalog.StandardProperties.bvji;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return ColumnGapSpec.knownTypes;
    }
}
