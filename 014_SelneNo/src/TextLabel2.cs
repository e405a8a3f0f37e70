/*
 * Immutable node around an optional string, returned by GetText and ToString. CloneNode always
 * throws NotSupportedException.
 */
using System;

internal sealed class TextLabel2 : DataNode {
  readonly string text;

  public TextLabel2(string value = null) {
    text = value;
  }

  public string GetText() {
    return text;
  }

  public override DataNode CloneNode() {
    throw new NotSupportedException();
  }

  public override string ToString() {
    return GetText();
  }

}
