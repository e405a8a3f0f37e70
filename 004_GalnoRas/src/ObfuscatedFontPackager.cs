using System;
using System.IO;

internal static class ObfuscatedFontPackager
{
	/// <summary>
	/// Packages the font as an obfuscated font part
	/// </summary>
	/// <param name="obfuscatedFont">The obfuscatedFont<see cref="FontCacheBase"/></param>
	/// <param name="fontName">The fontName<see cref="string"/></param>
	/// <returns>The <see cref="PackagePart"/></returns>
	public static PackagePart PackageFont(FontCacheBase obfuscatedFont, string fontName)
	{
		byte[] fontData = null;
		using (MemoryStream stream = new MemoryStream())
		{
			obfuscatedFont.SaveToStream(stream);
			byte[] buffer = StreamUtils.ReadAllBytes(stream);

			fontData = buffer;
		}

		return PackageFont(fontData, fontName);
	}

	private static PackagePart PackageFont(byte[] fontData, string fontName)
	{
		// The byte array is changed in place and the same array is returned.
		var embeddedFontData = Obfuscate(fontData, fontName);
		var result = new PackagePart(fontName, "application/vnd.ms-package.obfuscated-opentype");
		result.GetStream().Write(embeddedFontData, 0, embeddedFontData.Length);
		return result;
	}

	private static byte[] Obfuscate(byte[] fontData, string fontName)
	{
		var guidBytes = GetGuidBytes(fontName);
		// XOR first 32 bytes with the file GUID bytes
		for (var i = 0; i < 32; i++)
		{
			// The key is read from its last byte backwards; with a 16-byte GUID, i=0 and i=16 both
			// use the last byte. The font must be at least 32 bytes long.
			var j = guidBytes.Length - (i % guidBytes.Length) - 1;
			fontData[i] ^= guidBytes[j];
		}

		return fontData;
	}

	private static byte[] GetGuidBytes(string fontName)
	{
		// The file name without extension must parse as a GUID, or the Guid constructor throws
		// FormatException.
		return ArrayComparer.ToByteArray(new Guid(Path.GetFileNameWithoutExtension(fontName)));
	}
}
