/*
 * Holds the metadata of one property whose value is a T0. Flags (required, hidden, read-only,
 * skipped, emitted), the value type, a converter, an optional ordering and visibility, and an XML
 * name can all be changed through Get/Set pairs. The reader, the typed getter and setter
 * delegates, the display name and the attribute provider are init-only and fixed once the object
 * is built.
 */
using System;
using System.ComponentModel;
using System.Reflection;

/// <summary>
/// EditorBrowsableState.Never hides the type from editor completion lists.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class PropertyMetadata<T0>
{
    private bool isRequired;
    private bool isHidden;
    private bool isReadOnly;
    private Type valueType;
    private CallState converter;
    private ValueConverter4? ordering;
    private bool isSkipped;
    private bool isEmitted;
    private SchemaContext? visibility;
    private string xmlName;

    public bool GetIsRequired()
    {
        return isRequired;
    }

    public void SetIsRequired(bool value)
    {
        isRequired = value;
    }

    public bool GetIsHidden()
    {
        return isHidden;
    }

    public void SetIsHidden(bool value)
    {
        isHidden = value;
    }

    public bool GetIsReadOnly()
    {
        return isReadOnly;
    }

    public void SetIsReadOnly(bool value)
    {
        isReadOnly = value;
    }

    public Type GetValueType()
    {
        return valueType;
    }

    public void SetValueType(Type value)
    {
        valueType = value;
    }

    public CallState GetConverter()
    {
        return converter;
    }

    public void SetConverter(CallState value)
    {
        converter = value;
    }

    public ElementReader2<T0> Reader { get; init; }

    /// <summary>
    /// The getter and setter take the owning instance as object and read or write a T0 value.
    /// </summary>
    public Func<object, T0> ValueGetter { get; init; }

    public Action<object, T0> ValueSetter { get; init; }

    public ValueConverter4? GetOrdering()
    {
        return ordering;
    }

    public void SetOrdering(ValueConverter4? value)
    {
        ordering = value;
    }

    public bool GetIsSkipped()
    {
        return isSkipped;
    }

    public void SetIsSkipped(bool value)
    {
        isSkipped = value;
    }

    public bool GetIsEmitted()
    {
        return isEmitted;
    }

    public void SetIsEmitted(bool value)
    {
        isEmitted = value;
    }

    public SchemaContext? GetVisibility()
    {
        return visibility;
    }

    public void SetVisibility(SchemaContext? value)
    {
        visibility = value;
    }

    public string GetXmlName()
    {
        return xmlName;
    }

    public void SetXmlName(string value)
    {
        xmlName = value;
    }

    public string DisplayName { get; init; }

    /// <summary>
    /// This is a factory, so the attribute provider is obtained only when the delegate is invoked.
    /// </summary>
    public Func<ICustomAttributeProvider> AttributeProvider { get; init; }
}
