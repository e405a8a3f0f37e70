/*
 * Declares factory methods that build new BindingSource3 values from operands, types, member names
 * and argument arrays, mostly with an EvaluationContext passed last. The named binary operators
 * take a left and a right operand. Combine is overloaded for three operands, two operands, one
 * operand, a bare object, an operand with a Type, a Type with arguments, and a target or Type with
 * a member name and optional arguments. These overloads are told apart only by their parameter
 * lists, so the static types at the call site decide which one runs.
 */
using System;

internal interface IExpressionBuilder
{
	BindingSource3 Combine(BindingSource3 first, BindingSource3 second, BindingSource3 third, EvaluationContext context);

	BindingSource3 Combine(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 Subtract(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 Multiply(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 Divide(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 Modulo(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 And(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 Or(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 Xor(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 ShiftLeft(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 ShiftRight(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 Equal(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 NotEqual(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 Less(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 LessOrEqual(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 Greater(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 GreaterOrEqual(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 Concat(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 Negate(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	BindingSource3 Assign(BindingSource3 left, BindingSource3 right, EvaluationContext context);

	/// <summary>
	/// Unary forms of Combine, Subtract and Multiply, which differ from the binary ones only by
	/// leaving out the right operand.
	/// </summary>
	BindingSource3 Combine(BindingSource3 operand, EvaluationContext context);

	BindingSource3 Subtract(BindingSource3 operand, EvaluationContext context);

	BindingSource3 Multiply(BindingSource3 operand, EvaluationContext context);

	/// <summary>
	/// This is the only one-argument Combine, so a call that passes a single BindingSource3 with no
	/// context binds here as object rather than to the unary overloads, which all require an
	/// EvaluationContext.
	/// </summary>
	BindingSource3 Combine(object value);

	BindingSource3 Combine(BindingSource3 operand, Type type, EvaluationContext context);

	/// <summary>
	/// A null literal first argument is ambiguous between this Type overload and the
	/// BindingSource3-target overload with the same remaining parameters, and it won't compile
	/// unless cast.
	/// </summary>
	BindingSource3 Combine(Type type, BindingSource3[] arguments, EvaluationContext context);

	/// <summary>
	/// The first parameter is either an operand instance or a Type; as with the argument-array
	/// overloads, passing an uncast null for it is ambiguous between the two versions.
	/// </summary>
	BindingSource3 Combine(BindingSource3 target, string name, BindingSource3[] arguments, EvaluationContext context);

	BindingSource3 Combine(Type type, string name, BindingSource3[] arguments, EvaluationContext context);

	BindingSource3 Combine(BindingSource3 target, string name, EvaluationContext context);

	BindingSource3 Combine(Type type, string name, EvaluationContext context);

	BindingSource3 Combine(BindingSource3 target, BindingSource3[] arguments, EvaluationContext context);

	BindingSource3 Combine(BindingSource3 target, hjf[] items);

	/// <summary>
	/// Differs from the Type-and-arguments overload above only by taking no EvaluationContext.
	/// </summary>
	BindingSource3 Combine(Type type, BindingSource3[] arguments);

	/// <summary>
	/// Returns nothing, so its effect can reach callers only through the passed list, the other
	/// arguments or shared state.
	/// </summary>
	void Combine(System.Collections.Generic.List<hjf> items, BindingSource3 target, string name, EvaluationContext context, BindingSource3 value);
}
