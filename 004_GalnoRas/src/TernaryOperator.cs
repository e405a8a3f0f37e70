/// <summary>
/// Models a conditional expression node made of a condition and two branches. Create builds the
/// node through TryCreate, which binds a conversion for the condition and picks a result type from
/// the branches; Create throws when either step fails. Object evaluates the condition and resolves
/// only the chosen branch. Constant and default values come from the chosen result type.
/// </summary>
internal sealed class TernaryOperator : ResolvableNode
{
    private readonly ResolvableNode condition;
    private readonly ResolvableNode whenTrue;
    private readonly ResolvableNode whenFalse;
    private readonly InvocationBase conversion;
    private readonly TypeMapping resultType;

    private TernaryOperator(ResolvableNode condition, ResolvableNode whenTrue, ResolvableNode whenFalse, InvocationBase conversion, TypeMapping resultType)
        : base(resultType.__n4f6d35719f9a77244a2c6c2b())
    {
        this.condition = condition;
        this.whenTrue = whenTrue;
        this.whenFalse = whenFalse;
        this.conversion = conversion;
        this.resultType = resultType;
    }

    internal static TernaryOperator Create(ResolvableNode condition, ResolvableNode whenTrue, ResolvableNode whenFalse, IPropertyContainer context)
    {
        TernaryOperator result = TryCreate(condition, whenTrue, whenFalse, context);
        if (result != null)
        {
            return result;
        }

        // The error message names the operator symbol and the types of all three operands.
        throw new AggregationException(string.Format("Can not apply operator '{0}' to operands of type '{1}', '{2}', and '{3}'.", ExpressionHelper.GetOperatorSymbol(ExpressionKind.Conditional), condition.__n4f6d35719f9a77244a2c6c2b(), whenTrue.__n4f6d35719f9a77244a2c6c2b(), whenFalse.__n4f6d35719f9a77244a2c6c2b()));
    }

    private static TernaryOperator TryCreate(ResolvableNode condition, ResolvableNode whenTrue, ResolvableNode whenFalse, IPropertyContainer context)
    {
        InvocationBase conversion = null;
        // A pending condition gets no bound conversion, so Object later casts its raw value to
        // bool directly.
        if (!condition.IsPending())
        {
            conversion = ExpressionHelper.BindOperator(ExpressionKind.Conditional, (TypeMapping)condition, context);
            if (conversion == null)
            {
                return null;
            }
        }

        TypeMapping resultType = ResolveResultType(whenTrue, whenFalse);
        if (resultType == null)
        {
            return null;
        }

        return new TernaryOperator(condition, whenTrue, whenFalse, conversion, resultType);
    }

    private static TypeMapping ResolveResultType(ResolvableNode first, ResolvableNode second)
    {
        // When both branches report IsValid, no result type is chosen.
        if (first.IsValid() && second.IsValid())
        {
            return null;
        }

        // When exactly one branch is valid, the other branch must pass auad and then becomes the
        // result type.
        if (first.IsValid())
        {
            if (!second.auad())
            {
                return null;
            }

            return second;
        }

        if (second.IsValid())
        {
            if (!first.auad())
            {
                return null;
            }

            return first;
        }

        // When neither branch is valid, the result type is the branch the other converts to.
        // Conversion from first to second is tried first, so if both directions are allowed the
        // second branch wins.
        if (ConversionRules4.IsConversionAllowed(first, second))
        {
            return second;
        }

        if (ConversionRules4.IsConversionAllowed(second, first))
        {
            return first;
        }

        return null;
    }

    public override object Object()
    {
        object value = condition.Object();
        if (conversion != null)
        {
            value = conversion.Invoke((object)null, value);
        }

        // Only the selected branch is resolved, and this node is passed to it as the context.
        return ((bool)value ? whenTrue : whenFalse).ResolveValue(this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ExpressionKind CreateNode()
    {
        return ExpressionKind.Conditional;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetConstantValue()
    {
        // Both the constant and the default value come from resultType, not from either branch.
        return resultType.GetConstantValue();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetDefaultValue()
    {
        return resultType.GetDefaultValue();
    }
}
