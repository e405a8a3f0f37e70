/*
 * Keeps jkk items in their original order and also grouped by the CompositeKey each returns from
 * bxjk, so callers can count them, list them all or fetch them by key. Every listing hands back a
 * copy.
 */
using System.Collections;

internal sealed class ItemLookup
{
   private readonly IList items;
   private readonly IDictionary itemsByKey = StreamUtil.CreateDictionary();

   /// <summary>
   /// With a single item, items and that key's group are the same list object.
   /// </summary>
   public ItemLookup(jkk a)
   {
      this.items = StreamUtil.CreateListWithCapacity(1);
      this.items.Add(a);
      CompositeKey key = a.bxjk();
      this.itemsByKey[key] = this.items;
   }

   /// <summary>
   /// Items sharing a key are grouped in input order, and items is a separate copy of the whole
   /// input.
   /// </summary>
   public ItemLookup(ICollection a)
   {
      foreach (jkk item in a)
      {
         CompositeKey key = item.bxjk();
         IList list = (IList) this.itemsByKey[key];
         if (list == null)
         {
            this.itemsByKey[key] = list = StreamUtil.CreateListWithCapacity(1);
         }

         list.Add(item);
      }

      this.items = StreamUtil.CopyToList(a);
   }

   /// <summary>
   /// Returns null for an unknown key, else the first item added under it.
   /// </summary>
   public jkk FindFirst(CompositeKey a)
   {
      IList list = (IList) this.itemsByKey[a];
      if (list == null)
      {
         return null;
      }

      return (jkk) list[0];
   }

   public int GetCount()
   {
      return this.items.Count;
   }

   public ICollection GetAllItems()
   {
      return StreamUtil.CopyToList(this.items);
   }

   /// <summary>
   /// An unknown key gives an empty list, never null.
   /// </summary>
   public ICollection GetItemsByKey(CompositeKey a)
   {
      IList list = (IList) this.itemsByKey[a];
      if (list != null)
      {
         return StreamUtil.CopyToList(list);
      }

      return StreamUtil.CreateArrayList();
   }
}
