using System;
using GalnoRas.Metadata.Common;

/// <summary>
/// Interprets an integer value as the name of the member of an enum type that has it (for a flags
/// enum, the names of its set flags), and a name back as the integer value.
/// </summary>
internal sealed class EnumValueInterpreter2 : ValueInterpreter, IEnumValueInterpreter
{
    private readonly Type enumType;

    internal EnumValueInterpreter2(Type enumType)
    {
        this.enumType = enumType;
    }

    public override MetadataPropertyType InterpretedValueType
    {
        get { return MetadataPropertyType.String; }
    }

    private bool IsFlags()
    {
        return enumType.IsDefined(typeof(FlagsAttribute), false);
    }

    /// <summary>
    /// Returns null when the raw value is not an integer or no member has it.
    /// </summary>
    internal override PropertyValue ConvertToInterpretedValue(PropertyValue source)
    {
        object raw = source.RawValue;
        if (raw is byte || raw is sbyte || raw is short || raw is ushort || raw is int || raw is uint || raw is long || raw is ulong)
        {
            object member = Enum.ToObject(enumType, raw);
            if (Enum.IsDefined(enumType, member) || IsFlags())
            {
                return new PropertyValue(member.ToString());
            }
        }
        return null;
    }

    /// <summary>
    /// Only a non-null string naming a member (case-sensitive) maps back, as an int, or as a long for
    /// enums wider than int; anything else returns null.
    /// </summary>
    internal override PropertyValue ConvertToSourceValue(PropertyValue source)
    {
        if (source.Type != MetadataPropertyType.String || source.IsNull())
        {
            return null;
        }
        string name = (string)source.RawValue;
        if (!Enum.IsDefined(enumType, name) && !IsFlags())
        {
            return null;
        }
        object member;
        try
        {
            member = Enum.Parse(enumType, name);
        }
        catch (ArgumentException)
        {
            return null;
        }
        Type underlying = Enum.GetUnderlyingType(enumType);
        if (underlying == typeof(uint) || underlying == typeof(long) || underlying == typeof(ulong))
        {
            return new PropertyValue(Convert.ToInt64(member));
        }
        return new PropertyValue(Convert.ToInt32(member));
    }
}
