/// <summary>
/// Contract that hands out char buffers by length and takes them back.
/// </summary>
internal interface ITextBuffer2
{
  char[] GetBuffer(int length);

  void ReleaseBuffer(char[] buffer);
}
