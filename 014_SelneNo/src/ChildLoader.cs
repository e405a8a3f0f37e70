/// <summary>
/// Builds one SequenceMerger rule per child of the rule context, in order; every child must be a
/// CmxColor, and the first one that is not stops the build with a PipelineException naming its
/// index.
/// </summary>
internal sealed class ChildLoader : ElementSearchBase
{
	internal ChildLoader(DefaultPlaceholder placeholder, RuleOptions options) : base(placeholder, options)
	{
	}
	protected override void BuildChildRules()
	{
		base.childRules = new GlyphStep[base.ruleContext.GetChildren().Count];
		for (int i = 0; i < base.ruleContext.GetChildren().Count; i++)
		{
			CmxColor cmxColor = base.ruleContext.GetChildren()[i] as CmxColor;
			if (cmxColor == null)
			{
				throw new PipelineException(string.Format("The passed object at index {0} is not a CMX color.", i));
			}
			base.childRules[i] = new SequenceMerger(cmxColor, base.ruleContext);
		}
	}
}
