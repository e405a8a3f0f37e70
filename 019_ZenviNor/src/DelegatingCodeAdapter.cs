/// <summary>
/// Forwards revision and flag reads to the owner, and encodes true as 0 and false as 3.
/// </summary>
internal sealed class DelegatingCodeAdapter : OwnedObjectBase
{
	public override int GetRevision()
	{
		return GetOwner().ReadCount();
	}
	public override bool ReadFlag()
	{
		return GetOwner().ReadBit();
	}
	public override byte EncodeFlag(bool flag)
	{
		return flag ? (byte)0 : (byte)3;
	}
}
