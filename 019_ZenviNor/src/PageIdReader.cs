/// <summary>
/// CheckLayoutReady passes a fetched id on only when the fetch succeeds and the id is non-negative;
/// TryStore pairs each id with a new FloatBlockDecoder.
/// </summary>
internal sealed class PageIdReader : BaseIdHandler
{
	protected override bool CheckLayoutReady()
	{
		if (!dlwn().bktt(out var id))
		{
			return false;
		}
		if (id < 0)
		{
			return false;
		}
		dlwh().ehhp(id);
		return true;
	}

	protected override bool TryStore(int id)
	{
		return dlwk(id, new FloatBlockDecoder());
	}
}
