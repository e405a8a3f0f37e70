/*
 * Finds a byte region framed by a start marker and an end marker, given as strings and matched as
 * UTF-8 bytes with ASCII letters compared without case. Find records where the start marker
 * occurs, rejects the match when a required marker is missing or comes after an end marker, and
 * records the first end marker after the start. FindEnd, IsBefore and GetContentStart then read or
 * move those two stored positions.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class BoundaryFinder
{
  /// <summary>
  /// Both stored positions use -1 for not found.
  /// </summary>
  private int startIndex;
  private int endIndex;
  /// <summary>
  /// A null required array means only the start and end markers are checked.
  /// </summary>
  public BoundaryFinder(string start, string end, string[] required = null)
  {
    this.startMarker = Encoding.UTF8.GetBytes(start);
    this.endMarker = Encoding.UTF8.GetBytes(end);
    if (required != null)
    {
      foreach (var marker in required)
      {
        this.requiredMarkers.Add(Encoding.UTF8.GetBytes(marker));
      }
    }
    SetStartIndex(-1);
  }

  public bool Find(byte[] data, int offset)
  {
    SetEndIndex(-1);
    SetStartIndex(IndexOf(data, this.startMarker, offset));
    if (StartIndex() == -1)
    {
      return false;
    }

    foreach (byte[] marker in this.requiredMarkers)
    {
      // Each required marker is searched from just past the start marker, independently of the
      // others, so their order among themselves is not checked.
      int markerIndex = IndexOf(data, marker, StartIndex() + this.startMarker.Length);
      if (markerIndex == -1)
      {
        return false;
      }
      // This end-marker search stops at markerIndex, so only an end marker starting before the
      // required marker rejects the match; StartIndex keeps its found value when false is returned
      // here.
      if (IndexOf(data, this.endMarker, StartIndex() + this.startMarker.Length, markerIndex) != -1)
      {
        return false;
      }
    }
    // Returns true even when no end marker follows, leaving EndIndex at -1.
    SetEndIndex(IndexOf(data, this.endMarker, StartIndex() + this.startMarker.Length));
    return true;
  }

  public bool FindEnd(byte[] data, int offset)
  {
    SetEndIndex(IndexOf(data, this.endMarker, offset));
    return (EndIndex() != -1);
  }

  /// <summary>
  /// True when this finder has a start and other is null or has none; false when this one has none;
  /// otherwise the earlier start wins.
  /// </summary>
  public bool IsBefore(BoundaryFinder other)
  {
    if (other == null || other.StartIndex() == -1)
    {
      return (StartIndex() != -1);
    }
    if (StartIndex() == -1)
    {
      return false;
    }
    return (StartIndex() < other.StartIndex());
  }

  private static int IndexOf(byte[] data, byte[] pattern, int start)
  {
    return IndexOf(data, pattern, start, data.Length);
  }

  private static int IndexOf(byte[] data, byte[] pattern, int start, int limit)
  {
    // Positions stop where the pattern would overrun data, or at limit; e.g. 10 bytes of data and
    // a 3-byte pattern try positions up to 7.
    int last = Math.Min(data.Length - pattern.Length + 1, limit);
    for (int position = start; position < last; ++position)
    {
      int matched = 0;
      while (matched < pattern.Length && EqualsIgnoreCase(data[position + matched], pattern[matched]))
      {
        ++matched;
      }

      if (matched == pattern.Length)
      {
        return position;
      }
    }
    return -1;
  }

  /// <summary>
  /// Folds only ASCII letters, so 65 ('A') equals 97 ('a'); every other byte must match exactly.
  /// </summary>
  private static bool EqualsIgnoreCase(byte first, byte second)
  {
    return first == second || first >= 65 && first <= 90 && first + 32 == second || first >= 97 && first <= 122 && (first - 32) == second;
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
  /// E.g. EndIndex 20 with a 2-byte end marker gives 22; with no end found the result is 0.
  /// </summary>
  public int GetContentStart()
  {
    return (EndIndex() != -1) ? EndIndex() + (this.endMarker.Length) : 0;
  }

  private readonly byte[] startMarker;
  private readonly byte[] endMarker;
  private readonly List<byte[]> requiredMarkers = new List<byte[]>();
}
