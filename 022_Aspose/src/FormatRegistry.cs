/*
 * Picks the chunk handler for a stream by probing a fixed list of handlers built once in the
 * static constructor. Order matters: DetectFormat returns the first handler whose MatchesChunkType
 * accepts the stream, so an earlier handler wins over any later one that would also match.
 */
using System;
using System.Collections.Generic;

internal static class FormatRegistry
{
  private static readonly List<PngChunk> Handlers;

  static FormatRegistry()
  {
    FormatRegistry.Handlers = new List<PngChunk>();
    FormatRegistry.Handlers.Add(new FormatHandler01());
    FormatRegistry.Handlers.Add(new CompressedTextChunk());
    FormatRegistry.Handlers.Add(new ImageDataChunkFactory());
    FormatRegistry.Handlers.Add(new FormatHandler04());
    FormatRegistry.Handlers.Add(new ModelFactory());
    FormatRegistry.Handlers.Add(new PngHeaderChunkParser());
    FormatRegistry.Handlers.Add(new BezierShapeFactory());
    FormatRegistry.Handlers.Add(new UInt16ArrayReader());
    FormatRegistry.Handlers.Add(new PalettePngChunk());
    FormatRegistry.Handlers.Add(new FormatHandler10());
    FormatRegistry.Handlers.Add(new DefaultFactory2());
    FormatRegistry.Handlers.Add(new NullTerminatedNameReader());
    FormatRegistry.Handlers.Add(new TimeResourceLoader());
    FormatRegistry.Handlers.Add(new FormatHandler14());
    FormatRegistry.Handlers.Add(new FormatHandler15());
  }

  public static PngChunk DetectFormat(BigEndianStream source)
  {
    PngChunk result = null;
    BigEndianStream stream = new BigEndianStream(source.Stream);
    try
    {
      for (int index = 0; index < FormatRegistry.Handlers.Count; ++index)
      {
        // Rewinds before each probe so every handler reads from the start, however much the
        // previous probe consumed.
        stream.SeekBegin();
        PngChunk handler = FormatRegistry.Handlers[index];
        if (handler.MatchesChunkType(stream))
        {
          result = handler;
          break;
        }
      }
      // Leaves the stream rewound for the caller, also when nothing matched and null is returned.
      stream.SeekBegin();
    }
    finally
    {
      ((IDisposable) stream).Dispose();
    }
    return result;
  }
}
