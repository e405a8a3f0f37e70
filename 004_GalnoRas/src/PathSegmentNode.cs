/*
 * Text node with links to a parent, a next node and an owning ChunkList. Split cuts the text at an
 * index and, when the node belongs to a list, inserts the remainder there as a new node. Unlink
 * asks the list to remove the node. CloneWithMapping copies only the text and records the copy in
 * a caller's mapping.
 */
using System.Collections;

#nullable disable
internal sealed class PathSegmentNode
{
  private string text;
  private PathSegmentNode parent;
  private PathSegmentNode next;
  private ChunkList segmentList;

  internal PathSegmentNode(string text)
  {
    this.text = text != null ? text : string.Empty;
  }

  internal PathSegmentNode CloneWithMapping(IDictionary mapping)
  {
    PathSegmentNode clone = new PathSegmentNode(this.text);
    // Only a node already present as a key gets its clone recorded. The parent, next and list
    // links are not copied.
    if (mapping.Contains((object) this))
      mapping[(object) this] = (object) clone;
    return clone;
  }

  internal void Unlink()
  {
    // A node with no list is left as it is.
    if (this.segmentList == null)
      return;
    this.segmentList.Unlink(this, this);
  }

  internal bool Split(int index, bool before)
  {
    if (before)
    {
      // With before set, the cut is at index, so index 0 gives no split. Otherwise the cut comes
      // after index, so "abc" at index 1 gives "ab" and "c", and the last character gives no
      // split.
      if (index == 0)
        return false;
    }
    else
    {
      if (index == this.text.Length - 1)
        return false;
      ++index;
    }
    // Without a list the text is still shortened and no tail node is made.
    if (this.segmentList != null)
    {
      PathSegmentNode tail = new PathSegmentNode(this.text.Substring(index));
      this.segmentList.InsertAfter(tail, this.next);
    }
    this.text = this.text.Substring(0, index);
    return true;
  }

  internal string GetText() => this.text;

  internal PathSegmentNode GetParent() => this.parent;

  internal void SetParent(PathSegmentNode value) => this.parent = value;

  internal PathSegmentNode GetNext() => this.next;

  internal void SetNext(PathSegmentNode value) => this.next = value;

  internal ChunkList GetSegmentList() => this.segmentList;

  internal void SetSegmentList(ChunkList value) => this.segmentList = value;
}
