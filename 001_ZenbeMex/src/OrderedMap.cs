/*
 * Keeps key/value pairs in insertion order and removes them oldest first. A dictionary maps each
 * key to a slot index in LinkedPool. LinkedPool is a singly linked list stored in a List, where
 * each slot's Key field holds the index of the next live slot, or of the next free slot once the
 * slot is released. Adding a key that is already present replaces its value in place and keeps its
 * position. Dequeue unlinks the oldest entry and drops its key from the dictionary.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
internal sealed class OrderedMap<TKey, TValue> {
private readonly LinkedPool<KeyValuePair<TKey,TValue>> entries;
private readonly Dictionary<TKey, int> indexByKey;
internal OrderedMap() {
entries=new LinkedPool<KeyValuePair<TKey,TValue>>();
indexByKey=new Dictionary<TKey,int>();
}
internal OrderedMap(int capacity) {
entries=new LinkedPool<KeyValuePair<TKey,TValue>>(capacity);
indexByKey=new Dictionary<TKey,int>(capacity);
}
internal void Add(TKey key,TValue value) {
int index;
// An empty pool means every key was already dequeued and removed from the dictionary, so the
// lookup is skipped.
if(!entries.IsEmpty()&&indexByKey.TryGetValue(key,out index))
{
entries.SetValue(index,new KeyValuePair<TKey,TValue>(key,value));
return;
}
index=entries.Insert(new KeyValuePair<TKey,TValue>(key,value));
indexByKey.Add(key,index);
}
internal bool Dequeue(out KeyValuePair<TKey,TValue> entry) {
var removed=entries.RemoveHead(out entry);
if(removed)
indexByKey.Remove(entry.Key);
return removed;
}
internal int CopyDequeued(KeyValuePair<TKey, TValue>[] target, int offset, int count) {
var copied=0;
var position=offset;
// Stops early once the map is empty and returns how many entries were written, starting at
// target[offset].
for(;copied<count;copied++)
{
if(!Dequeue(out KeyValuePair<TKey,TValue> entry))
break;
target[position]=entry;
position++;
}
return copied;
}
internal int GetCount() {
return indexByKey.Count;
}
sealed class LinkedPool<T> {
private readonly List<KeyValuePair<int, T>> slots;
private int head=(-1);
private int tail=(-1);
private int freeHead=(-1);
internal LinkedPool() {
slots=new List<KeyValuePair<int,T>>();
}
internal LinkedPool(int capacity) {
slots=new List<KeyValuePair<int,T>>(capacity);
}
internal int Insert(T value) {
int index;
// Reuses a released slot first. Example: inserting a and b fills slots 0 and 1. RemoveHead then
// frees slot 0, so the next Insert reuses slot 0 and links it after tail 1.
if(freeHead!=(-1))
{
index=freeHead;
freeHead=slots[freeHead].Key;
slots[index]=new KeyValuePair<int,T>(-1,value);
}
else
{
index=slots.Count;
slots.Add(new KeyValuePair<int,T>(-1,value));
}
if(head==(-1))
head=index;
else
slots[tail]=new KeyValuePair<int,T>(index,slots[tail].Value);
tail=index;
return index;
}
internal bool RemoveHead([MaybeNullWhen(false)] out T value) {
if(head==(-1))
{
value=default;
return false;
}
var slot=slots[head];
value=slot.Value;
slot=slots[head];
var next=slot.Key;
// The freed slot's Key takes the previous freeHead, which chains it into the free list, and its
// value is reset to default.
slots[head]=new KeyValuePair<int,T>(freeHead,default);
freeHead=head;
head=next;
// Removing the last live entry resets tail too, so the next Insert starts a new list at head.
if(head==(-1))
tail=-1;
return true;
}
internal void SetValue(int index, T value) {
slots[index]=new KeyValuePair<int,T>(slots[index].Key,value);
}
internal bool IsEmpty() {
return head==(-1);
}
}
}
