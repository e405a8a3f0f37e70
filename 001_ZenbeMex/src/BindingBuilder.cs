/*
 * Wraps the base evaluation: the computed value is passed with the name, writer and GetDegree() to
 * BindingHelper.Build, whose result is returned.
 */
using System;

internal sealed class BindingBuilder : FieldArithmeticOperator
{
    private readonly string name;
    private readonly IStreamWriter writer;

    public BindingBuilder(string name, IStreamWriter writer)
    {
        // Both arguments must be non-null, so Evaluate can pass them on unchecked.
        this.name = name ?? throw new ArgumentNullException(StringTable2.Lookup(-2078008678));
        this.writer = writer ?? throw new ArgumentNullException(StringTable2.Lookup(-2078008681));
    }

    public override BigNumber Evaluate(ICipherParameters parameters)
    {
        BigNumber value = base.Evaluate(parameters);
        return BindingHelper.Build(name, writer, GetDegree(), value);
    }
}
