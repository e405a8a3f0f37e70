/// <summary>
/// Binds a conditional expression condition ? whenTrue : whenFalse. Create throws a
/// BindingException when TryCreate fails. TryCreate fails when a condition that fails evue() has no
/// overload from InvocationHelper.FindOverload for ArrayTypeKind.txtbxi, or when GetResultType
/// finds no result type. GetResultType returns none when both branches satisfy akyf, and returns
/// the other branch when only one does and that branch satisfies bnse. Otherwise it tries
/// TypeCompatibility.etdb(first, second), which yields second, before etdb(second, first), which
/// yields first. abnj evaluates the condition, applies the conversion if one was found, casts to
/// bool and evaluates only the chosen branch with evud(this).
/// </summary>
internal sealed class ConditionalNode : BindingSource3
{
	private readonly BindingSource3 condition;

	private readonly BindingSource3 whenTrue;

	private readonly BindingSource3 whenFalse;

	private readonly CallSiteBase conversion;

	private readonly ArgumentSpec resultType;

	private ConditionalNode(BindingSource3 condition, BindingSource3 whenTrue, BindingSource3 whenFalse, CallSiteBase conversion, ArgumentSpec resultType)
		: base(resultType.bcwo())
	{
		this.condition = condition;
		this.whenTrue = whenTrue;
		this.whenFalse = whenFalse;
		this.conversion = conversion;
		this.resultType = resultType;
	}

	internal static ConditionalNode Create(BindingSource3 condition, BindingSource3 whenTrue, BindingSource3 whenFalse, EvaluationContext context)
	{
		ConditionalNode node = TryCreate(condition, whenTrue, whenFalse, context);
		if (node != null)
		{
			return node;
		}
		throw new BindingException($"No {InvocationHelper.GetLabel(ArrayTypeKind.txtbxi)} type found for {condition.bcwo()} ? {whenTrue.bcwo()} : {whenFalse.bcwo()}");
	}

	private static ConditionalNode TryCreate(BindingSource3 condition, BindingSource3 whenTrue, BindingSource3 whenFalse, EvaluationContext context)
	{
		CallSiteBase callSite = null;
		if (!condition.evue())
		{
			callSite = InvocationHelper.FindOverload(ArrayTypeKind.txtbxi, condition, context);
			if (callSite == null)
			{
				return null;
			}
		}
		ArgumentSpec type = GetResultType(whenTrue, whenFalse);
		if (type == null)
		{
			return null;
		}
		return new ConditionalNode(condition, whenTrue, whenFalse, callSite, type);
	}

	private static ArgumentSpec GetResultType(BindingSource3 first, BindingSource3 second)
	{
		if (first.akyf() && second.akyf())
		{
			return null;
		}
		if (first.akyf())
		{
			if (!second.bnse())
			{
				return null;
			}
			return second;
		}
		if (second.akyf())
		{
			if (!first.bnse())
			{
				return null;
			}
			return first;
		}
		if (TypeCompatibility.etdb(first, second))
		{
			return second;
		}
		if (TypeCompatibility.etdb(second, first))
		{
			return first;
		}
		return null;
	}

	public override object abnj()
	{
		object obj = condition.abnj();
		if (conversion != null)
		{
			obj = conversion.Invoke(null, obj);
		}
		return (((bool)obj) ? whenTrue : whenFalse).evud(this);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ArrayTypeKind abnk()
	{
		return ArrayTypeKind.txtbxi;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object abnl()
	{
		return resultType.abnl();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object abnm()
	{
		return resultType.abnm();
	}
}
