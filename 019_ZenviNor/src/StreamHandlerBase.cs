/*
 * Abstract base that keeps the given stream for subclasses, which report format info and handle
 * appearances.
 */
using System.IO;

internal abstract class StreamHandlerBase
{
  protected readonly Stream baseStream;

  public abstract DrawableElement GetFormatInfo();

  public abstract bool CanHandle(EntityAppearance appearance);

  public StreamHandlerBase(Stream stream) => this.baseStream = stream;
}
