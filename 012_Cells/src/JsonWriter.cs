/*
 * Serializes a tree of value nodes as JSON text to a StreamWriter, choosing the output from each
 * node's kind and recursing through objects and arrays. A non-empty indent string turns on pretty
 * printing: each level hands its children its own prefix plus the indent, or null when output is
 * compact. String text is escaped by EscapeString unless the node is marked as a wildcard, and
 * member names can be wrapped on both sides in a pooled string.
 */
using System;
using System.IO;
using System.Text;

internal sealed class JsonWriter
{
  private StreamWriter writer;
  private string indent;
  private bool isIndented;
  private bool quoteNames;

  internal JsonWriter(StreamWriter a, string b, bool e)
  {
    this.indent = b;
    // Indentation is on only for a non-empty indent string; both null and empty give compact
    // output.
    this.isIndented = !string.IsNullOrEmpty(b);
    this.writer = a;
    this.quoteNames = e;
  }

  /// <summary>
  /// Wraps the text in double quotes and backslash-escapes quote, slash and backslash, and writes
  /// backspace, tab, newline and carriage return as two-character escapes; every other character,
  /// other control characters included, is copied unchanged. Example: the input a"b becomes "a\"b"
  /// with the surrounding quotes.
  /// </summary>
  internal static string EscapeString(string a)
  {
    StringBuilder stringBuilder = new StringBuilder(a.Length + 2);
    stringBuilder.Append('"');
    char[] charArray = a.ToCharArray();
    for (int index = 0; index < charArray.Length; ++index)
    {
      switch (charArray[index])
      {
        case '"':
        case '/':
        case '\\':
          stringBuilder.Append('\\');
          stringBuilder.Append(charArray[index]);
          continue;
        case '\b':
          stringBuilder.Append('\\');
          stringBuilder.Append('b');
          continue;
        case '\t':
          stringBuilder.Append('\\');
          stringBuilder.Append('t');
          continue;
        case '\n':
          stringBuilder.Append('\\');
          stringBuilder.Append('n');
          continue;
        case '\r':
          stringBuilder.Append('\\');
          stringBuilder.Append('r');
          continue;
        default:
          stringBuilder.Append(charArray[index]);
          continue;
      }
    }
    stringBuilder.Append('"');
    return stringBuilder.ToString();
  }

  internal void WriteValue(ContextBase a, string b)
  {
    // Node kinds other than the five handled here write nothing at all.
    switch (a.CreateFrame())
    {
      case NodeKind.Boolean:
        this.writer.Write(((JsonBool) a).Value ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341));
        break;
      case NodeKind.Number:
        this.writer.Write(StringConverter.DoubleToInvariantText(((DisplayCell) a).Value));
        break;
      case NodeKind.String:
        SymbolName symbol = (SymbolName) a;
        // Wildcard text is written raw, without surrounding quotes or escaping.
        this.writer.Write(symbol.IsWildcard ? symbol.Text : JsonWriter.EscapeString(symbol.Text));
        break;
      case NodeKind.Object:
        this.WriteObject((EntryCollection14) a, b);
        break;
      case NodeKind.Array:
        this.WriteArray((JsonArray) a, b);
        break;
    }
  }

  private void WriteObject(EntryCollection14 a, string b)
  {
    this.writer.Write('{');
    for (int index = 0; index < a.entries.Count; ++index)
    {
      // When indented, each member starts on a new line one level deeper than b; with indent of
      // two spaces and an empty b, members sit at two spaces and their nested members at four.
      if (this.isIndented)
      {
        this.writer.WriteLine();
        this.writer.Write(this.indent + b);
      }
      GroupEntry entry = a.entries[index];
      string name = entry.Name;
      if (this.quoteNames)
        name = StringPool.Lookup(-187751795) + name + StringPool.Lookup(-187751795);
      this.writer.Write(name);
      this.writer.Write(':');
      this.WriteValue(entry.Value, this.isIndented ? this.indent + b : null);
      // A comma follows every entry but the last, so no trailing comma is written.
      if (index != a.entries.Count - 1)
        this.writer.Write(',');
    }
    // The closing brace goes on its own line at the caller's prefix, even when the object has no
    // members.
    if (this.isIndented)
    {
      this.writer.WriteLine();
      this.writer.Write(b);
    }
    this.writer.Write('}');
  }

  private void WriteArray(JsonArray a, string b)
  {
    this.writer.Write('[');
    for (int index = 0; index < a.Items.Count; ++index)
    {
      // Unlike object members, array items are not put on their own lines; only the closing
      // bracket moves to a new line at prefix b.
      this.WriteValue(a.Items[index], this.isIndented ? this.indent + b : null);
      if (index != a.Items.Count - 1)
        this.writer.Write(',');
    }
    if (this.isIndented)
    {
      this.writer.WriteLine();
      this.writer.Write(b);
    }
    this.writer.Write(']');
  }
}
