/*
 * Keeps a list of Base64StreamWriter2 wrappers and returns each new stream's index inside a
 * NamedCount.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class StreamRegistry
{
  private readonly List<Base64StreamWriter2> streams = new List<Base64StreamWriter2>();

  public List<Base64StreamWriter2> GetStreams() => this.streams;

  public CommandContext OpenStream(byte[] a)
  {
    // A byte array is wrapped in a MemoryStream; null throws ArgumentNullException.
    return a != null ? this.OpenStream((Stream) new MemoryStream(a)) : throw new ArgumentNullException(StringTable.GetString(1522697059));
  }

  public CommandContext OpenStream(Stream a)
  {
    if (a == null)
      throw new ArgumentNullException(StringTable.GetString(1522697044));
    int num = this.Register(a);
    return new NamedCount(StringTable.GetString(1522697049), num);
  }

  private int Register(Stream a)
  {
    this.GetStreams().Add(new Base64StreamWriter2(a));
    // Zero-based index of the wrapper just added; for example, the third registered stream gets 2.
    return this.GetStreams().Count - 1;
  }
}
