/*
 * Adds an image to a collection under a unique name. If the same object is already there, its name
 * is returned; otherwise the image is renamed to the first unused Im0, Im1 and so on (Im2 when Im0
 * and Im1 exist), then added.
 */
using System.Globalization;
using DraneZo;

internal static class ImageNameHelper
{
	public static string AddUniqueImage(XImageCollection images, XImage image)
	{
		foreach (XImage item in images)
		{
			if (item.IsTheSameObject(image))
			{
				return item.Name;
			}
		}
		int i = 0;
		while (true)
		{
			string text = string.Concat("Im", i.ToString(CultureInfo.InvariantCulture));
			if (!ContainsName(images.Names, text))
			{
				image.Rename(text);
				images.Add(image);
				return text;
			}
			i++;
		}
	}

	private static bool ContainsName(string[] names, string name)
	{
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i] == name)
			{
				return true;
			}
		}
		return false;
	}
}
