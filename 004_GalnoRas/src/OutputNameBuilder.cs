/*
 * Builds short parts of output names from a page number and an extension, rejecting empty
 * extensions and page numbers that are not positive.
 */
using System;

internal sealed class OutputNameBuilder
{
	public static string GetDefaultExtension()
	{
		return "i";
	}

	public static string FormatExtension(string extension)
	{
		if (string.IsNullOrEmpty(extension))
		{
			throw new ArgumentException("Not null and not empty empty string is expected.", "extension");
		}
		// No separator is added: 'png' becomes 'fpng'.
		return string.Format("f{0}", extension);
	}

	public static string FormatPageFileName(int pageNumber, string extension)
	{
		if (pageNumber <= 0)
		{
			throw new ArgumentException("The number greater than zero is expected.", "pageNumber");
		}
		if (string.IsNullOrEmpty(extension))
		{
			throw new ArgumentException("Not null and not empty empty string is expected.", "extension");
		}
		// Page 3 with '.png' gives 'p3.png'.
		return string.Format("p{0}{1}", pageNumber, extension);
	}
}
