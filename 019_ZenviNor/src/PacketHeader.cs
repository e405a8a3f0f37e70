/// <summary>
/// Plain holder for a ParameterMode link table, eight unsigned 16-bit words and an ImageBlock. Each
/// getter returns the stored value and each setter overwrites it, with no checks, conversion or
/// side effects. Until set, the words read as 0 and the reference fields read as null. Nothing here
/// ties the words to each other, so any meaning or order between them rests with the code that
/// fills them.
/// </summary>
internal sealed class PacketHeader : ShapeRecord5
{
	private ParameterMode linkTable;

	private ushort word1;

	private ushort word2;

	private ushort word3;

	private ushort word4;

	private ushort word5;

	private ushort word6;

	private ushort word7;

	private ushort word8;

	private ImageBlock extra;

	internal ParameterMode GetLinkTable()
	{
		return linkTable;
	}

	internal void SetLinkTable(ParameterMode value)
	{
		linkTable = value;
	}

	internal ushort GetWord1()
	{
		return word1;
	}

	internal void SetWord1(ushort value)
	{
		word1 = value;
	}

	internal ushort GetWord2()
	{
		return word2;
	}

	internal void SetWord2(ushort value)
	{
		word2 = value;
	}

	internal ushort GetWord3()
	{
		return word3;
	}

	internal void SetWord3(ushort value)
	{
		word3 = value;
	}

	internal ushort GetWord4()
	{
		return word4;
	}

	internal void SetWord4(ushort value)
	{
		word4 = value;
	}

	internal ushort GetWord5()
	{
		return word5;
	}

	internal void SetWord5(ushort value)
	{
		word5 = value;
	}

	internal ushort GetWord6()
	{
		return word6;
	}

	internal void SetWord6(ushort value)
	{
		word6 = value;
	}

	internal ushort GetWord7()
	{
		return word7;
	}

	internal void SetWord7(ushort value)
	{
		word7 = value;
	}

	internal ushort GetWord8()
	{
		return word8;
	}

	internal void SetWord8(ushort value)
	{
		word8 = value;
	}

	internal ImageBlock GetExtra()
	{
		return extra;
	}

	internal void SetExtra(ImageBlock value)
	{
		extra = value;
	}
}
