/*
 * Holds a typed option value whose state lives in one flags byte. Bit 0 marks that a default
 * exists, bit 1 marks that a value was assigned, and bit 2 marks that the option is optional.
 * Value returns the assigned value once IsSet is true and otherwise returns the default.
 */
using System;

[TagAttribute]
internal abstract class OptionValue<T> : ValueDescriptorBase
{
    private static byte SetBit(byte flags, int bit)
    {
        return (byte)(flags | 1 << bit);
    }

    private static byte ClearBit(byte flags, int bit)
    {
        return (byte)(flags & ~(1 << bit));
    }

    private static bool IsBitSet(byte flags, int bit)
    {
        return (flags & (1 << bit)) != 0;
    }

    private static AttributeFlag ToAttributeFlag(bool isOptional)
    {
        switch (isOptional)
        {
            case true:
                {
                    return AttributeFlag.Optional;
                }

            default:
                {
                    return AttributeFlag.Required;
                }
        }
    }

    private static bool IsOptional(AttributeFlag flag)
    {
        switch (flag)
        {
            case AttributeFlag.Required:
                {
                    return false;
                }

            case AttributeFlag.Optional:
                {
                    return true;
                }

            default:
                {
                    throw new ArgumentOutOfRangeException(nameof(flag));
                }
        }
    }

    /// <summary>
    /// Assigning DefaultValue here sets bit 0, so every constructed instance reports
    /// HasDefaultValue, even when the default is default(T).
    /// </summary>
    public OptionValue(CadGroupCode groupCode, AttributeFlag optional, T defaultValue)
    {
        dataType = groupCode;
        Optional = optional;
        DefaultValue = defaultValue;
    }

    private T currentValue;

    public T Value
    {
        get
        {
            // Example: built with default 5, reading gives 5. After Value = 7 it gives 7, and
            // clearing IsSet again returns 5 while 7 stays stored.
            if (IsSet || !HasDefaultValue)
                return currentValue;
            else
                return DefaultValue;
        }

        set
        {
            // Any assignment marks the option as set, even one equal to the default.
            IsSet = true;
            this.currentValue = value;
        }
    }

    private T initialValue;

    public T DefaultValue
    {
        get
        {
            return this.initialValue;
        }

        set
        {
            this.flags = SetBit(flags, 0);
            this.initialValue = value;
        }
    }

    private byte flags;

    public override bool HasDefaultValue
    {
        get
        {
            return IsBitSet(this.flags, 0);
        }
    }
    public override AttributeFlag Optional
    {
        get
        {
            return ToAttributeFlag(IsBitSet(this.flags, 2));
        }

        set
        {
            // Only bit 2 changes. An AttributeFlag other than Required or Optional throws from
            // IsOptional before flags is touched.
            this.flags = IsOptional(value) ? SetBit(flags, 2) : ClearBit(flags, 2);
        }
    }

    public override bool IsSet
    {
        get
        {
            return IsBitSet(this.flags, 1);
        }

        set
        {
            this.flags = value ? SetBit(flags, 1) : ClearBit(flags, 1);
        }
    }
    public override bool Required
    {
        get
        {
            return Optional == AttributeFlag.Required;
        }
    }

    public override void SetValue(object value)
    {
        // The cast throws InvalidCastException for an object of another type, and
        // NullReferenceException for null when T is a value type.
        Value = (T)value;
    }
}
