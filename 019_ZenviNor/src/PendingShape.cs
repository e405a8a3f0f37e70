/*
 * Pairs a Layout with a TriangleIndex sequence, storing the sequence as given without enumerating
 * it.
 */
using System.Collections.Generic;

internal struct PendingShape
{
  internal Layout layout;
  internal IEnumerable<TriangleIndex> triangles;

  internal PendingShape(Layout layout, IEnumerable<TriangleIndex> triangles)
  {
    this.layout = layout;
    this.triangles = triangles;
  }
}
