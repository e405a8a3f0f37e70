/// <summary>
/// Builds new ColorPair objects, one or an array, whose two members are each rebuilt through
/// Color2.d from the source pair's values. A null source, single or array, returns null.
/// </summary>
internal static class CopyHelpers
{
	public static ColorPair DeepCopy(ColorPair source)
	{
		ColorPair copy = null;
		if (source != null)
		{
			copy = new ColorPair();
			copy.d(Color2.d(source.d().jxc()));
			copy.v(Color2.d(source.v().jxc()));
		}
		return copy;
	}

	public static ColorPair[] DeepCopy(ColorPair[] source)
	{
		ColorPair[] copies = null;
		if (source != null)
		{
			copies = new ColorPair[source.Length];
			for (int i = 0; i < copies.Length; i++)
			{
				ColorPair item = source[i];
				ColorPair copy = new ColorPair();
				copy.d(Color2.d(item.d().jxc()));
				copy.v(Color2.d(item.v().jxc()));
				copies[i] = copy;
			}
		}
		return copies;
	}

}
