/*
 * Keeps a label together with one or more names, read back through the two getters.
 */
using System;

internal sealed class NamedValues
{
  private readonly string[] names;
  private readonly string label;

  internal NamedValues(string[] names, string label)
  {
    if (names == null)
      throw new ArgumentNullException(StringTable.cgza(1247390346));
    this.names = names;
    this.label = label;
  }

  /// <summary>
  /// Unlike the array constructor, nothing is checked here: a null name becomes a one-element array
  /// holding null.
  /// </summary>
  internal NamedValues(string name, string label)
  {
    this.names = new string[1];
    this.names[0] = name;
    this.label = label;
  }

  internal string[] GetNames() => this.names;

  internal string GetLabel() => this.label;
}
