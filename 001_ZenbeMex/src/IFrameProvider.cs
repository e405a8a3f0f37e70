/// <summary>
/// Single parameterless method that returns a Bitmap2.
/// </summary>
internal interface IFrameProvider
{
	Bitmap2 GetFrame();
}
