/// <summary>
/// A label whose aywx text is set from one fixed pooled string when it is constructed.
/// </summary>
sealed class DefaultLabel2 : LabelBase
{
	public DefaultLabel2()
	{
		aywx = StringPool.Lookup(-187954247);
	}
}
