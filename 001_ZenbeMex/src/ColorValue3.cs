/*
 * Keeps a width and height alongside the size, baseline and data that the cmc base constructor
 * takes, where data is either a byte array or a pointer. Both public constructors check the two
 * values against astg() and asth() and throw before storing them. Two shared instances are exposed
 * through Empty and Default.
 */
using System;

internal sealed class ColorValue3 : cmc {
	private readonly int width;
	private readonly int height;
	private ColorValue3() {
	}

	public ColorValue3(int width, int height, int size, int baseline, byte[] data) : base(size, baseline, data) {
		// The base constructor has already run by this point, so a width of -1 or exactly astg()
		// throws after the base has taken its data.
		if (width < 0 || width >= astg()) {
			throw new ArgumentOutOfRangeException();
		}

		if (height < 0 || height >= asth()) {
			throw new ArgumentOutOfRangeException();
		}

		this.width = width;
		this.height = height;
	}
	public ColorValue3(int width, int height, int size, int baseline, IntPtr pointer) : base(size, baseline, pointer) {
		if (width < 0 || width >= astg()) {
			throw new ArgumentOutOfRangeException();
		}

		if (height < 0 || height >= asth()) {
			throw new ArgumentOutOfRangeException();
		}

		this.width = width;
		this.height = height;
	}

	internal int GetWidth() {
		return width;
	}

	internal int GetHeight() {
		return height;
	}

	private static readonly ColorValue3 emptyInstance = new ColorValue3();
	/// <summary>
	/// Built with width 0, height 0, size 16, baseline 16 and a zero-filled 1024-byte buffer, so it
	/// passes through the same range checks as caller-built values.
	/// </summary>
	private static readonly ColorValue3 defaultInstance = new ColorValue3(0, 0, 16, 16, new byte[1024]);

	public static ColorValue3 Empty() {
		return emptyInstance;
	}

	public static ColorValue3 Default() {
		return defaultInstance;
	}
}
