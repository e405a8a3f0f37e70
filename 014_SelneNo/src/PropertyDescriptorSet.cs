/*
 * Stores four values and exposes each one to the inherited entries list as an untyped getter and
 * setter pair. Each pair comes with the expected type and two names from StringTable. Code that
 * walks entries reads and writes the fields through these delegates, so the object-typed wrappers
 * at the end cast values back to the field types.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the default item, items, style and geometry bound by name.
/// </summary>
internal sealed class PropertyDescriptorSet : PropertyContainer
{
    private DefaultValueProperty defaultItem;

    private List<ElementBinder> items;

    private NullableSettings style;

    private ObjectPropertyStore geometry;

    public PropertyDescriptorSet()
    {
        // Bindings are added in a fixed order: default item, items, style, then geometry.
        entries.Add(new ActionBinding(
            new ValueFactory<object>(GetDefaultItemValue),
            new Action<object>(SetDefaultItemValue),
            typeof(DefaultValueProperty),
            new string[] { StringTable.GetString(1522738256), StringTable.GetString(1522932355) }));
        // The items setter casts inline; a value of any other type throws InvalidCastException
        // when the setter runs.
        entries.Add(new ActionBinding(
            new ValueFactory<object>(GetItemsValue),
            new Action<object>(value => SetItems((List<ElementBinder>)value)),
            typeof(List<ElementBinder>),
            new string[] { StringTable.GetString(1522738249), StringTable.GetString(1522928618) }));
        entries.Add(new ActionBinding(
            new ValueFactory<object>(GetStyleValue),
            new Action<object>(SetStyleValue),
            typeof(NullableSettings),
            new string[] { StringTable.GetString(1522738235), StringTable.GetString(1522929846) }));
        // The geometry getter is a lambda over GetGeometry rather than a separate wrapper, but it
        // returns the same field.
        entries.Add(new ActionBinding(
            new ValueFactory<object>(() => GetGeometry()),
            new Action<object>(SetGeometryValue),
            typeof(ObjectPropertyStore),
            new string[] { StringTable.GetString(1522738181), StringTable.GetString(1522685393) }));
    }

    public DefaultValueProperty GetDefaultItem()
    {
        return defaultItem;
    }

    public void SetDefaultItem(DefaultValueProperty value)
    {
        defaultItem = value;
    }

    public List<ElementBinder> GetItems()
    {
        return items;
    }

    public void SetItems(List<ElementBinder> value)
    {
        items = value;
    }

    public NullableSettings GetStyle()
    {
        return style;
    }

    public void SetStyle(NullableSettings value)
    {
        style = value;
    }

    public ObjectPropertyStore GetGeometry()
    {
        return geometry;
    }

    public void SetGeometry(ObjectPropertyStore value)
    {
        geometry = value;
    }

    private object GetDefaultItemValue()
    {
        return GetDefaultItem();
    }

    /// <summary>
    /// Through this binding, only a DefaultValueProperty or null can be stored; other values make
    /// the cast throw.
    /// </summary>
    private void SetDefaultItemValue(object value)
    {
        SetDefaultItem((DefaultValueProperty)value);
    }

    private object GetItemsValue()
    {
        return GetItems();
    }

    private object GetStyleValue()
    {
        return GetStyle();
    }

    private void SetStyleValue(object value)
    {
        SetStyle((NullableSettings)value);
    }

    private void SetGeometryValue(object value)
    {
        SetGeometry((ObjectPropertyStore)value);
    }
}
