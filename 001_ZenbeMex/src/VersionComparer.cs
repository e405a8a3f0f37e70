/*
 * Orders version entries by major·1000 + minor·100 + kind and returns the difference of these
 * scores.
 */
using System.Collections.Generic;

internal sealed class VersionComparer : IComparer<VersionEntry>
{
  public VersionComparer() {}

  public int Compare(VersionEntry x, VersionEntry y)
  {
    // For example, major 2, minor 3 and kind 1 give a score of 2301.
    int num1 = x.GetMajor() * 1000 + x.GetMinor() * 100 + (int) x.GetKind();
    int num2 = y.GetMajor() * 1000 + y.GetMinor() * 100 + (int) y.GetKind();
    return num1 - num2;
  }
}
