/*
 * Accepts a TransformMatrix through its single Accept method.
 */
#nullable disable
internal interface IProcessor
{
  void Accept(TransformMatrix matrix);
}
