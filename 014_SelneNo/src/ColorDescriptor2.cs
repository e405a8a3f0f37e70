/*
 * Describes one browsable CSS property in the Color category. Its name comes from StringDecoder
 * and its value type from the shared ValueCatalog.StandardProperties.bwdm entry.
 */
#pragma warning disable 1591

internal sealed class ColorDescriptor2 : ColorSpecBase
{
    #region Properties

    public override string Name
    {
        get
        {
            return StringDecoder.DecodeString(312701450);
        }
    }

    public override CssProperty Category
    {
        get
        {
            return CssProperty.Color;
        }
    }

    public override bool IsBrowsable
    {
        get
        {
            return true;
        }
    }

    #endregion

    #region Public methods and operators

    public override ValueBase TypeConverter()
    {
        return ValueCatalog.StandardProperties.bwdm;
    }

    #endregion
}
