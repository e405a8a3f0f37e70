using System.Drawing;

/// <summary>
/// Resolves values of style properties.
/// </summary>
internal abstract partial class ColorResolverBase
{
    /// <summary>
    /// Static, so one rule table is shared by all resolvers. It stays null until the first
    /// IsPermitted call.
    /// </summary>
    private static KeyedCache<CssProperty, IPredicate<IDocumentStore>> propertyRules;

    internal abstract ValueBase GetValue(CssProperty property);

    internal abstract ValueBase GetValue(CssProperty property, string value);

    /// <summary>
    /// Gets the color of the specified property.
    /// </summary>
    /// <param name="property">The property.</param>
    /// <returns>The color.</returns>
    internal Color GetColor(CssProperty property)
    {
        // GetValue must return a LineStyleBase for this property, or the cast throws
        // InvalidCastException.
        return ((LineStyleBase)GetValue(property)).GetOptions().ToColor();
    }

    /// <summary>
    /// Gets the length value of the specified property.
    /// </summary>
    /// <param name="property">The property.</param>
    /// <returns>The length.</returns>
    internal CssLength GetBrush(CssProperty property)
    {
        return CssLength.FromCssValueOrKeyword(GetValue(property));
    }

    /// <summary>
    /// Checks whether the specified property is permitted.
    /// </summary>
    /// <param name="property">The property.</param>
    /// <param name="store">The document store.</param>
    /// <returns>True if the property has no rule or its rule is met, otherwise false</returns>
    public bool IsPermitted(CssProperty property, IDocumentStore store)
    {
        if (propertyRules == null)
        {
            propertyRules = LoadPropertyRules();
        }

        // A property with no rule is always permitted. A rule is evaluated against the store only
        // when one exists.
        return !propertyRules.Contains(property) || propertyRules.Get(property).Evaluate(store);
    }
}
