/*
 * Builds typed unary expression nodes over an operand. The factories try built-in handling first
 * (boolean NOT, negation and ones complement on primitive type codes, or an implicit conversion),
 * then a converter from TypeConverterRegistry. If neither applies they throw BindingException.
 * Construction fixes the result type, the converter, whether null is lifted and the underlying
 * type code. Evaluate evaluates the operand and then either calls the converter, with value
 * conversions before and after, or applies the operation at the chosen type code.
 */
using System;

/// <summary>
/// Performs boolean NOT, unary MINUS, bitwise NOT or a conversion depending on the input type.
/// </summary>
internal sealed class UnaryExpression : BindingSource3
{
    private readonly BindingSource3 mOperand;
    /// <summary>
    /// Null selects the built-in evaluation path in Evaluate.
    /// </summary>
    private readonly CallSiteBase mConverter;
    /// <summary>
    /// When true, a null operand value makes Evaluate return null before any conversion or
    /// operation.
    /// </summary>
    private readonly bool mLiftsNull;
    private readonly ArrayTypeKind mKind;
    /// <summary>
    /// The type code arithmetic runs at; it stays Empty for conversions, NOT and converter-based
    /// nodes.
    /// </summary>
    private readonly TypeCode mUnderlyingType;

    private UnaryExpression(ArrayTypeKind kind, BindingSource3 operand, Type type, CallSiteBase converter, bool liftsNull)
        : this(kind, operand, type, converter, liftsNull, TypeCode.Empty)
    {
    }

    private UnaryExpression(ArrayTypeKind kind, BindingSource3 operand, Type type, CallSiteBase converter, bool liftsNull, TypeCode underlyingType)
        : base(type)
    {
        mOperand = operand;
        mConverter = converter;
        mLiftsNull = liftsNull;
        mKind = kind;
        mUnderlyingType = underlyingType;
    }

    /// <summary>
    /// An implicit conversion needs no converter. Otherwise a converter is required, and null is
    /// lifted only when the converter IsExpanded and the operand allows null. The result type is
    /// the requested type as given, unlike Create, which makes it nullable.
    /// </summary>
    internal static UnaryExpression CreateForType(BindingSource3 operand, Type type, EvaluationContext context)
    {
        ArgumentSpec target = new ArgumentSpec(type);
        if (TypeCompatibility.IsImplicitlyConvertible((ArgumentSpec)operand, target))
            return new UnaryExpression(ArrayTypeKind.Convert, operand, type, null, false);

        CallSiteBase converter = TypeConverterRegistry.FindConverter((ArgumentSpec)operand, target, context);
        if (converter == null)
            throw new BindingException(string.Format(StringTable.GetString(1247192056), operand.GetValueType(), type));

        bool liftsNull = converter.IsExpanded() && operand.AllowsNull();
        return new UnaryExpression(ArrayTypeKind.Convert, operand, type, converter, liftsNull);
    }

    internal static UnaryExpression CreateLogicalNot(BindingSource3 operand, EvaluationContext context)
    {
        return Create(ArrayTypeKind.Not, operand, context);
    }

    internal static UnaryExpression CreateBitwiseNot(BindingSource3 operand, EvaluationContext context)
    {
        return Create(ArrayTypeKind.OnesComplement, operand, context);
    }

    internal static UnaryExpression CreateNegate(BindingSource3 operand, EvaluationContext context)
    {
        return Create(ArrayTypeKind.Negate, operand, context);
    }

    /// <summary>
    /// Built-in handling is tried first. If it returns null and the operand is typed, a converter
    /// is looked up by the operation's description. Its result type is made nullable when null is
    /// lifted.
    /// </summary>
    private static UnaryExpression Create(ArrayTypeKind kind, BindingSource3 operand, EvaluationContext context)
    {
        UnaryExpression expression = kind == ArrayTypeKind.Not ? CreateBooleanNot(operand) : CreateArithmetic(kind, operand);
        if (expression != null)
            return expression;

        if (!operand.IsUntyped())
        {
            CallSiteBase converter = TypeConverterRegistry.FindConverter(InvocationHelper.GetDescription(kind), (ArgumentSpec)operand, context);
            if (converter != null)
            {
                bool liftsNull = converter.IsExpanded() && operand.AllowsNull();
                Type resultType = converter.GetBinderInfo().GetValueType();
                if (liftsNull)
                    resultType = ReflectionTypeHelper.MakeNullable(resultType);

                return new UnaryExpression(kind, operand, resultType, converter, liftsNull);
            }
        }

        throw new BindingException(string.Format(StringTable.GetString(1247191994), InvocationHelper.GetLabel(kind), operand.GetValueType()));
    }

    /// <summary>
    /// Only boolean operands qualify. A nullable bool lifts null and keeps its own type as the
    /// result.
    /// </summary>
    private static UnaryExpression CreateBooleanNot(BindingSource3 operand)
    {
        if (!operand.IsBoolean())
            return null;

        return new UnaryExpression(ArrayTypeKind.Not, operand, operand.GetValueType(), null, operand.IsNullable());
    }

    /// <summary>
    /// Enums are accepted only for ones complement. A non-enum operand whose type code changes gets
    /// the promoted CLR type, made nullable when the operand is nullable. An enum keeps its own
    /// type and is mapped back after evaluation.
    /// </summary>
    private static UnaryExpression CreateArithmetic(ArrayTypeKind kind, BindingSource3 operand)
    {
        if (operand.IsEnum() && kind != ArrayTypeKind.OnesComplement)
            return null;

        TypeCode typeCode = GetResultTypeCode(kind, operand.GetTypeCode());
        if (typeCode == TypeCode.Empty)
            return null;

        Type type = operand.GetValueType();
        if (!operand.IsEnum() && typeCode != operand.GetTypeCode())
        {
            type = TypeCodeConverter.GetClrType(typeCode);
            if (operand.IsNullable())
                type = ReflectionTypeHelper.MakeNullable(type);
        }

        return new UnaryExpression(kind, operand, type, null, operand.IsNullable(), typeCode);
    }

    private static TypeCode GetResultTypeCode(ArrayTypeKind kind, TypeCode typeCode)
    {
        switch (kind)
        {
            case ArrayTypeKind.OnesComplement:
                return GetComplementTypeCode(typeCode);
            case ArrayTypeKind.Negate:
                return GetNegateTypeCode(typeCode);
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1247191941));
        }
    }

    /// <summary>
    /// Non-integral codes return Empty, which sends Create to the converter lookup. Codes
    /// convertible to Int32 are promoted to Int32, and the rest keep their own width.
    /// </summary>
    private static TypeCode GetComplementTypeCode(TypeCode typeCode)
    {
        if (!TypeCodeConverter.IsIntegral(typeCode))
            return TypeCode.Empty;

        if (TypeCompatibility.IsImplicitlyConvertible(typeCode, TypeCode.Int32))
            return TypeCode.Int32;

        return typeCode;
    }

    /// <summary>
    /// Floating and decimal codes keep their type. If IsImplicitlyConvertible reports Int16 to
    /// Int32, negating an Int16 yields Int32. An integral code convertible to neither Int32 nor
    /// Int64 returns Empty and falls back to a converter.
    /// </summary>
    private static TypeCode GetNegateTypeCode(TypeCode typeCode)
    {
        if (!TypeCodeConverter.IsNumeric(typeCode))
            return TypeCode.Empty;

        if (!TypeCodeConverter.IsIntegral(typeCode))
            return typeCode;

        if (TypeCompatibility.IsImplicitlyConvertible(typeCode, TypeCode.Int32))
            return TypeCode.Int32;

        if (TypeCompatibility.IsImplicitlyConvertible(typeCode, TypeCode.Int64))
            return TypeCode.Int64;

        return TypeCode.Empty;
    }

    public override object Evaluate()
    {
        object value = mOperand.Evaluate();
        if (mLiftsNull && value == null)
            return null;

        if (mConverter != null)
        {
            // The value is converted to the converter's first parameter type and the converter is
            // invoked with a null target. Only Convert nodes cast the result to this node's own
            // type.
            value = InvocationHelper.ConvertValue(value, (ArgumentSpec)mOperand, (ArgumentSpec)mConverter.GetArguments()[0]);
            value = mConverter.Invoke(null, value);
            if (mKind == ArrayTypeKind.Convert)
                value = InvocationHelper.ConvertValue(value, mConverter.GetBinderInfo(), (ArgumentSpec)this);

            return value;
        }

        switch (mKind)
        {
            case ArrayTypeKind.Convert:
                return InvocationHelper.ConvertValue(value, (ArgumentSpec)mOperand, (ArgumentSpec)this);
            case ArrayTypeKind.Not:
                return !(bool)value;
            case ArrayTypeKind.OnesComplement:
                return EvaluateOnesComplement(value);
            case ArrayTypeKind.Negate:
                return Negate(value);
            default:
                throw new InvalidOperationException();
        }
    }

    private object EvaluateOnesComplement(object value)
    {
        value = Complement(value);
        // For an enum operand the complemented number is turned back into the non-nullable enum
        // type.
        if (IsEnum())
            value = ReflectionTypeHelper.ToEnumValue(GetNonNullableType(), value);

        return value;
    }

    /// <summary>
    /// The operand is read from its own type code and widened to the underlying type. If a Byte 5
    /// has underlying type Int32, the result is -6.
    /// </summary>
    private object Complement(object value)
    {
        switch (mUnderlyingType)
        {
            case TypeCode.Int32:
                return ~TypeCodeConverter.ToInt32(value, mOperand.GetTypeCode());
            case TypeCode.Int64:
                return ~TypeCodeConverter.ToInt64(value, mOperand.GetTypeCode());
            case TypeCode.UInt32:
                return ~TypeCodeConverter.ToUInt32(value, mOperand.GetTypeCode());
            case TypeCode.UInt64:
                return ~TypeCodeConverter.ToUInt64(value, mOperand.GetTypeCode());
            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Works like Complement but also covers Single, Double and Decimal. For an Int16 value 7 with
    /// underlying type Int32 it returns -7.
    /// </summary>
    private object Negate(object value)
    {
        switch (mUnderlyingType)
        {
            case TypeCode.Int32:
                return -TypeCodeConverter.ToInt32(value, mOperand.GetTypeCode());
            case TypeCode.Int64:
                return -TypeCodeConverter.ToInt64(value, mOperand.GetTypeCode());
            case TypeCode.Single:
                return -TypeCodeConverter.ToSingle(value, mOperand.GetTypeCode());
            case TypeCode.Double:
                return -TypeCodeConverter.ToDouble(value, mOperand.GetTypeCode());
            case TypeCode.Decimal:
                return -TypeCodeConverter.ToDecimal(value, mOperand.GetTypeCode());
            default:
                throw new InvalidOperationException();
        }
    }

    internal override ArrayTypeKind Kind
    {
        get { return mKind; }
    }
}
