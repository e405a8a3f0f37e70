/*
 * Exposes an ArchiveReader to the MetadataSource base: entry names come from the reader's titles,
 * each name is opened as a DocumentStreamParser over that entry, and disposing drops the reader.
 */
using System;
using System.Collections.Generic;

internal sealed class NameIndexEnumerable : MetadataSource
{
  private ArchiveReader reader;

  public NameIndexEnumerable(ArchiveReader a)
  {
    if (a == null)
      throw new ArgumentNullException(ResourceStrings.GetString(844098834));
    this.reader = a;
  }

  protected override void ReleaseResources(bool a)
  {
    if (a)
      this.reader = (ArchiveReader) null;
    base.ReleaseResources(a);
  }

  protected override IEnumerator<string> GetEntries()
  {
    return this.reader.GetTitles().GetEnumerator();
  }

  protected override ArchiveEntryBase CreateReader(string a) => (ArchiveEntryBase) new DocumentStreamParser(this.reader.OpenEntry(a));
}
