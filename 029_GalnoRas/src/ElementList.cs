/*
 * Wraps a list of ResourceNodeBase items as a read-only list that still accepts additions, and
 * derives summary numbers from the items that are IndexedValue. CountMarkers counts those items,
 * DistinctKindCount counts their distinct indices and MinimumKey finds the lowest index. ToString
 * joins every item's key in list order.
 */
using System;
using System.Collections.Generic;




using System.Collections;

using System.Linq;



internal sealed class ElementList:IReadOnlyList<ResourceNodeBase>,IReadOnlyCollection<ResourceNodeBase>
{private readonly List<ResourceNodeBase> _items;
 public  ElementList()
 {_items=new List<ResourceNodeBase>();}
 /// <summary>
 /// The given list is stored by reference, not copied, so later changes the caller makes to it show
 /// through here.
 /// </summary>
 public   ElementList(List<ResourceNodeBase>resources)
 { if(resources==null)
 {throw  new   ArgumentNullException(StringTable.Lookup(678645404));}
  this._items=resources;
 }
public   void Add(ResourceNodeBase resource)
{if(resource==null)
{throw  new   ArgumentNullException (StringTable.Lookup(678645481));}
 _items.Add(resource);}
public   ResourceNodeBase this[int index]
 {get {return _items[index];}}
public   int  Count
{get{return _items.Count;}}
 /// <summary>
 /// The counter is a byte, so more than 255 indexed items wrap around to a small count.
 /// </summary>
 public byte CountMarkers()
{byte counter=0;
 for (int index=0;index < _items.Count;index++)
 {var resource=_items[index];
     if(resource is IndexedValue)
     {counter++;}}
 return counter;}
 
 public  byte  DistinctKindCount ()
{var fonts=new HashSet<byte>();
 for (int index=0;index < _items.Count;index++)
 {var resource=_items[index];
     var font=resource as IndexedValue;
     if(font!=null){fonts.Add(font .GetIndex ());}}
 return (byte)fonts .Count ;}
/// <summary>
/// Returns -1 when no item is an IndexedValue; for items with indices 4 and 2 the result is 2.
/// </summary>
public int MinimumKey()
{var lowestIndex=int.MaxValue;
   for (int index=0;index < _items.Count;index++)
 {var resource=_items[index];
     var font=resource as IndexedValue;
     if(font!=null){lowestIndex=Math.Min(lowestIndex,font.GetIndex());}}
return   (lowestIndex==int.MaxValue?-1:lowestIndex);}
 
public override  string ToString()
{var stringBuilder= StringBuilderPool.RentBuilder ();
 for (int index=0;index < _items.Count;index++)
 {var t=_items[index];
   stringBuilder.Append (t.GetKey());}
 return StringBuilderPool.ReturnBuilder (stringBuilder);}
public    IEnumerator<ResourceNodeBase> GetEnumerator()
 {
   return _items.GetEnumerator();
}
 IEnumerator IEnumerable.GetEnumerator()
 { return GetEnumerator();}



}
