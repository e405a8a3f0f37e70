/*
 * Holds one node's fixed data: its kind, two operand nodes, two invocation objects, a lifting
 * flag, a value, an argument, an accessor kind and a type code, with the result type passed to the
 * base. Every field is readonly and set once by the private constructor.
 */
using System;

internal sealed partial class Aggregator : ResolvableNode
{
    private readonly ResolvableNode left;
    private readonly ResolvableNode right;
    private readonly InvocationBase method;
    private readonly bool liftToNull;
    private readonly ExpressionKind kind;
    private readonly object value;
    private readonly object argument;
    private readonly InvocationBase conversion;
    private readonly AccessorKind accessor;
    private readonly TypeCode typeCode;

    /// <summary>
    /// This constructor is private, so only code inside this partial class can create instances. It
    /// sends the type to the base and stores every other argument unchanged.
    /// </summary>
    private Aggregator(ExpressionKind kind, Type type, object value, object argument, ResolvableNode
    left, ResolvableNode right, bool liftToNull, InvocationBase method, InvocationBase conversion, AccessorKind accessor,
    TypeCode typeCode)
      : base(type)
    {
        this.kind = kind;
        this.left = left;
        this.right = right;
        this.liftToNull = liftToNull;
        this.method = method;
        this.value = value;
        this.argument = argument;
        this.conversion = conversion;
        this.accessor = accessor;
        this.typeCode = typeCode;
    }
}
