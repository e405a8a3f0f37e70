/*
 * Keeps LinkRecord items in CollectionBase's inner list for the SheetBinding given at
 * construction, with lookup by index or by acbn() kind.
 */
using System.Collections;
using System.Diagnostics;
internal sealed class ElementCollection4 : CollectionBase {
 [DebuggerBrowsable(DebuggerBrowsableState.Never)][Tracked]
 SheetBinding owner;
 internal ElementCollection4(SheetBinding binding) {
  this.owner=binding;
 }
 internal void CopyItemsFrom(ElementCollection4 source) {
  var total=source.Count;
  for(var i=0;i<total;i++) {
   var item=source[i];
   // Builds a record bound to this collection with the source item's kind, then passes the source
   // item to acbk.
   new LinkRecord(this, item.acbn()).acbk(item);
  }
 }
 internal SheetBinding GetOwner() {
  var collection=this;
  var binding=collection.owner;
  return binding;
 }
 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 public LinkRecord this[int index] {
  get {var list=InnerList;
   var position=index;
   var item=(LinkRecord)list[position];
   return item;
  }
 }
 /// <summary>
 /// Returns the first match in list order, or null when no item has the kind.
 /// </summary>
 public LinkRecord FindItem(ItemKind2 kind) {
  for(var i=0;i<Count;i++) {
   if(this[i].acbn()==kind) {
    return this[i];
   }
  }
  return null;
 }
 internal int AddItem(LinkRecord item) {
  var list=InnerList;
  var entry=item;
  var added=list.Add(entry);
  var last = Count-1;
  return last;
 }
}
