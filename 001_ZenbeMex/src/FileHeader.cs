/// <summary>
/// Holds header fields read from a byte array and decodes bit fields of Flags. Parse returns null
/// for fewer than 36 bytes. Otherwise, after an initial eoiy(4) call, it reads Flags, the five
/// values Width through Rotation and the four bounds values, in that order.
/// </summary>
internal sealed class FileHeader {
	internal uint Flags;

	internal int Width;

	internal int Height;

	internal int Reserved1;

	internal int Reserved2;

	internal int Rotation;

	internal int Left;

	internal int Top;

	internal int Right;

	internal int Bottom;

	public FileHeader()
	{
	}

	internal static FileHeader Parse(byte[] data)
	{
		if (data.Length < 36)
		{
			return null;
		}
		vmh reader = new vmh(data);
		reader.eoiy(4);
		return new FileHeader
		{
			Flags = reader.eojc(),
			Width = reader.eoiy(),
			Height = reader.eoiy(),
			Reserved1 = reader.eoiy(),
			Reserved2 = reader.eoiy(),
			Rotation = reader.eoiy(),
			Left = reader.eojb(),
			Top = reader.eojb(),
			Right = reader.eojb(),
			Bottom = reader.eojb()
		};
	}

	internal bool IsVisible()
	{
		return (Flags & 1u) != 0u;
	}

	internal int GetKind()
	{
		// Bits 3–4, with a raw 2 turned into 3, so results are 0, 1 or 3: Flags 0x10 gives a raw
		// 2, returned as 3.
		int kind = (int)(Flags >> 3 & 3);
		if (kind != 2)
		{
			return kind;
		}
		return 3;
	}

	internal int GetLevel()
	{
		return (int)(Flags >> 5 & 7);
	}

	internal int GetMode()
	{
		return (int)(Flags >> 8 & 3);
	}

	internal int GetStyle()
	{
		return (int)(Flags >> 10 & 7);
	}

	internal int GetAlignment()
	{
		return (int)(Flags >> 21 & 7);
	}

	internal bool IsDisplayable()
	{
		// True only when bit 0 is clear and the value in bits 21–23 isn't 1.
		return !IsVisible() && GetAlignment() != 1;
	}
}
