/*
 * Reads text lines from one entry, or from every entry, of a page sequence. Each entry is split
 * into lines with a StringReader, which is replaced as the range moves on.
 */
using System;
using System.IO;

internal sealed class SourceLineEnumerator : LineTextReader {
 readonly IntRangeEnumerator range;
 readonly PageSequence source;
 TextReader reader;
 public SourceLineEnumerator(PageSequence source, int? index) {
  this.source = source;
  this.reader = null;
  // A null index covers entries 0 through Count-1, and a given index covers only that entry.
  this.range = new IntRangeEnumerator(index == null ? 0 : index.Value, index == null ? source.Count() - 1 : index.Value);
 }
 protected override void Dispose(bool disposing) {
  if (disposing && this.reader != null) {
   this.reader.Dispose();
   this.reader = null;
  }
  base.Dispose(disposing);
 }
 protected override bool TryAdvance() {
  if (this.ReadNextLine()) {
   return true;
  }
  if (!this.range.MoveNext()) {
   return false;
  }
  string line = this.source[this.range.Current.Value];
  string text = line;
  if (string.IsNullOrEmpty(text)) {
   // A null or empty entry becomes a newline, so it still yields one empty line.
   text = Environment.NewLine;
  }
  if (this.reader != null) {
   this.reader.Dispose();
  }
  this.reader = new StringReader(text);
  return this.ReadNextLine();
 }
 bool ReadNextLine() {
  string line = null;
  if (this.reader != null) {
   line = this.reader.ReadLine();
  }
  if (line == null) {
   return false;
  }
  // An empty char array makes TrimEnd strip trailing whitespace.
  this.SetText(line.TrimEnd(new char[0]));
  return true;
 }
}
