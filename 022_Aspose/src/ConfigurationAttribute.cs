/*
 * Abstract attribute, allowed once per class or interface, that carries descriptive settings.
 * These are a name, label and category, a value type with arguments, an element type with its own
 * arguments, and two flags and two enum options. Assigning ElementType or ElementArguments clears
 * the cached StringFilterBase, so a new one has to be supplied through SetCache. The other setters
 * leave the cache as it is.
 */
using System;

#pragma warning disable HAA0601 // Value type to reference type conversion causing boxing allocation
#pragma warning disable HAA0603 // Delegate allocation by converting method group to delegate type

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
internal abstract class ConfigurationAttribute : System.Attribute
{
    private string name;
    private string label;
    private string category;
    private System.Type valueType;
    private object[] arguments;
    /// <summary>
    /// Null until SetCache is called, and null again after any ElementType or ElementArguments
    /// assignment, even one that stores the same value.
    /// </summary>
    private StringFilterBase cache;

    /// <summary>
    /// Nullable and internal so code in this assembly can tell an unset flag from one explicitly
    /// set to false; the public IsEnabled and IsHidden properties read an unset flag as false.
    /// </summary>
    internal bool? isEnabled;
    internal bool? isHidden;

    /// <summary>
    /// Same pattern for the enums: Mode and Kind read an unset value as the enum's zero value,
    /// while these fields stay null until a setter runs.
    /// </summary>
    internal Direction? mode;
    internal LayoutKind? kind;

    private System.Type elementType;
    private object[] elementArguments;

    protected ConfigurationAttribute()
    {
    }

    protected ConfigurationAttribute(string name)
    {
        Name = name;
    }

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    public string Label
    {
        get
        {
            return label;
        }
        set
        {
            label = value;
        }
    }

    public string Category
    {
        get
        {
            return category;
        }
        set
        {
            category = value;
        }
    }

    public System.Type ValueType
    {
        get
        {
            return valueType;
        }
        set
        {
            valueType = value;
        }
    }

    public object[] Arguments
    {
        get
        {
            return arguments;
        }
        set
        {
            arguments = value;
        }
    }

    public System.Type ElementType
    {
        get
        {
            return elementType;
        }
        set
        {
            elementType = value;
            SetCache((StringFilterBase)null);
        }
    }

    public object[] ElementArguments
    {
        get
        {
            return elementArguments;
        }
        set
        {
            elementArguments = value;
            SetCache((StringFilterBase)null);
        }
    }

    internal StringFilterBase GetCache()
    {
        return cache;
    }

    internal void SetCache(StringFilterBase value)
    {
        cache = value;
    }

    public bool IsEnabled
    {
        get
        {
            return isEnabled.GetValueOrDefault();
        }
        set
        {
            isEnabled = new bool?(value);
        }
    }

    public bool IsHidden
    {
        get
        {
            return isHidden.GetValueOrDefault();
        }
        set
        {
            isHidden = new bool?(value);
        }
    }

    public Direction Mode
    {
        get
        {
            return mode.GetValueOrDefault();
        }
        set
        {
            mode = new Direction?(value);
        }
    }

    public LayoutKind Kind
    {
        get
        {
            return kind.GetValueOrDefault();
        }
        set
        {
            kind = new LayoutKind?(value);
        }
    }

}
