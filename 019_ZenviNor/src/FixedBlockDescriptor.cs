/// <summary>
/// Number decoder with type code 8, base 64 and limit 191; TryMatch returns a fresh instance only
/// when asked for that code.
/// </summary>
internal sealed class FixedBlockDescriptor : NumberDecoder
{
	internal override int GetTypeCode()
	{
		return 8;
	}

	protected override int GetBase()
	{
		return 64;
	}

	protected override byte GetLimit()
	{
		return 191;
	}

	protected override bool TryMatch(int typeCode, out NumberDecoder descriptor)
	{
		descriptor = null;
		if (typeCode == GetTypeCode())
		{
			descriptor = new FixedBlockDescriptor();
			return true;
		}
		return false;
	}
}
