/// <summary>
/// Lets an object receive a rectangle as its bounds through a single setter.
/// </summary>
internal interface IBoundsAware
{
	void SetBounds(ZenviNor.Rectangle rr);
}
