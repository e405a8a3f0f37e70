/// <summary>
/// Removes the text's first two characters, updates the shared context, then continues the
/// pipeline.
/// </summary>
internal sealed class PrefixStripper : FilterBase
{
	public PrefixStripper(PipelineContext context)
	{
		this.awta = context;
	}

	public override StepResult StripPrefix(ref string text)
	{
		// Throws when text is null or shorter than two characters.
		text = text.Substring(2);
		this.awta.ajvq();
		this.awta.ajuz = this.awta.ajut;
		return StepResult.Continue;
	}
}
