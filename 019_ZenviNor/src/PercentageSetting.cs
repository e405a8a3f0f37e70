/// <summary>
/// Describes a non-constant style property of type Richness whose default is the shared percentage
/// primitive. CreateExpression parses through the base factory. When the result is an
/// UnsupportedRecordBase, it demands a code of 1 and a float from 0 to 100 inclusive and throws a
/// value error otherwise, so 100 passes and 100.5 throws. Any other result, including null, is
/// returned unchanged.
/// </summary>
internal sealed class PercentageSetting : PropertyRecordFactory
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512852);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.Richness;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.DefaultPercentage;
    }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        UnsupportedRecordBase value = base.CreateExpression(accessor, resolver) as UnsupportedRecordBase;
        if (value != null)
        {
            if (value.GetCode2() != 1)
            {
                throw CharTables.CreateValueError(value.BuildName());
            }

            float percent = value.GetFloat(1);
            if (percent < 0f || percent > 100f)
            {
                throw CharTables.CreateValueError(value.BuildName());
            }
        }

        return value;
    }
}
