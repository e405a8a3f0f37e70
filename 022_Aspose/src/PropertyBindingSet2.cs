/*
 * Holds four values of different types and exposes each through a typed getter and setter. The
 * constructor also registers each value with the base class's adhe collection as a descriptor.
 * Each descriptor pairs an untyped getter delegate, an untyped setter delegate, the declared type
 * and two names from the string table. A caller holding only those descriptors can read and write
 * every field, and the private wrappers cast objects back to the field types.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Represents a set of bound settings.
/// </summary>
internal sealed class PropertyBindingSet2 : SettingsBase
{
    private DefaultTiffDecoder primary;
    private List<ConfigurationBindings> items;
    private BindingTarget secondary;
    private SettingsRecord tertiary;

    public PropertyBindingSet2()
    {
        // The delegates are bound to this instance's methods. Reading through a descriptor
        // therefore returns the field's current value, not a snapshot taken at construction.
        adhe.Add(new BindingDescriptor(
            new Provider<object>(GetPrimaryObject),
            new Action<object>(SetPrimaryObject),
            typeof(DefaultTiffDecoder),
            new[] { StringTable.DecodeString(2109652109), StringTable.DecodeString(2109500516) }));

        adhe.Add(new BindingDescriptor(
            new Provider<object>(GetItemsObject),
            new Action<object>(SetItemsObject),
            typeof(List<ConfigurationBindings>),
            new[] { StringTable.DecodeString(2109652132), StringTable.DecodeString(2109497394) }));

        adhe.Add(new BindingDescriptor(
            new Provider<object>(GetSecondaryObject),
            new Action<object>(SetSecondaryObject),
            typeof(BindingTarget),
            new[] { StringTable.DecodeString(2109652186), StringTable.DecodeString(2109652216) }));

        adhe.Add(new BindingDescriptor(
            new Provider<object>(GetTertiaryObject),
            new Action<object>(SetTertiaryObject),
            typeof(SettingsRecord),
            new[] { StringTable.DecodeString(2109652192), StringTable.DecodeString(2109651978) }));
    }

    #region Properties

    public DefaultTiffDecoder GetPrimary()
    {
        return primary;
    }

    public void SetPrimary(DefaultTiffDecoder value)
    {
        primary = value;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made through it show in this set. It is null
    /// until SetItems is called.
    /// </summary>
    public List<ConfigurationBindings> GetItems()
    {
        return items;
    }

    public void SetItems(List<ConfigurationBindings> value)
    {
        items = value;
    }

    public BindingTarget GetSecondary()
    {
        return secondary;
    }

    public void SetSecondary(BindingTarget value)
    {
        secondary = value;
    }

    public SettingsRecord GetTertiary()
    {
        return tertiary;
    }

    public void SetTertiary(SettingsRecord value)
    {
        tertiary = value;
    }

    #endregion

    private object GetPrimaryObject()
    {
        return GetPrimary();
    }

    private void SetPrimaryObject(object value)
    {
        SetPrimary((DefaultTiffDecoder)value);
    }

    private object GetItemsObject()
    {
        return GetItems();
    }

    private void SetItemsObject(object value)
    {
        // The cast throws InvalidCastException for an object of any other type. A null value
        // passes the cast and clears the field.
        SetItems((List<ConfigurationBindings>)value);
    }

    private object GetSecondaryObject()
    {
        return GetSecondary();
    }

    private void SetSecondaryObject(object value)
    {
        SetSecondary((BindingTarget)value);
    }

    private object GetTertiaryObject()
    {
        return GetTertiary();
    }

    private void SetTertiaryObject(object value)
    {
        SetTertiary((SettingsRecord)value);
    }
}
