/*
 * Attribute that carries serialization options for a property, field or parameter, at most one per
 * target. Value-type options are kept in nullable fields, so code in the same assembly can tell an
 * option that was never set from one set to its default. The public properties hide that
 * difference by returning GetValueOrDefault. The type, argument and name options are plain
 * references that stay null until assigned.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple=false)]
internal sealed class SerializationOptionsAttribute : Attribute
{
    /// <summary>
    /// A null here means the option was not given. Setting the matching property always makes the
    /// field non-null.
    /// </summary>
    internal ImageCategory? category;

    internal Strategy? strategy;

    internal Direction? direction;

    internal LayoutKind2? style;

    internal LayoutKind? precision;

    internal bool? isRequired;

    internal int? order;

    internal AnchorPoint? level;

    internal bool? isOptional;

    /// <summary>
    /// Alignment and Rounding reuse the Direction and LayoutKind types but are stored apart from
    /// Direction and Precision.
    /// </summary>
    internal Direction? alignment;

    internal LayoutKind? rounding;

    private Type targetType;

    /// <summary>
    /// Arguments and ExtraArguments are stored as given, so the getter returns the same array
    /// instance that was assigned.
    /// </summary>
    private object[] arguments;

    private Type sourceType;

    private object[] extraArguments;

    private string name;

    public Type TargetType
    {
        get
        {
            return this.targetType;
        }
        set
        {
            this.targetType = value;
        }
    }

    public object[] Arguments
    {
        get
        {
            return this.arguments;
        }
        set
        {
            this.arguments = value;
        }
    }

    public Type SourceType
    {
        get
        {
            return this.sourceType;
        }
        set
        {
            this.sourceType = value;
        }
    }

    public object[] ExtraArguments
    {
        get
        {
            return this.extraArguments;
        }
        set
        {
            this.extraArguments = value;
        }
    }

    public ImageCategory Category
    {
        get
        {
            // An unset option reads as its type's default. For example, an unset Order reads 0,
            // exactly as if Order = 0 had been written, and unset booleans read false.
            return this.category.GetValueOrDefault();
        }
        set
        {
            this.category = new ImageCategory?(value);
        }
    }

    public Strategy Strategy
    {
        get
        {
            return this.strategy.GetValueOrDefault();
        }
        set
        {
            this.strategy = new Strategy?(value);
        }
    }

    public Direction Direction
    {
        get
        {
            return this.direction.GetValueOrDefault();
        }
        set
        {
            this.direction = new Direction?(value);
        }
    }

    public LayoutKind2 Style
    {
        get
        {
            return this.style.GetValueOrDefault();
        }
        set
        {
            this.style = new LayoutKind2?(value);
        }
    }

    public LayoutKind Precision
    {
        get
        {
            return this.precision.GetValueOrDefault();
        }
        set
        {
            this.precision = new LayoutKind?(value);
        }
    }

    public bool IsRequired
    {
        get
        {
            return this.isRequired.GetValueOrDefault();
        }
        set
        {
            this.isRequired = new bool?(value);
        }
    }

    public int Order
    {
        get
        {
            return this.order.GetValueOrDefault();
        }
        set
        {
            this.order = new int?(value);
        }
    }

    public AnchorPoint Level
    {
        get
        {
            return this.level.GetValueOrDefault();
        }
        set
        {
            this.level = new AnchorPoint?(value);
        }
    }

    public string Name
    {
        get
        {
            return this.name;
        }
        set
        {
            this.name = value;
        }
    }

    public Direction Alignment
    {
        get
        {
            return this.alignment.GetValueOrDefault();
        }
        set
        {
            this.alignment = new Direction?(value);
        }
    }

    public LayoutKind Rounding
    {
        get
        {
            return this.rounding.GetValueOrDefault();
        }
        set
        {
            this.rounding = new LayoutKind?(value);
        }
    }

    public bool IsOptional
    {
        get
        {
            return this.isOptional.GetValueOrDefault();
        }
        set
        {
            this.isOptional = new bool?(value);
        }
    }

    public SerializationOptionsAttribute()
    {
    }

    /// <summary>
    /// Sets only Name and leaves every other option unset.
    /// </summary>
    public SerializationOptionsAttribute(string name)
    {
        this.Name = name;
    }
}
