/// <summary>
/// Holds a label string, a RenderSettings6 content and an integer index behind typed accessors. The
/// private object-typed pairs cast to and from each field's type, so a wrong type throws
/// InvalidCastException, and null passed to SetIndexObject throws NullReferenceException when
/// unboxed.
/// </summary>
internal sealed class NamedValueEntry : ComponentBase2
{
	private string label;

	private RenderSettings6 content;

	private int index;

	public string GetLabel()
	{
		return this.label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public RenderSettings6 GetContent()
	{
		return this.content;
	}

	public void SetContent(RenderSettings6 value)
	{
		content = value;
	}

	public int GetIndex()
	{
		return this.index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	private object GetLabelObject()
	{
		return this.GetLabel();
	}

	private void SetLabelObject(object value)
	{
		this.SetLabel((string)value);
	}

	private object GetContentObject()
	{
		return this.GetContent();
	}

	private void SetContentObject(object value)
	{
		this.SetContent((RenderSettings6)value);
	}

	private object GetIndexObject()
	{
		return this.GetIndex();
	}

	private void SetIndexObject(object value)
	{
		this.SetIndex((int)value);
	}
}
