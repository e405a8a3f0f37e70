/*
 * Change group exposing IChangeCollection items, and a string for an array of int indices.
 */
using System.Collections;

internal interface ISegmentCollection : IChangeGroup, IStyledChange, IEnumerable
{
  IChangeCollection[] Changes();

  string Changes(int[] p0);
}
