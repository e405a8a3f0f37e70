/*
 * Decodes a byte array as ASCII after replacing each byte outside 32 to 126 with a space, so the
 * string has one character per input byte.
 */
using System;
using System.Text;
using ZenviNor.FileFormats.VisioDrawing.Core;
using ZenviNor.Sources;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.System.Drawing;
using ZenviNor.FileFormats.STL;
using ZenviNor.FileFormats.Cdr.Binary;
using ZenviNor.FileFormats.Psd.Blocks.Chunks;
using ZenviNor.FileFormats.Psd.Infrastructure;
using P = ZenviNor.PatternsOptions;
using Size = ZenviNor.Size;


internal sealed class AsciiSanitizer2 : IBinaryStringParser
{
    public bool TryDecode(byte[] a, out String b)
	{
		byte[] c;
		int g;
		System.Text.ASCIIEncoding i;
		b = String.Empty;
		if (a == null)
			return false;
		
		c = new byte[a.Length];
		g = 0;
		while (g < a.Length)
		{
			// Example: bytes 72, 10, 200 become 72, 32, 32, so tabs, line breaks and high bytes
			// all read as spaces.
			c[g] = (byte)(((a[g] >= 32) && (a[g] <= 126)) ? a[g] : (byte)' ');
			g++;
		}
		
		i = new System.Text.ASCIIEncoding();
		b = i.GetString(c);
		return true;
	}
}
