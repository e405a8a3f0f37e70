/*
 * A node whose result type depends on kind: the default kind gives string, and any other kind
 * gives the type held in DoubleType. That static field is set before the first instance is built.
 */
using System;

internal sealed partial class NumericValueDescriptor : ResolvableNode
{
    private readonly ErrorWrappingExpression expression;

    private readonly lqb kind;

    private readonly int position;

    private NumericValueDescriptor(ErrorWrappingExpression expression, lqb kind, int position)
        : base(kind == default(lqb) ? typeof(string) : DoubleType)
    {
        this.expression = expression;
        this.kind = kind;
        this.position = position;
    }

    private static readonly Type DoubleType = ReflectionHelper3.bvcv(typeof(double));
}
