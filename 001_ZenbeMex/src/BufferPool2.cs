/// <summary>
/// Element collection of BorderSettings2 items that adds nothing beyond its base class.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal sealed class BufferPool2 : ElementCollectionBase<BorderSettings2>
{
	public BufferPool2()
	{
	}
}
