/*
 * Holds an annotation's text and its ReferenceTarget, each read and replaced through plain get and
 * set methods.
 */
using ZenviNor;

internal sealed class Annotation2
{
	private ReferenceTarget target;

	private string text;

	public string GetText()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}

	public ReferenceTarget GetTarget()
	{
		return target;
	}

	public void SetTarget(ReferenceTarget value)
	{
		target = value;
	}
}
