/*
 * Static helpers over collections and reflection: null-or-empty checks, appending sequences,
 * adding items only when absent, and linear searches by comparer, predicate or reference. Other
 * helpers reverse a list in place and choose a public constructor that builds a collection from a
 * sequence. Two private recursive helpers measure nested lists and copy them into a
 * multidimensional Array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

internal static class ConstructorLookup
{
	public static bool IsNullOrEmpty<T>(ICollection<T> collection)
	{
		return collection == null || collection.Count == 0;
	}

	/// <summary>
	/// A null items sequence is ignored; a null list throws.
	/// </summary>
	public static void AddRange<T>(IList<T> list, IEnumerable<T> items)
	{
		if (list == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523574525));
		}
		if (items != null)
		{
			using (IEnumerator<T> enumerator = items.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					list.Add(enumerator.Current);
				}
			}
		}
	}

	public static bool IsDictionaryType(Type type)
	{
		ArgumentGuard.RequireNotNull(type, StringTable.GetString(1522945549));
		if (typeof(IDictionary).IsAssignableFrom(type))
		{
			return true;
		}
		if (TypeHelper.ImplementsGenericDefinition(type, typeof(IDictionary<, >)))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses IList&lt;elementType&gt; as the fallback parameter type for the overload below.
	/// </summary>
	public static ConstructorInfo FindCollectionConstructor(Type collectionType, Type elementType)
	{
		Type type = typeof(IList<>).MakeGenericType(elementType);
		return FindCollectionConstructor(collectionType, elementType, type);
	}

	/// <summary>
	/// Scans public instance constructors with exactly one parameter. A parameter of exactly
	/// IEnumerable&lt;elementType&gt; wins at once; otherwise the first constructor whose parameter
	/// type accepts listType is kept, and null is returned when neither exists.
	/// </summary>
	public static ConstructorInfo FindCollectionConstructor(Type collectionType, Type elementType, Type listType)
	{
		Type type = typeof(IEnumerable<>).MakeGenericType(elementType);
		ConstructorInfo constructorInfo = null;
		ConstructorInfo[] constructors = collectionType.GetConstructors(BindingFlags.Instance | BindingFlags.Public);
		foreach (ConstructorInfo candidate in constructors)
		{
			IList<ParameterInfo> parameters = candidate.GetParameters();
			if (parameters.Count == 1)
			{
				Type parameterType = parameters[0].ParameterType;
				if (type == parameterType)
				{
					constructorInfo = candidate;
					break;
				}
				if (constructorInfo == null && parameterType.IsAssignableFrom(listType))
				{
					constructorInfo = candidate;
				}
			}
		}
		return constructorInfo;
	}

	public static bool AddUnique<T>(IList<T> list, T item)
	{
		return AddUnique(list, item, EqualityComparer<T>.Default);
	}

	/// <summary>
	/// Runs a linear membership check before Add, so each call costs time proportional to the list
	/// length.
	/// </summary>
	public static bool AddUnique<T>(IList<T> list, T item, IEqualityComparer<T> comparer)
	{
		if (ContainsItem(list, item, comparer))
		{
			return false;
		}
		list.Add(item);
		return true;
	}

	/// <summary>
	/// A null comparer falls back to the default equality comparer; a null source throws.
	/// </summary>
	public static bool ContainsItem<TSource>(IEnumerable<TSource> source, TSource value, IEqualityComparer<TSource> comparer)
	{
		if (comparer == null)
		{
			comparer = EqualityComparer<TSource>.Default;
		}
		if (source == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523574502));
		}
		using (IEnumerator<TSource> enumerator = source.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (comparer.Equals(enumerator.Current, value))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Keeps adding after a duplicate; the result is false if any item was already present and true
	/// otherwise, including for an empty sequence.
	/// </summary>
	public static bool AddAllUnique<T>(IList<T> list, IEnumerable<T> items, IEqualityComparer<T> comparer)
	{
		bool allAdded = true;
		using (IEnumerator<T> enumerator = items.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (!AddUnique(list, enumerator.Current, comparer))
				{
					allAdded = false;
				}
			}
		}
		return allAdded;
	}

	/// <summary>
	/// Returns the zero-based position of the first match, or -1 when nothing matches.
	/// </summary>
	public static int FindIndex<T>(IEnumerable<T> items, EntryConverterFunc<T, bool> predicate)
	{
		int index = 0;
		using (IEnumerator<T> enumerator = items.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (predicate(enumerator.Current))
				{
					return index;
				}
				index++;
			}
		}
		return -1;
	}

	public static bool ContainsByComparer<T>(List<T> list, T value, IEqualityComparer comparer)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (comparer.Equals(value, list[i]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Compares object references, not Equals.
	/// </summary>
	public static int IndexOfReference<T>(List<T> list, T value)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if ((object)value == (object)list[i])
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Swaps from both ends towards the middle; an odd-length list keeps its middle element in
	/// place.
	/// </summary>
	public static void ReverseInPlace<T>(List<T> list)
	{
		int left = 0;
		for (int right = list.Count - 1; left < right; left++, right--)
		{
			T val = list[left];
			list[left] = list[right];
			list[right] = val;
		}
	}

	/// <summary>
	/// Follows the first element at each nesting level and records its count, e.g.
	/// [[1,2,3],[4,5,6]] with maxRank 2 gives [2, 3]. It stops at maxRank, at an empty list, or
	/// when the first element is not an IList.
	/// </summary>
	private static IList<int> GetDimensions(IList values, int maxRank)
	{
		IList<int> dimensions = new List<int>();
		IList current = values;
		while (true)
		{
			dimensions.Add(current.Count);
			if (dimensions.Count == maxRank || current.Count == 0)
			{
				break;
			}
			IList nested = current[0] as IList;
			if (nested == null)
			{
				break;
			}
			current = nested;
		}
		return dimensions;
	}

	/// <summary>
	/// Recurses one dimension per call, starting from empty indices. At full depth it stores the
	/// leaf value; otherwise it checks that the nested list's length equals the target's length in
	/// that dimension and throws on a mismatch.
	/// </summary>
	private static void CopyToArray(IList values, Array target, int[] indices)
	{
		int depth = indices.Length;
		if (depth == target.Rank)
		{
			target.SetValue(GetValueAt(values, indices), indices);
			return;
		}
		if (((IList)GetValueAt(values, indices)).Count != target.GetLength(depth))
		{
			throw new Exception(StringTable.GetString(1523574507));
		}
		int[] nextIndices = new int[depth + 1];
		for (int i = 0; i < depth; i++)
		{
			nextIndices[i] = indices[i];
		}
		for (int j = 0; j < target.GetLength(depth); j++)
		{
			nextIndices[depth] = j;
			CopyToArray(values, target, nextIndices);
		}
	}

	/// <summary>
	/// Walks the indices into the nested lists; empty indices return values itself.
	/// </summary>
	private static object GetValueAt(IList values, int[] indices)
	{
		IList current = values;
		for (int i = 0; i < indices.Length; i++)
		{
			int index = indices[i];
			if (i == indices.Length - 1)
			{
				return current[index];
			}
			current = (IList)current[index];
		}
		return current;
	}

	/// <summary>
	/// Returns one shared zero-length array per element type, created once by the nested static
	/// class.
	/// </summary>
	public static T[] GetEmptyArray<T>()
	{
		return EmptyArrayHolder<T>.Empty;
	}

	private static class EmptyArrayHolder<TElement>
	{
		public static readonly TElement[] Empty = new TElement[0];
	}
}
