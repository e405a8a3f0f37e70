/*
 * Adapts the two-type collection serializer to ICollection<T>. A null collection counts as zero
 * and yields no items. Reading builds a List<T> with the given capacity, adds items to it and
 * returns that same list.
 */
using System.Collections.Generic;

#pragma warning disable 1591

internal sealed class CollectionSerializer<T> : CollectionSerializer2<T, ICollection<T>>
{
protected 	override 	int GetCount(ICollection<T> collection)
{
if (null == collection)
{
return 0;}
return collection.Count;}

protected 	override 	IEnumerable<object> GetItems(ICollection<T> collection)
{
if (collection == null)
{
yield break;}
foreach (T item in collection)
{
yield return item;}
}
protected 	override 	object CreateCollection(int capacity)
{
return new List<T>(capacity);}
protected 	override 	void AddItem(object collection, T item)
{
((List<T>)collection).Add(item);}
protected 	override 	ICollection<T> FinishCollection(object collection)
{
return (List<T>)collection;}
}
