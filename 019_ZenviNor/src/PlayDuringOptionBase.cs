/*
 * Describes the play-during style property for the style reader. It names the property's keyword,
 * maps four keyword strings to catalog values through one shared lookup, and gives a default of a
 * one-item list holding the third catalog value. A parsed value is built from every accessor in a
 * chain, not only the first, and is returned as a node list.
 */
using System.Collections.Generic;

/// <summary>
/// Reads values of the play-during style property.
/// </summary>
internal sealed class PlayDuringOptionBase : TypedValueReader
{
    /// <summary>
    /// Static and built once in the static constructor, so every instance shares the same four
    /// keyword mappings.
    /// </summary>
    private static Registry2<CodedValue> _lookup;

    static PlayDuringOptionBase()
    {
        _lookup = new Registry2<CodedValue>();
        _lookup.Register(ResourceStrings2.GetString(-923520588), StyleCatalog.Primitives2.Value1);
        _lookup.Register(ResourceStrings2.GetString(-923437499), StyleCatalog.Primitives2.Value2);
        _lookup.Register(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.Value3);
        _lookup.Register(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.Value4);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513286);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.PlayDuring;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        // A new list is built on each call, so callers never share one default instance.
        return new NodeList(new CodedValue[] { StyleCatalog.Primitives2.Value3 });
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return _lookup;
    }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        List<CodedValue> values = new List<CodedValue>();
        // Uses do-while, so the first accessor is passed to the base reader before any null check
        // and must not be null. A chain of three accessors gives a three-item list in chain order.
        do
        {
            values.Add(base.CreateExpression(accessor, resolver));
            accessor = accessor.GetNext();
        }
        while (accessor != null);

        return new NodeList(values);
    }
}
