/// <summary>
/// Numeric-format element that carries an index parsed from text. It writes the index out only when
/// it is in range and renders it back as text through a template.
/// </summary>
internal sealed class IndexRecord : NumericFormatBase
{
    int index = -1;
    public IndexRecord()
    {
    }


    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() => ResourceStrings2.GetString(-922797944);

    public int GetIndex()
	{
        IndexRecord self = this;
        return self.index;
	}
	public void SetIndex(int value)
	{
		this.index = value;
	}
    public override int IndexOf(string str)
	{
		string tpStr;
        // Drops the first two characters and the last one, so "ab12)" gives "12". A
        // three-character input leaves an empty middle, which sets the index to 0.
        tpStr = str.Substring(2, str.Length - 1 - 2);
        if (tpStr.Length == 0)
			this.index = 0;
		else
            this.index = int.Parse(tpStr);
		return 0; 
	}
	public override void Accept(IDocumentState pStm)
	{
		// The initial -1 means unset, and only 0 to 32767 are written.
		if (index > -1 && index < 32768)
            pStm.GetWriter().WriteIndex(index);
	}

	public override string ToString()
	{
		string rtVal;
        rtVal = NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797922).Replace(ResourceStrings2.GetString(-923331296), this.index.ToString());
		if (GetData() != null)
			rtVal += GetData().ToString();
		return rtVal;
	}
}
