/// <summary>
/// Abstract comparison node whose text is read by Text and written by SetText2.
/// </summary>
internal abstract class LabelBase : ComparisonNode3
{
	internal abstract string Text();

	internal abstract void SetText2(string text);
}
