/*
 * Builds an EncodedContent, a text key plus a byte buffer, from the fixed tables in LookupTables2.
 * The static constructor registers ten CipherBase prototypes. The private constructor walks one
 * byteTable column per character of the source text, uses ReserveIndex to pick a prototype for
 * that column, and stores a Create(text) instance under the column's third-row byte. BuildPayload
 * then enumerates that dictionary twice, once in BuildKey to collect distinct transformed blocks
 * and once in BuildBytes to fill a buffer two bytes per algorithm. Encode chains construction and
 * BuildPayload.
 */
using System;
using System.Collections.Generic;

internal sealed class CodecPipeline
{
  /// <summary>
  /// Order matters: the indices computed in the constructor point into this list, so reordering it
  /// changes which algorithm each key byte receives.
  /// </summary>
  internal static readonly List<CipherBase> Algorithms;
  /// <summary>
  /// Key byte from byteTable row 2 mapped to the algorithm instance created for that column;
  /// BuildKey and BuildBytes both enumerate its Keys.
  /// </summary>
  private Dictionary<byte, CipherBase> keyAlgorithms;
  /// <summary>
  /// Static, but reassigned from Algorithms.Count on every construction; it is the modulus for the
  /// preferred index and the wrap bound in ReserveIndex.
  /// </summary>
  private static int algorithmCount;
  /// <summary>
  /// Indices already handed out to this instance, so each column prefers an algorithm that no
  /// earlier column has taken.
  /// </summary>
  private readonly List<int> usedIndices = new List<int>();

  static CodecPipeline()
  {
    CodecPipeline.Algorithms = new List<CipherBase>();
    CodecPipeline.Algorithms.Add((CipherBase) new MaskedKeyState(StringTable.Lookup(678451119)));
    CodecPipeline.Algorithms.Add((CipherBase) new MaskedText(StringTable.Lookup(678451073)));
    CodecPipeline.Algorithms.Add((CipherBase) new ByteMaskCipher(StringTable.Lookup(678472900)));
    CodecPipeline.Algorithms.Add((CipherBase) new TextTransform(StringTable.Lookup(678472747)));
    CodecPipeline.Algorithms.Add((CipherBase) new MaskedTextCodec(StringTable.Lookup(678472767)));
    CodecPipeline.Algorithms.Add((CipherBase) new XorCipher(StringTable.Lookup(678451157)));
    CodecPipeline.Algorithms.Add((CipherBase) new XorStringDecoder(StringTable.Lookup(678472707)));
    CodecPipeline.Algorithms.Add((CipherBase) new CipherString(StringTable.Lookup(678472726)));
    CodecPipeline.Algorithms.Add((CipherBase) new TableStringDecoder(StringTable.Lookup(678472804)));
    CodecPipeline.Algorithms.Add((CipherBase) new CodecJ(StringTable.Lookup(678473019)));
  }

  private CodecPipeline(string source)
  {
    this.usedIndices.Clear();
    CodecPipeline.algorithmCount = CodecPipeline.Algorithms.Count;
    string text = source;
    int length = text.Length;
    this.SetKeyAlgorithms(new Dictionary<byte, CipherBase>());
    // The source length sets the number of entries, so byteTable needs at least that many columns.
    // Add throws ArgumentException if two columns share the same row-2 byte.
    for (int index = 0; index < length; ++index)
    {
      int first = LookupTables2.byteTable[0, index];
      int second = LookupTables2.byteTable[1, index];
      // Absolute difference of the first two rows, so the column order of the pair does not affect
      // the result.
      int difference = second > first ? second - first : first - second;
      // difference & (difference - 1) clears the lowest set bit, so the whole expression isolates
      // that bit and tests for an odd difference. For example, 7 gives 1 and takes this branch, 6
      // gives 2, and 0 gives 0.
      if ((difference & ~(difference & difference - 1)) == 1)
      {
        // Odd case: for example, a difference of 13 with ten algorithms prefers index 3.
        int preferred = difference % CodecPipeline.algorithmCount;
        int algorithmIndex = this.ReserveIndex(preferred);
        CipherBase algorithm = CodecPipeline.Algorithms[algorithmIndex];
        this.GetKeyAlgorithms().Add(LookupTables2.byteTable[2, index], algorithm.Create(text));
      }
      else
      {
        // Even case, counted down from 9: a difference of 6 prefers 3, and 0 prefers 9. With ten
        // algorithms the result stays within 0..9.
        int preferred = 9 - difference % CodecPipeline.algorithmCount;
        int algorithmIndex = this.ReserveIndex(preferred);
        CipherBase algorithm = CodecPipeline.Algorithms[algorithmIndex];
        this.GetKeyAlgorithms().Add(LookupTables2.byteTable[2, index], algorithm.Create(text));
      }
    }
  }

  internal CodecPipeline()
    : this(LookupTables2.primaryText)
  {
  }

  internal Dictionary<byte, CipherBase> GetKeyAlgorithms() => this.keyAlgorithms;

  internal void SetKeyAlgorithms(Dictionary<byte, CipherBase> algorithms) => this.keyAlgorithms = algorithms;

  /// <summary>
  /// Probes upward from preferred and wraps to 0 once. If a second wrap is needed because every
  /// index is taken, it gives back preferred. Example: with 3 and 4 used, preferred 3 returns 5.
  /// Once there are more columns than algorithms, indices repeat.
  /// </summary>
  private int ReserveIndex(int preferred)
  {
    int candidate = preferred;
    int wraps = 0;
    while (this.usedIndices.Contains(candidate))
    {
      ++candidate;
      if (candidate >= CodecPipeline.algorithmCount)
      {
        candidate = 0;
        if (wraps != 0)
        {
          candidate = preferred;
          break;
        }
        ++wraps;
      }
    }
    // In the all-taken case this records a duplicate, which is harmless because only Contains is
    // queried.
    this.usedIndices.Add(candidate);
    return candidate;
  }

  /// <summary>
  /// For each algorithm, splits Transform(source) into GetBlockLength-sized blocks and appends each
  /// block not already found anywhere in the key. A block that matches text spanning two earlier
  /// blocks is also skipped. A transformed length that is not a multiple of the block length makes
  /// Substring throw.
  /// </summary>
  private string BuildKey(string source, int maxLength)
  {
    string key = string.Empty;
    foreach (byte algorithmKey in (IEnumerable<byte>) this.GetKeyAlgorithms().Keys)
    {
      CipherBase algorithm = this.GetKeyAlgorithms()[algorithmKey];
      for (string remaining = algorithm.Transform(source); !string.IsNullOrEmpty(remaining); remaining = remaining.Remove(0, algorithm.GetBlockLength()))
      {
        string block = remaining.Substring(0, algorithm.GetBlockLength());
        if (!key.Contains(block))
          key += block;
      }
    }
    // Trims one character per pass, from the front when the length is even and from the end when
    // it is odd. Example: length 7 trimmed to 4 drops the last, then the first, then the last
    // character.
    for (; key.Length > maxLength; key = key.Length % 2 == 0 ? key.Remove(0, 1) : key.Remove(key.Length - 1, 1))
      ;
    return key;
  }

  /// <summary>
  /// Cycles through the algorithms, writing two bytes per algorithm from the same character
  /// position, until fewer than two slots remain. With an odd size the final byte stays 0. Size
  /// must be at least 2, or the first pair writes out of range.
  /// </summary>
  private byte[] BuildBytes(string source, int size)
  {
    int byteIndex = 0;
    int charIndex = 0;
    byte[] bytes = new byte[size];
    do
    {
      foreach (byte algorithmKey in (IEnumerable<byte>) this.GetKeyAlgorithms().Keys)
      {
        CipherBase algorithm = this.GetKeyAlgorithms()[algorithmKey];
        bytes[byteIndex] = algorithm.GetFirstByte(source, charIndex);
        bytes[byteIndex + 1] = algorithm.GetSecondByte(source, charIndex);
        ++charIndex;
        // Wraps when reaching source.Length - 1, so the last character is never used as a start
        // position.
        charIndex = charIndex < source.Length - 1 ? charIndex : 0;
        byteIndex += 2;
        // Stops mid-enumeration so the next pair cannot index past the end of the buffer.
        if (byteIndex >= size - 1)
          break;
      }
    }
    while (byteIndex < size - 1);
    return bytes;
  }

  internal EncodedContent BuildPayload()
  {
    EncodedContent content = new EncodedContent();
    content.SetText(this.BuildKey(LookupTables2.secondaryText, LookupTables2.bufferSize));
    content.SetData(this.BuildBytes(LookupTables2.secondaryText, LookupTables2.blockSize));
    return content;
  }

  /// <summary>
  /// Each call builds a fresh pipeline, so usedIndices never carries over between encodings.
  /// </summary>
  internal static EncodedContent Encode() => new CodecPipeline().BuildPayload();
}
