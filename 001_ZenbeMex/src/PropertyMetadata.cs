/*
 * Describes one property of values of type T: flags for nullable, read-only, hidden, optional and
 * serialized state, plus its name, alias, member type, source descriptor, version and format.
 * Delegates read and write the value on an owning object. The converter, getter, setter, alias and
 * attribute provider can only be given in an object initializer; every other member has a matching
 * setter.
 */
using System;
using System.ComponentModel;
using System.Reflection;


/// <summary>
/// EditorBrowsable Never hides the type from editor member lists, though code can still use it.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class PropertyMetadata<T>
{
    public PropertyMetadata()
    {
    }

    public bool IsNullable()
    {
        return nullable;
    }

    public void SetNullable(bool value)
    {
        nullable = value;
    }

    public bool IsReadOnly()
    {
        return readOnly;
    }

    public void SetReadOnly(bool value)
    {
        readOnly = value;
    }

    public bool IsHidden()
    {
        return hidden;
    }

    public void SetHidden(bool value)
    {
        hidden = value;
    }

    public Type GetMemberType()
    {
        return memberType;
    }

    public void SetMemberType(Type value)
    {
        memberType = value;
    }

    public Descriptor2 GetSourceInfo()
    {
        return sourceInfo;
    }

    public void SetSourceInfo(Descriptor2 value)
    {
        sourceInfo = value;
    }

    public ItemList<T> ValueConverter
    {
        get
        {
            return valueConverter;
        }

        init
        {
            valueConverter = value;
        }
    }

    /// <summary>
    /// Takes the owning object typed as object and returns the property value as T.
    /// </summary>
    public Func<object, T> ValueGetter
    {
        get
        {
            return valueGetter;
        }

        init
        {
            valueGetter = value;
        }
    }

    /// <summary>
    /// Takes the owning object and the new value; it stays null when the initializer gives none.
    /// </summary>
    public Action<object, T> ValueSetter
    {
        get
        {
            return valueSetter;
        }

        init
        {
            valueSetter = value;
        }
    }

    /// <summary>
    /// Null means no version was recorded; the setter accepts null to clear it.
    /// </summary>
    public VersionInfo? GetVersion()
    {
        return version;
    }

    public void SetVersion(VersionInfo? value)
    {
        version = value;
    }

    public bool IsOptional()
    {
        return optional;
    }

    public void SetOptional(bool value)
    {
        optional = value;
    }

    public bool IsSerialized()
    {
        return serialized;
    }

    public void SetSerialized(bool value)
    {
        serialized = value;
    }

    public ContentId? GetFormat()
    {
        return format;
    }

    public void SetFormat(ContentId? value)
    {
        format = value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public string Alias
    {
        get
        {
            return alias;
        }

        init
        {
            alias = value;
        }
    }

    /// <summary>
    /// Being a function, the provider yields attributes only when invoked, not when the metadata is
    /// built.
    /// </summary>
    public Func<ICustomAttributeProvider> AttributeProvider
    {
        get
        {
            return attributeProvider;
        }

        init
        {
            attributeProvider = value;
        }
    }

    private bool nullable;

    private bool readOnly;

    private bool hidden;

    private Type memberType;

    private Descriptor2 sourceInfo;

    /// <summary>
    /// Readonly, so the values given through the init accessors cannot change afterwards.
    /// </summary>
    private readonly ItemList<T> valueConverter;

    private readonly Func<object, T> valueGetter;

    private readonly Action<object, T> valueSetter;

    private VersionInfo? version;

    private bool optional;

    private bool serialized;

    private ContentId? format;

    private string name;

    private readonly string alias;

    private readonly Func<ICustomAttributeProvider> attributeProvider;
}
