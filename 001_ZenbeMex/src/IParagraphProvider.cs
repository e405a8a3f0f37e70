/// <summary>
/// Contract with one method that returns a Bitmap2 instance.
/// </summary>
internal interface IParagraphProvider
{
  Bitmap2 GetBitmap();
}
