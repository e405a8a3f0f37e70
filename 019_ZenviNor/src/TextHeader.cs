/// <summary>
/// Holds three short codes and an owning image block, and decides validity by comparing the
/// inherited flags with a number taken from the link.
/// </summary>
internal sealed class TextHeader : DimensionStyleData
{
	private short firstCode;
	private short secondCode;
	private short thirdCode;
	private ImageBlock owner;

	internal short GetFirstCode2()
	{
		return firstCode;
	}

	internal void SetFirstCode2(short value)
	{
		firstCode = value;
	}

	internal short GetSecondCode2()
	{
		return secondCode;
	}

	internal void SetSecondCode2(short value)
	{
		secondCode = value;
	}

	internal short GetThirdCode2()
	{
		return thirdCode;
	}

	internal void SetThirdCode2(short value)
	{
		thirdCode = value;
	}

	internal ImageBlock GetOwner()
	{
		return owner;
	}

	internal void SetOwner(ImageBlock value)
	{
		owner = value;
	}

	internal bool IsValid()
	{
		// The upper byte of the link's low 16 bits plus 3 is the value that means invalid; for
		// example, link 0x0500 gives 5 + 3 = 8, so flags of 8 return false.
		return (long)GetFlags() != ((ushort)GetLink() >> 8) + 3;
	}
}
