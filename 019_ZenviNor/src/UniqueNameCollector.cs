/// <summary>
/// Collects each distinct non-empty text from visited shapes into the caller's list, held by
/// reference so each addition shows up there.
/// </summary>
internal sealed class UniqueNameCollector : VisualNode
{
  private global::System.Collections.Generic.List<string> names;

  internal UniqueNameCollector(global::System.Collections.Generic.List<string> names)
  {
    this.names = names;
  }

  public override void __ndef89a04178b3c0a136d8a93(TextShape shape)
  {
    if (shape == null)
      return;
    string text = shape.GetText();
    string withoutMarkers = TextHelpers2.RemoveMarkers(text);
    string str = TextHelpers2.envc(withoutMarkers);
    // A one-element char array holds '\0', so only trailing null characters are trimmed.
    char[] chArray = new char[1];
    string s = str.TrimEnd(chArray);
    if (string.IsNullOrEmpty(s) || this.names.Contains(s))
      return;
    this.names.Add(s);
  }
}
