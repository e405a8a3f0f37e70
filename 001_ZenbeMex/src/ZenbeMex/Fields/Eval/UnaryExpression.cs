/*
 * Builds and evaluates unary expression nodes for conversion, logical not, bitwise complement and
 * negation. The static factories fix the node's result type and decide whether an operator method
 * is needed: built-in rules on the operand's type code are tried first, then a user-defined
 * operator found through TypeConverters, and a CryptoException is thrown when neither applies. The
 * kind, result TypeCode, optional MemberInvoker and lifted flag are set once at construction, and
 * Evaluate reads them to evaluate the operand and apply the operation.
 */
namespace ZenbeMex.Fields.Eval;

internal sealed class UnaryExpression : IDataNode
{
	private readonly IDataNode operand;

	private readonly MemberInvoker invoker;

	/// <summary>
	/// When set, a null operand value makes the whole expression evaluate to null without applying
	/// the operation.
	/// </summary>
	private readonly bool isLifted;

	private readonly MemberKind kind;

	/// <summary>
	/// Empty for nodes made by the five-argument constructor; only the bitwise-not and negation
	/// branches of Evaluate read it.
	/// </summary>
	private readonly System.TypeCode typeCode;

	private UnaryExpression(MemberKind kind, IDataNode operand, System.Type type, MemberInvoker invoker, bool isLifted)
		: this(kind, operand, type, invoker, isLifted, System.TypeCode.Empty)
	{
	}

	private UnaryExpression(MemberKind kind, IDataNode operand, System.Type type, MemberInvoker invoker, bool isLifted, System.TypeCode typeCode)
		: base(type)
	{
		this.operand = operand;
		this.invoker = invoker;
		this.isLifted = isLifted;
		this.kind = kind;
		this.typeCode = typeCode;
	}

	internal static UnaryExpression CreateFromType(IDataNode operand, System.Type type, ISettingsSource settings)
	{
		Argument2 target = new Argument2(type);
		// An implicitly assignable operand needs no operator, so evaluation uses a plain value
		// conversion.
		if (TypeConversionRules.IsAssignable((Argument2)operand, target))
		{
			return new UnaryExpression(MemberKind.Convert, operand, type, null, false);
		}
		MemberInvoker conversion = TypeConverters.FindOperator((Argument2)operand, target, settings);
		if (conversion == null)
		{
			throw new CryptoException(string.Format(StringTable2.Lookup(-2076734429), operand.GetType(), type));
		}
		// Lifting applies only when the operator can bind and the operand is a nullable value
		// type, so a null input then skips the operator call.
		bool lifted = conversion.CanBind() && operand.IsNullableValueType();
		return new UnaryExpression(MemberKind.Convert, operand, type, conversion, lifted);
	}

	internal static UnaryExpression CreateLogicalNot(IDataNode operand, ISettingsSource settings)
	{
		return Create(MemberKind.Not, operand, settings);
	}

	internal static UnaryExpression CreateBitwiseNot(IDataNode operand, ISettingsSource settings)
	{
		return Create(MemberKind.OnesComplement, operand, settings);
	}

	internal static UnaryExpression CreateNegation(IDataNode operand, ISettingsSource settings)
	{
		return Create(MemberKind.Negate, operand, settings);
	}

	private static UnaryExpression Create(MemberKind kind, IDataNode operand, ISettingsSource settings)
	{
		// Built-in rules run first; a null result means the operand's type has no built-in form of
		// this operator.
		UnaryExpression expression = ((kind == MemberKind.Not) ? TryCreateLogicalNot(operand) : TryCreateNumeric(kind, operand));
		if (expression != null)
		{
			return expression;
		}
		// A null-typed operand cannot select a user operator, so it goes straight to the error.
		if (!operand.IsNullType())
		{
			MemberInvoker userOperator = TypeConverters.FindOperator(ParameterBinder.GetTypeDisplayName(kind), (Argument2)operand, settings);
			if (userOperator != null)
			{
				bool lifted = userOperator.CanBind() && operand.IsNullableValueType();
				System.Type resultType = userOperator.GetMemberInfo().GetType();
				if (lifted)
				{
					// A lifted operator returns the nullable form of the operator's own result
					// type.
					resultType = AccessorRules.MakeNullable(resultType);
				}
				return new UnaryExpression(kind, operand, resultType, userOperator, lifted);
			}
		}
		throw new CryptoException(string.Format(StringTable2.Lookup(-2076734355), ParameterBinder.GetTypeAlias(kind), operand.GetType()));
	}

	private static UnaryExpression TryCreateLogicalNot(IDataNode operand)
	{
		if (!operand.IsBoolean())
		{
			return null;
		}
		// Logical not keeps the operand's type and is lifted exactly when the operand is nullable.
		return new UnaryExpression(MemberKind.Not, operand, operand.GetType(), null, operand.IsNullable());
	}

	private static UnaryExpression TryCreateNumeric(MemberKind kind, IDataNode operand)
	{
		// Enums support only bitwise complement; negating an enum falls through to the
		// user-operator search.
		if (operand.IsEnum() && kind != MemberKind.OnesComplement)
		{
			return null;
		}
		System.TypeCode resultCode = GetResultTypeCode(kind, operand.GetTypeCode());
		if (resultCode == System.TypeCode.Empty)
		{
			return null;
		}
		System.Type resultType = operand.GetType();
		// Enums keep their own type so the result can be turned back into the enum; other operands
		// take the CLR type of the promoted code, made nullable when the operand is.
		if (!operand.IsEnum() && resultCode != operand.GetTypeCode())
		{
			resultType = TypeCodeConverter.GetClrType(resultCode);
			if (operand.IsNullable())
			{
				resultType = AccessorRules.MakeNullable(resultType);
			}
		}
		return new UnaryExpression(kind, operand, resultType, null, operand.IsNullable(), resultCode);
	}

	private static System.TypeCode GetResultTypeCode(MemberKind kind, System.TypeCode code)
	{
		return kind switch
		{
			MemberKind.OnesComplement => GetBitwiseNotTypeCode(code), 
			MemberKind.Negate => GetNegationTypeCode(code), 
			_ => throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076734296)), 
		};
	}

	private static System.TypeCode GetBitwiseNotTypeCode(System.TypeCode code)
	{
		if (!TypeCodeConverter.IsIntegralType(code))
		{
			return System.TypeCode.Empty;
		}
		// Integral codes assignable to Int32 are promoted to Int32, while other integral codes
		// keep their own code.
		if (TypeConversionRules.IsAssignable(code, System.TypeCode.Int32))
		{
			return System.TypeCode.Int32;
		}
		return code;
	}

	private static System.TypeCode GetNegationTypeCode(System.TypeCode code)
	{
		if (!TypeCodeConverter.IsNumericType(code))
		{
			return System.TypeCode.Empty;
		}
		// Non-integral numeric codes keep their code; integral ones are promoted to Int32 or else
		// Int64, and any other integral code yields Empty, leaving negation with no built-in form.
		if (!TypeCodeConverter.IsIntegralType(code))
		{
			return code;
		}
		if (TypeConversionRules.IsAssignable(code, System.TypeCode.Int32))
		{
			return System.TypeCode.Int32;
		}
		if (TypeConversionRules.IsAssignable(code, System.TypeCode.Int64))
		{
			return System.TypeCode.Int64;
		}
		return System.TypeCode.Empty;
	}

	public override object Evaluate()
	{
		object value = operand.Evaluate();
		if (isLifted && value == null)
		{
			return null;
		}
		if (invoker != null)
		{
			// The operand value is first converted to the operator's parameter type, then the
			// operator is invoked as a static method with a null target.
			value = ParameterBinder.ConvertValue(value, (Argument2)operand, (Argument2)invoker.GetParameters()[0]);
			value = invoker.Invoke(null, value);
			if (kind == MemberKind.Convert)
			{
				// For conversions the operator's result is converted once more, to this node's own
				// type.
				value = ParameterBinder.ConvertValue(value, invoker.GetMemberInfo(), (Argument2)this);
			}
			return value;
		}
		return kind switch
		{
			MemberKind.Convert => ParameterBinder.ConvertValue(value, (Argument2)operand, (Argument2)this), 
			MemberKind.Not => !(bool)value, 
			MemberKind.OnesComplement => this.EvaluateBitwiseNot(value), 
			MemberKind.Negate => this.EvaluateNegation(value), 
			_ => throw new System.InvalidOperationException(), 
		};
	}

	private object EvaluateBitwiseNot(object value)
	{
		value = this.ComputeBitwiseNot(value);
		// The complement is computed on the underlying integer, so for an enum node the integer is
		// turned back into the enum type.
		if (IsEnum())
		{
			value = AccessorRules.ToEnum(GetBaseType(), value);
		}
		return value;
	}

	private object ComputeBitwiseNot(object value)
	{
		// Any result code other than these four throws InvalidOperationException.
		return typeCode switch
		{
			System.TypeCode.Int32 => ~TypeCodeConverter.ToInt32(value, operand.GetTypeCode()), 
			System.TypeCode.Int64 => ~TypeCodeConverter.ToInt64(value, operand.GetTypeCode()), 
			System.TypeCode.UInt32 => ~TypeCodeConverter.ToUInt32(value, operand.GetTypeCode()), 
			System.TypeCode.UInt64 => ~TypeCodeConverter.ToUInt64(value, operand.GetTypeCode()), 
			_ => throw new System.InvalidOperationException(), 
		};
	}

	private object EvaluateNegation(object value)
	{
		return typeCode switch
		{
			System.TypeCode.Int32 => -TypeCodeConverter.ToInt32(value, operand.GetTypeCode()), 
			System.TypeCode.Int64 => -TypeCodeConverter.ToInt64(value, operand.GetTypeCode()), 
			System.TypeCode.Single => -TypeCodeConverter.ToSingle(value, operand.GetTypeCode()), 
			System.TypeCode.Double => -TypeCodeConverter.ToDouble(value, operand.GetTypeCode()), 
			System.TypeCode.Decimal => -TypeCodeConverter.ToDecimal(value, operand.GetTypeCode()), 
			_ => throw new System.InvalidOperationException(), 
		};
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override MemberKind GetKind()
	{
		return kind;
	}
}
