/// <summary>
/// Holds a width, height, depth, style and layout read from a JsonReader. Parse reads names in a
/// loop and hands each one to its matching reader and private setter. A repeated name overwrites
/// the earlier value, and fields that never appear keep their defaults of zero or null. A null name
/// ends the loop. The first unrecognised name makes Parse call Rewind on the reader and return the
/// record built so far.
/// </summary>
internal sealed class SectionReader
{
	private int width;

	private int height;

	private int depth;

	private bov layout;

	private ValuePairReader style;

	public SectionReader()
	{
	}

	internal static SectionReader Parse(JsonReader d)
	{
		SectionReader e = new SectionReader();
		for (string x = d.ReadString(); x != null; x = d.ReadString())
		{
			if (x == StringTable2.Lookup(-2076744168))
			{
				e.SetWidth(d.ReadIntField());
			}
			else if (x == StringTable2.Lookup(-2076744192))
			{
				e.SetHeight(d.ReadIntField());
			}
			else if (x == StringTable2.Lookup(-2076744140))
			{
				e.SetDepth(d.ReadIntField());
			}
			else if (x == StringTable2.Lookup(-2076744103))
			{
				e.SetStyle(ValuePairReader.Read(d));
			}
			else if (x == StringTable2.Lookup(-2076744123))
			{
				e.SetLayout(bov.amjl(d));
			}
			else
			{
				d.Rewind();
				return e;
			}
		}
		return e;
	}

	internal int GetWidth()
	{
		return width;
	}

	private void SetWidth(int d)
	{
		width = d;
	}

	internal int GetHeight()
	{
		return height;
	}

	private void SetHeight(int d)
	{
		height = d;
	}

	internal int GetDepth()
	{
		return depth;
	}

	private void SetDepth(int d)
	{
		depth = d;
	}

	internal bov GetLayout()
	{
		return layout;
	}

	private void SetLayout(bov d)
	{
		layout = d;
	}

	internal ValuePairReader GetStyle()
	{
		return style;
	}

	private void SetStyle(ValuePairReader d)
	{
		style = d;
	}
}
