using System;

/// <summary>
/// Background repeat property.
/// </summary>
internal sealed class DefaultStyleProvider2 : PropertyBase
{
    /// <summary>
    /// Shared static map of keyword to value code, filled once in the static constructor.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> valueMap;

    static DefaultStyleProvider2()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522927377), CssValues.CssValueSet.auba);
        valueMap.Set(StringTable.GetString(1522939794), CssValues.CssValueSet.audv);
        valueMap.Set(StringTable.GetString(1522939779), CssValues.CssValueSet.audw);
        valueMap.Set(StringTable.GetString(1522939504), CssValues.CssValueSet.audx);
    }

    public DefaultStyleProvider2()
    {
    }

    #region implicit properties

    /// <summary>
    /// Gets a key for settings value.
    /// </summary>
    /// <value>The key.</value>
    public override String GetName()
    {
        return StringTable.GetString(1522937016);
    }

    public override CssProperty2 GetRepeatStyle()
    {
        return CssProperty2.BackgroundRepeat;
    }

    /// <summary>
    /// Not inherited, so children use the default rather than their parent's value.
    /// </summary>
    public override bool IsInheritable()
    {
        return false;
    }

    /// <summary>
    /// Gets default value. 
    /// </summary>
    public override ValueCodeBase GetDefaultValue()
    {
        // The default is the same value the first keyword in the map maps to.
        return CssValues.CssValueSet.auba;
    }

    /// <summary>
    /// Gets available values list for this property.
    /// </summary>
    /// <value>The available values.</value>
    public override NamedDictionary<ValueCodeBase> GetValueMap()
    {
        return valueMap;
    }

    #endregion implicit properties
}
