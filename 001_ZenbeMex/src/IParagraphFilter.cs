/// <summary>
/// Accepts or rejects paragraphs and field updaters, with a Reset method.
/// </summary>
internal interface IParagraphFilter
{
	bool Accepts(ZenbeMex.Paragraph paragraph);

	bool Accepts(FieldUpdater updater);

	void Reset();
}
