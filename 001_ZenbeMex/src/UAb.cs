/// <summary>
/// Holds a view type and a zoom percent; the zoom starts at 11 until f() sets it.
/// </summary>
internal sealed class UAb
{
	public vCb c()
	{
		return this.viewType;
	}

	public void d(vCb value)
	{
		this.viewType = value;
	}

	public int e()
	{
		return this.zoomPercent;
	}

	public void f(int value)
	{
		this.zoomPercent = value;
	}

	private vCb viewType;

	private int zoomPercent = 11;
}
