/// <summary>
/// Holds text-frame settings read from a binary record: flags, start and end borders, top and
/// bottom spacing, line spacing and alignment. ReadFrom reads 13 values in a fixed order, keeping
/// seven and discarding six. Clone copies the seven kept values into a new instance, and the
/// HasFlag methods each test one bit of the flags.
/// </summary>
internal sealed class TextFrameData
{
	private qsb startBorder;
	private qsb endBorder;
	private ugg flags;
	/// <summary>
	/// These defaults apply only to instances created directly; ReadFrom overwrites them along with
	/// every other stored field.
	/// </summary>
	private float spaceTop = 0.16666667F;
	private float spaceBottom = 0.16666667F;
	private float lineSpacing = 1.03F;
	private sw alignment = sw.Latn;

	public TextFrameData()
	{
	}

	/// <summary>
	/// The read order is the record layout. Reads without assignment are skipped fields that must
	/// still be consumed so the later fields line up; dropping one would shift every value after
	/// it.
	/// </summary>
	public static TextFrameData ReadFrom(BinaryInput input)
	{
		TextFrameData data = new TextFrameData();
		input.ReadInt32();
		data.flags = (ugg)input.ReadUInt32();
		input.ReadInt32();
		data.startBorder = (qsb)input.ReadInt32();
		data.endBorder = (qsb)input.ReadInt32();
		input.ReadInt32();
		input.ReadInt32();
		input.ReadSingle();
		input.ReadInt32();
		data.spaceTop = input.ReadSingle();
		data.spaceBottom = input.ReadSingle();
		data.lineSpacing = input.ReadSingle();
		data.alignment = (sw)input.ReadInt32();
		return data;
	}

	public TextFrameData Clone()
	{
		return new TextFrameData
		{
			flags = GetFlags(),
			startBorder = GetStartBorder(),
			endBorder = GetEndBorder(),
			spaceTop = GetSpaceTop(),
			spaceBottom = GetSpaceBottom(),
			lineSpacing = GetLineSpacing(),
			alignment = GetAlignment(),
		};
	}

	public qsb GetStartBorder()
	{
		return startBorder;
	}

	public void SetStartBorder(qsb value)
	{
		startBorder = value;
		return;
	}

	public qsb GetEndBorder()
	{
		return endBorder;
	}

	public void SetEndBorder(qsb value)
	{
		endBorder = value;
		return;
	}

	public float GetSpaceTop()
	{
		return spaceTop;
	}

	public void SetSpaceTop(float value)
	{
		spaceTop = value;
		return;
	}

	public float GetSpaceBottom()
	{
		return spaceBottom;
	}

	public void SetSpaceBottom(float value)
	{
		spaceBottom = value;
		return;
	}

	public float GetLineSpacing()
	{
		return lineSpacing;
	}

	public void SetLineSpacing(float value)
	{
		lineSpacing = value;
		return;
	}

	public sw GetAlignment()
	{
		return alignment;
	}

	public void SetAlignment(sw value)
	{
		alignment = value;
		return;
	}

	public ugg GetFlags()
	{
		return flags;
	}

	public void SetFlags(ugg value)
	{
		flags = value;
		return;
	}

	/// <summary>
	/// Each HasFlag method tests one bit: 1, 2, 2048, 4096, 8192 or 16384. For example, flags of
	/// 4097 (4096 plus 1) make only HasFlag1 and HasFlag4096 return true.
	/// </summary>
	public bool HasFlag1()
	{
		return (flags & (ugg)1) != 0;
	}

	public bool HasFlag2()
	{
		return (flags & (ugg)2) != 0;
	}

	public bool HasFlag2048()
	{
		return (flags & (ugg)2048) != 0;
	}

	public bool HasFlag4096()
	{
		return (flags & (ugg)4096) != 0;
	}

	public bool HasFlag8192()
	{
		return (flags & (ugg)8192) != 0;
	}

	public bool HasFlag16384()
	{
		return (flags & (ugg)16384) != 0;
	}
}
