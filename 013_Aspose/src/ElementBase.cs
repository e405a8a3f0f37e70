/// <summary>
/// Abstract BoxRecord subtype that adds nothing; its protected constructor passes a source record
/// to the base.
/// </summary>
internal abstract class ElementBase : BoxRecord
{
	internal ElementBase()
	{
	}

	protected ElementBase(BoxRecord source) : base(source)
	{
	}
}
