/*
 * Mutable index table of public fields: an offset dictionary, integer and hash lists, buckets, a
 * count, a header writer, and lists of names and aliases.
 */
using System.Collections.Generic;

internal sealed class IndexTable
{
  public Dictionary<string, long> Offsets;
  public List<int> Indices;
  public List<ulong> Hashes;
  public List<int> Sizes;
  public List<int> Flags;
  public List<int> Levels;
  public int Count;
  public int[] Buckets;
  public BlockWriter Header;
  public List<string> Names;
  public List<string> Aliases;
}
