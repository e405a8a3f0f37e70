/*
 * Hands out document references one at a time, in constructor order, to any number of callers. The
 * lock makes each TakeNext call return a distinct entry, and null once all entries are taken.
 */
using GalnoRas.Search.Common;

internal sealed class DocumentQueue
{
  private readonly DocumentReference[] documents;
  private int position;
  private readonly object syncRoot = new object();

  public DocumentQueue(Document[] documents, string[] names)
  {
    this.documents = new DocumentReference[documents.Length];
    // names needs at least as many entries as documents, or the indexing throws.
    for (int index = 0; index < documents.Length; ++index)
      this.documents[index] = new DocumentReference(documents[index], names[index]);
  }

  public DocumentReference TakeNext()
  {
    lock (this.syncRoot)
    {
      if (this.position >= this.documents.Length)
        return (DocumentReference) null;
      DocumentReference document = this.documents[this.position];
      ++this.position;
      return document;
    }
  }
}
