/// <summary>
/// Matches a name tree when context.aedr accepts the tree's label and reports the shared version
/// 0.0.0. zrw passes "class" and FieldContext.aedp.aeds() to context.aedr, and zrx returns "jc".
/// </summary>
internal sealed class TextRuleHandler : BaseFieldHandler
{
	private readonly FieldContext context;

	private static readonly FieldVersion version = new FieldVersion(0, 0, 0);

	internal TextRuleHandler(FieldContext context)
	{
		this.context = context;
	}

	internal override bool zrv(INameTree tree, MatchContext match)
	{
		return context.aedr(tree.Label());
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override FieldVersion aiyy()
	{
		return version;
	}

	internal override string zrw()
	{
		return context.aedr("class", FieldContext.aedp.aeds());
	}

	protected override string zrx()
	{
		return "jc";
	}
}
