/*
 * Image loader whose CanLoad probe takes the same stream and options as Load.
 */
using ZenviNor;

#nullable disable
internal interface IImageLoader2
{
  Image Load(StreamContainer stream, LoadOptions options);

  bool CanLoad(StreamContainer stream, LoadOptions options);
}
