/*
 * Attribute with no members that is applied to its own declaration.
 */
using System;

[MarkerAttribute3]
internal sealed class MarkerAttribute3 : Attribute
{
  public MarkerAttribute3()
  {
  }
}
