/*
 * Builds a 16 by 16 DefaultDrawingStyleBuilder whose mask data comes from one of six static byte
 * tables chosen by level. The optional color becomes its brush, and the one-argument overload
 * passes null.
 */
using System;

internal sealed class KeyedCipherFactory {
	public static readonly byte[] KeyTable1;

	public static readonly byte[] KeyTable2;

	public static readonly byte[] KeyTable3;

	public static readonly byte[] KeyTable4;

	public static readonly byte[] KeyTable5;

	public static readonly byte[] KeyTable6;

	public static DefaultDrawingStyleBuilder CreateCipher(int level) {
		return Build(level, null);
	}

	public static DefaultDrawingStyleBuilder CreateCipher(int level, Color5 color) {
		return Build(level, color);
	}

	private static DefaultDrawingStyleBuilder Build(int level, Color5 color) {
		byte[] source = null;
		// Every level maps to a table: 1 or below uses the first, 2 to 5 each have their own, and
		// 6 or above uses the last.
		if (level <= 1) {
			source = KeyTable1;
		} else if (level == 2) {
			source = KeyTable2;
		} else if (level == 3) {
			source = KeyTable3;
		} else if (level == 4) {
			source = KeyTable4;
		} else if (level == 5) {
			source = KeyTable5;
		} else if (level >= 6) {
			source = KeyTable6;
		}
		// Copies the table so the builder owns its mask data and cannot change the shared static
		// table through it.
		byte[] data = new byte[source.Length];
		Array.Copy(source, 0, data, 0, source.Length);
		DefaultDrawingStyleBuilder builder = new DefaultDrawingStyleBuilder(level);
		builder.SetWidth(16);
		builder.SetHeight(16);
		builder.SetMaskData(data);
		builder.SetBrush(color);
		return builder;
	}
}
