/*
 * Equatable against its own interface, exposing a PackedQuad link and a string form.
 */
using System;

internal interface IEquatableLink : IEquatable<IEquatableLink>
{
  string ToString();

  PackedQuad Link();
}
