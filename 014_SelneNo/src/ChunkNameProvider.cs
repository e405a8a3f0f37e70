/// <summary>
/// Returns one fixed StringTable string as its type key; nothing more.
/// </summary>
[Label]
internal sealed class ChunkNameProvider : CadValueBase
{
	public ChunkNameProvider()
	{
	}

	public override string GetTypeKey()
	{
		return StringTable.GetString(1522664147);
	}
}
