/// <summary>
/// Text with an address string and a ReferenceTarget.
/// </summary>
internal sealed class TextSegment
{ internal TextSegment() { } internal ReferenceTarget Target; internal string Text; internal string Address; }
