/// <summary>
/// Holds six integer page margins: left, right, top, bottom, header and footer. Each has a getter
/// method and a same-named setter overload that stores the value as given. No unit or range is
/// enforced, and every margin starts at zero.
/// </summary>
internal sealed class PageMargins
{
	public int LeftMargin()
	{
		return this.leftMargin;
	}
	public void LeftMargin(int value)
	{
		this.leftMargin = value;
	}
	public int RightMargin()
	{
		return this.rightMargin;
	}
	public void RightMargin(int value)
	{
		this.rightMargin = value;
	}
	public int TopMargin()
	{
		return this.topMargin;
	}
	public void TopMargin(int value)
	{
		this.topMargin = value;
	}
	public int BottomMargin()
	{
		return this.bottomMargin;
	}
	public void BottomMargin(int value)
	{
		this.bottomMargin = value;
	}
	public int HeaderMargin()
	{
		return this.headerMargin;
	}
	public void HeaderMargin(int value)
	{
		this.headerMargin = value;
	}
	public int FooterMargin()
	{
		return this.footerMargin;
	}
	public void FooterMargin(int value)
	{
		this.footerMargin = value;
	}

    private int leftMargin;
    private int rightMargin;
    private int topMargin;
    private int bottomMargin;
    private int headerMargin;
    private int footerMargin;
}
