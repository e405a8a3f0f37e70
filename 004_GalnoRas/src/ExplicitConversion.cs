/*
 * Wraps an operand expression so that evaluating it yields the operand's value converted to the
 * target variable's type. Create is the only way to build one. It rejects a non-nullable target
 * whose type has no implicit conversion from the operand. The remaining members forward constant,
 * default, validity and nullability queries to the target.
 */
using System;

internal sealed class ExplicitConversion : ResolvableNode
{
    private readonly VariableExpression target;
    private readonly ResolvableNode operand;

    private ExplicitConversion(VariableExpression target, ResolvableNode operand)
        : base(target.GetValueType())
    {
        this.target = target;
        this.operand = operand;
    }

    /// <summary>
    /// A nullable target skips the conversion check entirely, so construction always succeeds for
    /// it.
    /// </summary>
    internal static ExplicitConversion Create(VariableExpression target, ResolvableNode operand)
    {
        if (!target.IsNullable && !ConversionRules4.IsImplicitConversion((TypeMapping)operand, (TypeMapping)target))
        {
            throw new AggregationException(string.Format("An explicit predefined conversion from type '{0}' to type '{1}' does not exist.", operand.GetValueType(), target.GetValueType()));
        }
        return new ExplicitConversion(target, operand);
    }

    public override object Object()
    {
        // The operand is evaluated before the nullable check, so its side effects and exceptions
        // happen in both branches.
        object value = operand.Object();
        if (target.IsNullable)
        {
            return null;
        }
        return ExpressionHelper.ConvertValue(value, (TypeMapping)operand, (TypeMapping)target);
    }

    internal override ExpressionKind CreateNode
    {
        get { throw new NotSupportedException(); }
    }

    public override object GetConstantValue
    {
        get { return target.GetConstantValue; }
    }

    public override object GetDefaultValue
    {
        get { return target.GetDefaultValue; }
    }

    internal override bool IsConstant
    {
        get { return target.IsLocal; }
    }

    public override bool IsValid
    {
        get { return target.IsValid; }
    }

    internal override object GetRawValue
    {
        get { return target.GetBaseValue; }
    }

    internal override bool IsNullable
    {
        get { return target.IsNullable; }
    }
}
