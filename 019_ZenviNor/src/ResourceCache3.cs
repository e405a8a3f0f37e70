/*
 * Builds and caches 8x8 PNG images of two-colour hatch patterns. The static constructor loads an
 * embedded table with 8 bytes per pattern. GetCachedBytes keys the cache on pattern index plus
 * both colours' ARGB values, and builds an image only on a miss.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class ResourceCache3
{
	private static readonly byte[] patternData;

	private static readonly Hashtable cache;

	private static readonly object syncRoot;

	static ResourceCache3()
	{
		ResourceCache3.cache = new Hashtable();
		ResourceCache3.syncRoot = new object();
		using (Stream manifestResourceStream = RuntimeHelper.LoadEmbeddedResource(ResourceStrings2.GetString(-923703827)))
		{
			ResourceCache3.patternData = new byte[(int)manifestResourceStream.Length];
			manifestResourceStream.Read(ResourceCache3.patternData, 0, ResourceCache3.patternData.Length);
		}
	}

	public static byte[] GetCachedBytes(HatchEntityAdapter ascii85data)
	{
		string key = ResourceCache3.GetCacheKey(ascii85data);
		object obj = ResourceCache3.syncRoot;
		byte[] array;
		lock (obj)
		{
			array = (byte[])ResourceCache3.cache[key];
		}
		// A miss is checked again under the lock, so concurrent callers for one key build the
		// image only once. Every caller then gets the same array instance, which must not be
		// modified.
		if (array == null)
		{
			object obj2 = ResourceCache3.syncRoot;
			lock (obj2)
			{
				array = (byte[])ResourceCache3.cache[key];
				if (array == null)
				{
					array = ResourceCache3.CreatePatternImage(ascii85data);
					ResourceCache3.cache[key] = array;
				}
			}
		}
		return array;
	}

	private static byte[] CreatePatternImage(HatchEntityAdapter ascii85data)
	{
		byte[] array = new byte[8];
		// Pattern n uses bytes n*8 through n*8+7, e.g. pattern 3 reads bytes 24 to 31.
		Array.Copy(ResourceCache3.patternData, (int)ascii85data.GetPattern() * 8, array, 0, 8);
		using (ImageBuffer image = new ImageBuffer(8, 8))
		{
			for (int i = 0; i < 8; i++)
			{
				for (int j = 0; j < 8; j++)
				{
					// Bit 7 of a row byte maps to column 0, and a set bit takes the secondary
					// colour, e.g. a row byte of 129 colours columns 0 and 7.
					ArgbColor3 color = (((int)array[i] & 128 >> j) > 0) ? ascii85data.GetSecondaryBoundary() : ascii85data.GetPrimaryBoundary();
					// Rows are drawn bottom-up, so data row 0 lands at y=7.
					image.SetPixel(j, 7 - i, color);
				}
			}
			MemoryStream memoryStream = new MemoryStream();
			image.Save(memoryStream, ImageFormat.Png);
			byte[] result = BinaryUtil.ReadStreamBytes(memoryStream);
			return result;
		}
	}

	private static string GetCacheKey(HatchEntityAdapter ascii85data)
	{
		return string.Format(ResourceStrings2.GetString(-923703849), ascii85data.GetPattern(), ascii85data.GetPrimaryBoundary().ToArgb(), ascii85data.GetSecondaryBoundary().ToArgb());
	}
}
