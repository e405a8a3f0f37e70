/*
 * Typed list of ConnectionInfo3 entries built on CollectionBase. Its indexer is named cczy in
 * metadata, and Add writes to InnerList directly.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ItemList3 : CollectionBase
{
   [IndexerName("cczy")]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   public ConnectionInfo3 this[int a]
   {
      get
      {
         return (ConnectionInfo3) this.InnerList[a];
      }
   }

   internal void Add(ConnectionInfo3 a)
   {
      this.InnerList.Add(a);
   }
}
