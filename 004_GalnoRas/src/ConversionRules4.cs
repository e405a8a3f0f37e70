/*
 * Decides whether one TypeMapping may convert to another: implicitly, explicitly, or as the better
 * of two candidates. Each public check first handles its special cases. These are a valid source,
 * which only matches a void target, null constants, enums and in-range integer constants. After
 * that it falls back to AreConstantsCompatible and a reflection assignability test through
 * GetAssignResult. IsPrimitiveWidening supplies the numeric widening table used when both sides
 * are plain primitives. All methods are static and keep no state.
 */
using System;

internal sealed class ConversionRules4
{
    /// <summary>
    /// Tries routes in order and stops at the first decisive one. Primitive pairs always pass and a
    /// constant mismatch fails. Declared-type assignability is then tried source to target and
    /// target to source, and Compatible in either direction passes.
    /// </summary>
    internal static bool IsImplicitConversion(TypeMapping source, TypeMapping target)
    {
        if (source.IsValid())
        {
            return target.IsVoid();
        }

        if (source.IsPrimitive() && target.IsPrimitive())
        {
            return true;
        }

        if (!AreConstantsCompatible(source, target))
        {
            return false;
        }

        AssignResult forward = GetAssignResult(source, target, true);
        if (forward == AssignResult.Compatible)
        {
            return true;
        }

        AssignResult backward = GetAssignResult(target, source, true);
        if (backward == AssignResult.Compatible)
        {
            return true;
        }

        // Only an explicit Incompatible from either direction stops here; any other result leaves
        // the decision to the interface rules below.
        if (forward == AssignResult.Incompatible || backward == AssignResult.Incompatible)
        {
            return false;
        }

        // Two interfaces are always accepted, as is an interface paired with a type that
        // IsSealedType reports as not sealed, in either order.
        bool isInterface = source.GetRuntimeType().IsInterface;
        bool isInterface2 = target.GetRuntimeType().IsInterface;
        if (isInterface && isInterface2)
        {
            return true;
        }

        if (isInterface && !ReflectionHelper3.IsSealedType(target.GetRuntimeType()))
        {
            return true;
        }

        if (isInterface2 && !ReflectionHelper3.IsSealedType(source.GetRuntimeType()))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The second test swaps the arguments, so assignability runs target to source, while
    /// reversed=true keeps the constant check in the original source, target order.
    /// </summary>
    internal static bool IsBetterConversion(TypeMapping source, TypeMapping target)
    {
        if (IsReverseConversion(source, target))
        {
            return true;
        }

        return IsWideningConversion(target, source, true);
    }

    internal static bool IsConversionAllowed(TypeMapping source, TypeMapping target)
    {
        if (source.IsValid())
        {
            return target.IsVoid();
        }

        // A null constant goes to any nullable target without the assignability test.
        if (source.IsNullConstant() && target.IsNullable())
        {
            return true;
        }

        if (IsConstantInRange(source, target))
        {
            return true;
        }

        return IsReverseConversion(source, target);
    }

    /// <summary>
    /// Accepts only integer constants whose value fits the target. Example: Int32 200 to Byte
    /// passes and 300 fails; Int64 -1 to UInt64 fails and 0 passes. Other source type codes return
    /// false.
    /// </summary>
    private static bool IsConstantInRange(TypeMapping source, TypeMapping target)
    {
        if (!source.IsConstant())
        {
            return false;
        }

        if (source.GetTypeCode() == TypeCode.Int64 && target.GetTypeCode() == TypeCode.UInt64)
        {
            return (long)source.GetNumericValue() >= 0L;
        }

        if (source.GetTypeCode() != TypeCode.Int32)
        {
            return false;
        }

        int value = (int)source.GetNumericValue();
        switch (target.GetTypeCode())
        {
            case TypeCode.Byte:
                return value >= 0 && value <= 255;
            case TypeCode.Int16:
                return value >= -32768 && value <= 32767;
            case TypeCode.SByte:
                return value >= -128 && value <= 127;
            case TypeCode.UInt16:
                return value >= 0 && value <= 65535;
            case TypeCode.UInt32:
            case TypeCode.UInt64:
                return value >= 0;
            default:
                return false;
        }
    }

    internal static bool IsReverseConversion(TypeMapping source, TypeMapping target)
    {
        return IsWideningConversion(source, target, false);
    }

    /// <summary>
    /// A by-ref source never widens to a value type. When both sides are non-nullable primitives,
    /// IsPrimitiveWidening alone decides. Otherwise the constant check runs, followed by
    /// declared-type assignability, which always runs source to target whatever reversed says.
    /// </summary>
    private static bool IsWideningConversion(TypeMapping source, TypeMapping target, bool reversed)
    {
        if (source.IsByRef() && target.IsValueType())
        {
            return false;
        }

        if (!source.IsNullable() && !target.IsNullable() && source.IsPrimitive() && target.IsPrimitive())
        {
            return IsPrimitiveWidening(source.GetTypeCode(), target.GetTypeCode());
        }

        TypeMapping first = reversed ? target : source;
        TypeMapping second = reversed ? source : target;
        if (!AreConstantsCompatible(first, second))
        {
            return false;
        }

        return GetAssignResult(source, target, true) == AssignResult.Compatible;
    }

    internal static bool IsExplicitConversion(TypeMapping source, TypeMapping target)
    {
        if (source.IsValid())
        {
            return target.IsVoid();
        }

        // An enum on either side converts only to the identical runtime type, so Int32 to an enum
        // type is rejected.
        if (source.IsEnum() || target.IsEnum())
        {
            return source.GetRuntimeType() == target.GetRuntimeType();
        }

        if (!AreConstantsCompatible(source, target))
        {
            return false;
        }

        // Unlike the implicit path, this compares runtime types rather than declared types.
        return GetAssignResult(source, target, false) == AssignResult.Compatible;
    }

    /// <summary>
    /// True when both constant values are the same object reference, both null included, or when
    /// the target carries no constant. A constant source therefore fits a non-constant target but
    /// not a target holding a different constant.
    /// </summary>
    private static bool AreConstantsCompatible(TypeMapping source, TypeMapping target)
    {
        object constantValue = source.GetConstantValue();
        if (constantValue == target.GetConstantValue())
        {
            return true;
        }

        return target.GetConstantValue() == null;
    }

    /// <summary>
    /// useDeclaredTypes picks declared or runtime types; both sides' default values are passed to
    /// CheckAssignable as well.
    /// </summary>
    private static AssignResult GetAssignResult(TypeMapping source, TypeMapping target, bool useDeclaredTypes)
    {
        Type sourceType = useDeclaredTypes ? source.GetDeclaredType() : source.GetRuntimeType();
        Type targetType = useDeclaredTypes ? target.GetDeclaredType() : target.GetRuntimeType();
        return ReflectionHelper3.CheckAssignable(sourceType, source.GetDefaultValue(), targetType, target.GetDefaultValue());
    }

    /// <summary>
    /// Relies on the numeric order of TypeCode, from Char 4 to Decimal 15, so each range covers
    /// every code between. Example: Byte to Int16 checks 7 against 7..15 and is true. Int32 to
    /// UInt32 is 10, which is neither Int64 nor within 13..15, so it is false.
    /// </summary>
    internal static bool IsPrimitiveWidening(TypeCode source, TypeCode target)
    {
        if (source == target)
        {
            return true;
        }

        switch (source)
        {
            case TypeCode.Char:
                return target >= TypeCode.UInt16 && target <= TypeCode.Decimal;
            case TypeCode.Byte:
                return target >= TypeCode.Int16 && target <= TypeCode.Decimal;
            case TypeCode.Int16:
                return target == TypeCode.Int32
                    || target == TypeCode.Int64
                    || target == TypeCode.Single
                    || target == TypeCode.Double
                    || target == TypeCode.Decimal;
            case TypeCode.Int32:
                return target == TypeCode.Int64 || (target >= TypeCode.Single && target <= TypeCode.Decimal);
            case TypeCode.Int64:
                return target >= TypeCode.Single && target <= TypeCode.Decimal;
            case TypeCode.Single:
                return target == TypeCode.Double;
            case TypeCode.SByte:
                return target == TypeCode.Int16
                    || target == TypeCode.Int32
                    || target == TypeCode.Int64
                    || target == TypeCode.Single
                    || target == TypeCode.Double
                    || target == TypeCode.Decimal;
            case TypeCode.UInt16:
                return target >= TypeCode.Int32 && target <= TypeCode.Decimal;
            case TypeCode.UInt32:
                return target >= TypeCode.Int64 && target <= TypeCode.Decimal;
            case TypeCode.UInt64:
                return target >= TypeCode.Single && target <= TypeCode.Decimal;
            default:
                return false;
        }
    }
}
