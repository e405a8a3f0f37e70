using System;
using System.Collections.Generic;
using System.Text;

internal sealed class BoundaryFinder
{
  private int startIndex;
  private int endIndex;
  public BoundaryFinder(string d, string e, string[] x = null)
  {
    this.startMarker = Encoding.UTF8.GetBytes(d);
    this.endMarker = Encoding.UTF8.GetBytes(e);
    if (x != null)
    {
      foreach (var f in x)
      {
        this.requiredMarkers.Add(Encoding.UTF8.GetBytes(f));
      }
    }
    SetStartIndex(-1);
  }

  /// <summary>
  /// Clears EndIndex first, so a failed call leaves it at -1. Every required marker must follow the
  /// start marker, with no end marker between them.
  /// </summary>
  public bool Find(byte[] d, int e)
  {
    SetEndIndex(-1);
    SetStartIndex(IndexOf(d, this.startMarker, e));
    if (StartIndex() == -1)
    {
      return false;
    }

    foreach (byte[] y in this.requiredMarkers)
    {
      int z = IndexOf(d, y, StartIndex() + this.startMarker.Length);
      if (z == -1)
      {
        return false;
      }
      // A required marker found only past an end marker rejects the whole match.
      if (IndexOf(d, this.endMarker, StartIndex() + this.startMarker.Length, z) != -1)
      {
        return false;
      }
    }
    SetEndIndex(IndexOf(d, this.endMarker, StartIndex() + this.startMarker.Length));
    return true;
  }

  public bool FindEnd(byte[] d, int e)
  {
    SetEndIndex(IndexOf(d, this.endMarker, e));
    return (EndIndex() != -1);
  }

  /// <summary>
  /// A finder with a match counts as earlier than one without a match. Two unmatched finders give
  /// false.
  /// </summary>
  public bool IsBefore(BoundaryFinder d)
  {
    if (d == null || d.StartIndex() == -1)
    {
      return (StartIndex() != -1);
    }
    if (StartIndex() == -1)
    {
      return false;
    }
    return (StartIndex() < d.StartIndex());
  }

  private static int IndexOf(byte[] d, byte[] e, int x)
  {
    return IndexOf(d, e, x, d.Length);
  }

  private static int IndexOf(byte[] d, byte[] e, int x, int y)
  {
    // Last candidate is where the marker still fits: 10 bytes and a 3-byte marker allow starts 0
    // to 7.
    int f = Math.Min(d.Length - e.Length + 1, y);
    for (int g = x; g < f; ++g)
    {
      int h = 0;
      while (h < e.Length && EqualsIgnoreCase(d[g + h], e[h]))
      {
        ++h;
      }

      if (h == e.Length)
      {
        return g;
      }
    }
    return -1;
  }

  private static bool EqualsIgnoreCase(byte d, byte e)
  {
    // Only ASCII letters compare case-insensitively, so 'A' (65) matches 'a' (97). All other bytes
    // must be equal.
    return d == e || d >= 65 && d <= 90 && d + 32 == e || d >= 97 && d <= 122 && (d - 32) == e;
  }

  public int StartIndex()
  {
    return this.startIndex;
  }

  private void SetStartIndex(int value)
  {
    this.startIndex = value;
  }

  public int EndIndex()
  {
    return this.endIndex;
  }

  private void SetEndIndex(int value)
  {
    this.endIndex = value;
  }

  /// <summary>
  /// Content begins just past the end marker, or at 0 when none was found.
  /// </summary>
  public int GetContentStart()
  {
    return (EndIndex() != -1) ? EndIndex() + (this.endMarker.Length) : 0;
  }

  private readonly byte[] startMarker;
  private readonly byte[] endMarker;
  private readonly List<byte[]> requiredMarkers = new List<byte[]>();
}
