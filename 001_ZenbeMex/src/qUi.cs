/// <summary>
/// A span whose KUiiFvK returns the parent's OU5iFz capped at Ru.C(143.5), or 0 when there is no
/// parent.
/// </summary>
internal sealed class qUi : PUi
{
	internal qUi()
		: base(9244)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int KUiiFvK()
	{
		int available = ((OU5iFg() != null) ? OU5iFg().OU5iFz() : 0);
		int limit = Ru.C(143.5);
		return System.Math.Min(available, limit);
	}

	internal override KUi KUiiFL3()
	{
		KUi copy = new qUi();
		KUiiFsK(copy);
		return copy;
	}
}
