/*
 * Keeps a list of uints whose first item is exposed as FirstValue; reading it from an empty
 * sequence throws a DecodeException, while setting it on an empty sequence appends the value
 * instead of replacing one.
 */
using System.Collections.Generic;

	internal sealed class UintSequence{private List<uint> items=new List<uint>();public UintSequence()            {            }public UintSequence(uint value){items.Add(value);}public bool HasValue(){return items!=null&&items.Count>0;}public uint FirstValue{get{if(!HasValue()){throw new DecodeException(StringTable.Get(2013425303));}return items[0];}set{if(!HasValue()){items.Add(value);}else {items[0]=value;}}}}
