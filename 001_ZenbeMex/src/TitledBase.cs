/// <summary>
/// Abstract selector that passes its tag, false, null and ArrayHelper3.ejkt to FilteredSelector.
/// </summary>
internal abstract class TitledBase : FilteredSelector
{

	protected TitledBase(string tag) : base(tag, false, null, ArrayHelper3.ejkt)
	{
	}
}
