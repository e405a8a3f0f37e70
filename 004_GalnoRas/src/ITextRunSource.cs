/// <summary>
/// Exposes an element context kind and a text string, and an AdvanceRun method returning a bool.
/// </summary>
internal interface ITextRunSource
{
	ElementContext Kind();

	[ExposedMember]
	string Text();

	bool AdvanceRun();
}
