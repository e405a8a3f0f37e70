/*
 * Implements IExpressionBuilder as a single shared instance that ignores all of its arguments.
 * Every builder method returns the same Defaults3.dupm value, and the list-based Combine has an
 * empty body. Because nothing is inspected, null operands, types or argument arrays never cause an
 * exception here.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The class is an empty implementation of IExpressionBuilder.
/// </summary>
internal sealed class NullVisitor2 : IExpressionBuilder
{
    /// <summary>
    /// The private constructor leaves Instance as the only way to obtain this builder.
    /// </summary>
    private NullVisitor2()
    {
        // do nothing
    }

    /// <summary>
    /// Callers share this one instance; it holds no state, so sharing has no side effects.
    /// </summary>
    internal static readonly IExpressionBuilder Instance = new NullVisitor2();

    /// <summary>
    /// The node and both operands are ignored, and opType does not change the result.
    /// </summary>
    public BindingSource3 Combine(BindingSource3 node, BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    
    /// <summary>
    /// Like every binary operation below, this returns dupm whatever the operands are, so no result
    /// depends on the operator chosen.
    /// </summary>
    public BindingSource3 Combine( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Subtract( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Multiply( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Divide( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Modulo( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 And( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Or( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Xor( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 ShiftLeft( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 ShiftRight( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    /// <summary>
    /// Comparison methods return the same dupm value as the arithmetic ones, not a separate boolean
    /// result.
    /// </summary>
    public BindingSource3 Equal( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 NotEqual( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Less(BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 LessOrEqual( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Greater( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 GreaterOrEqual( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Concat( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    /// <summary>
    /// Takes two operands like the binary methods and returns dupm all the same.
    /// </summary>
    public BindingSource3 Negate( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Assign( BindingSource3 left, BindingSource3 right, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    /// <summary>
    /// The single-node overloads ignore the node just as the two-operand overloads ignore theirs.
    /// </summary>
    public BindingSource3 Combine( BindingSource3 node, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Subtract( BindingSource3 node, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Multiply( BindingSource3 node, EvaluationContext opType)
    {
        return Defaults3.dupm;
    }
    /// <summary>
    /// The value is ignored, null included, so no constant is wrapped.
    /// </summary>
    public BindingSource3 Combine(object value)
    {
        return Defaults3.dupm;
    }
    /// <summary>
    /// Member, call and construction overloads ignore the type, method name and arguments and
    /// return dupm.
    /// </summary>
    public BindingSource3 Combine( BindingSource3 function, System.Type type, EvaluationContext field)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Combine( System.Type type, BindingSource3[] arguments, EvaluationContext field)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Combine( BindingSource3 function, string methodName, BindingSource3[] arguments, EvaluationContext field)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Combine(System.Type type, string methodName, BindingSource3[] arguments, EvaluationContext field)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Combine( BindingSource3 function, string propertyName, EvaluationContext field)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Combine( System.Type type, string propertyName, EvaluationContext field)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Combine( BindingSource3 function, BindingSource3[] indexes, EvaluationContext field)
    {
        return Defaults3.dupm;
    }
    /// <summary>
    /// Ignores both the function and its argument array, even when the array is null or empty.
    /// </summary>
    public BindingSource3 Combine( BindingSource3 function, hjf[] arguments)
    {
        return Defaults3.dupm;
    }
    public BindingSource3 Combine( System.Type type, BindingSource3[] arguments)
    {
        return Defaults3.dupm;
    }
    /// <summary>
    /// Adds nothing to arguments, so the caller's list is left as it was.
    /// </summary>
    public void Combine(List<hjf> arguments, BindingSource3 argument, string argumentName, EvaluationContext field, BindingSource3 defaultArgument)
    {
        // do nothing
    }
}
