/// <summary>
/// Chooses a pixel reader from which of the keys -1, -2 and -3 the dictionary holds and whether
/// source.elud() returns an item. Key -1 selects the masked readers, and -2 takes precedence over
/// -3 for a plain SampleSource. The base GetArgb returns 0xFF000000, which is opaque black in ARGB,
/// for every pixel.
/// </summary>
internal class DataReaderFactory
{
	public static DataReaderFactory CreateForData(ImageSource source, System.Collections.Generic.Dictionary<int, byte[]> data)
	{
		bool hasMask = data.ContainsKey(-1);
		PlotItemBase plotItem = source.elud();
		if (plotItem != null)
		{
			if (data.ContainsKey(-2) && !data.ContainsKey(-3))
			{
				if (hasMask)
				{
					return new MaskSampler(data[-1], data[-2], plotItem);
				}
				if (!data.ContainsKey(-3))
				{
					return new SampleSource(data[-2], plotItem);
				}
			}
			if (data.ContainsKey(-3))
			{
				if (hasMask)
				{
					if (data.ContainsKey(-2))
					{
						return new TransparentColorKeyFilter(data[-1], data[-2], data[-3], plotItem);
					}
					return new MaskSampler(data[-1], data[-3], plotItem);
				}
				if (data.ContainsKey(-2))
				{
					return new SampleSource(data[-2], plotItem);
				}
				return new SampleSource(data[-3], plotItem);
			}
		}
		if (hasMask)
		{
			return new ByteBufferReader3(data[-1]);
		}
		return new DataReaderFactory();
	}

	public virtual int GetArgb(int x, int y, int index)
	{
		return -16777216;
	}
}
