/*
 * A list whose AddAndNotify adds the item first, then calls Changed if it is set; plain Add never
 * notifies.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class NotifyingList : List<ContentBase>
{
  [NonSerialized]
  public Visitor Changed;

  public void AddAndNotify(ContentBase item)
  {
    this.Add(item);
    if (this.Changed == null)
      return;
    this.Changed(item);
  }
}
