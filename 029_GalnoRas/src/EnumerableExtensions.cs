using System;
using System.Collections.Generic;

/// <summary>
/// IEnumerable extension methods container.
/// </summary>
internal static class EnumerableExtensions
{
	/// <summary>
	/// Gets enumerable length 
	/// </summary>
	/// <typeparam name="T">Element's type</typeparam>
	/// <param name="s">An IEnumerable to count.</param>
	/// <returns>Length of enumerable</returns>
	private static int Count<T>(this IEnumerable<T> s)
	{
		// Collections report Count directly. Any other sequence is walked once in full just to
		// count it.
		var collection = s as ICollection<T>;
		if (collection != null)
			return collection.Count;

		var result = 0;
		using (var enumerator = s.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				result++;
			}
		}

		return result;
	}

	/// <summary>
	/// Result is true, if any Items in IEnumerable are values leading to Predicate.Invoke(item) evaluving to true.
	/// Otherwise false.
	/// </summary>
	/// <typeparam name="T">Element's type</typeparam>
	/// <param name="this">An IEnumerable to iterate.</param>
	/// <param name="predicate">Predicate evaluated over Items.</param>
	/// <returns>true/false</returns>
	internal static bool ContainsMatch<T>(this IEnumerable<T> @this, Predicate<T> predicate)
	{
		if (@this == null)
		{
			throw new ArgumentNullException("IEnumerableEmpty");
		}

		// A non-collection sequence is enumerated twice, once to count and once to search, so it
		// must yield the same items each pass.
		if (Count(@this) == 0)
		{
			return false;
		}

		foreach (var item in @this)
		{
			if (predicate(item))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Result is array of Items of IEnumerable which make Predicate(item) evaluate to true.
	/// If none of the items evaluate to true when passed to Predicate, or if IEnumerable is empty then an empty array is returned.
	/// </summary>
	/// <typeparam name="T">Element's type</typeparam>
	/// <param name="this">An IEnumerable to iterate.</param>
	/// <param name="predicate">Predicate evaluated over Items.</param>
	/// <returns>An array of elements or an empty array</returns>
	internal static T[] FindAll<T>(this IEnumerable<T> @this, Predicate<T> predicate)
	{
		if (@this == null)
		{
			throw new ArgumentNullException("WhereIterator");
		}

		var result = new List<T>();
		// Null throws, empty returns a new empty array, and matches keep their source order.
		if (IsEmptySequence(@this))
		{
			return result.ToArray();
		}

		foreach (var item in @this)
		{
			if (predicate(item))
			{
				result.Add(item);
			}
		}

		return result.ToArray();
	}

	/// <summary>
	/// Answer the first item matching the predicate, otherwise the default value
	/// </summary>
	/// <typeparam name="T">Element's type</typeparam>
	/// <param name="this">An IEnumerable to iterate.</param>
	/// <param name="predicate">for validation per item</param>
	/// <param name="default">value to return if nothing matches</param>
	/// <returns>The first matching item or the default value.</returns>
	internal static T FindFirstOrDefault<T>(this IEnumerable<T> @this, Predicate<T> predicate, T @default)
	{
		// Unlike ContainsMatch and FindAll, a null sequence returns the fallback instead of
		// throwing.
		if (@this == null)
		{
			return @default;
		}

		foreach (var item in @this)
		{
			if (predicate(item))
			{
				return item;
			}
		}

		return @default;
	}

	/// <summary>
	///   Answer <code>default</code> if <code>this</code> is null or empty, otherwise the first item matching the predicate.
	/// </summary>
	/// <param name="this">An array to iterate.</param>
	/// <param name="predicate">for validation per item</param>
	/// <param name="default">value to return if undefined</param>
	/// <returns>The first matching item (or default if there is none).</returns>
	internal static T FindFirstOrDefaultInArray<T>(this T[] @this, Predicate<T> predicate, T @default)
	{
		if (@this == null)
		{
			return @default;
		}

		if (@this.Length == 0)
		{
			return @default;
		}

		for (var i = 0; i < @this.Length; i++)
		{
			var item = @this[i];
			if (predicate(item))
			{
				return item;
			}
		}

		return @default;
	}

	/// <summary>
	///   Answer whether <code>this</code> is null or the iteration it represents is empty.
	/// </summary>
	/// <param name="this">An IEnumerable to iterate.</param>
	/// <returns>true or false</returns>
	internal static bool IsEmptySequence<T>(this IEnumerable<T> @this)
	{
		// Null counts as empty. For non-collections one element is pulled and the enumerator
		// disposed, which consumes it from a one-shot source.
		if (@this == null)
		{
			return true;
		}

		var collection = @this as ICollection<T>;
		if (collection != null)
			return collection.Count == 0;

		using (IEnumerator<T> enumer = @this.GetEnumerator())
		{
			return enumer.MoveNext() == false;
		}
	}

	internal static List<TItem> ToList<TItem>(this IReadOnlyCollection<TItem> items)
	{
		// Null in gives null out. The capacity is preset from Count.
		if (items == null)
		{
			return null;
		}

		if (items.Count == 0)
		{
			return new List<TItem>(0);
		}

		List<TItem> result;
		result = new List<TItem>(items.Count);
		foreach (TItem runner in items)
		{
			result.Add(runner);
		}

		return result;
	}

	/// <summary>
	/// Creates a new array holding the elements of the second sequence followed by those of the first.
	/// </summary>
	internal static TOutput[] ConcatArrays<TOutput>(this IEnumerable<TOutput> a, IEnumerable<TOutput> b)
	{
		// Each input may be enumerated up to three times (here, in Count and in the copy), so both
		// must be repeatable. For example a = {1, 2} and b = {3} give {3, 1, 2}.
		bool noA = IsEmptySequence(a);
		bool noB = IsEmptySequence(b);
		if (noA && noB)
		{
			return new TOutput[0];
		}

		if (noA)
		{
			var copy = new TOutput[Count(b)];
			var n = 0;
			foreach (var x in b)
			{
				copy[n++] = x;
			}

			return copy;
		}

		if (noB)
		{
			var copy = new TOutput[Count(a)];
			var c = 0;
			foreach (var x in a)
			{
				copy[c++] = x;
			}

			return copy;
		}

		{
			// The size comes from earlier passes. A sequence that yields a different number of
			// items later overruns or leaves trailing defaults.
			var concatenated = new TOutput[Count(a) + Count(b)];
			var n = 0;
			foreach (var x in b)
			{
				concatenated[n++] = x;
			}

			foreach (var x in a)
			{
				concatenated[n++] = x;
			}

			return concatenated;
		}
	}

	/// <summary>
	/// Exchange two values at specified two indexes.
	/// </summary>
	/// <typeparam name="T">The type of value to be exchanged.</typeparam>
	/// <param name="self">The IList that provided the indexed access.</param>
	/// <param name="index1">The index of first value.</param>
	/// <param name="index2">The index of second value.</param>
	/// <exception cref="System.ArgumentNullException">Thrown if 'self' is null value.</exception>
	/// <exception cref="System.ArgumentOutOfRangeException">Thrown if either 'index1' or 'index2' is less than zero.</exception>
	internal static void SwapElements<T>(this IList<T> self, int index1, int index2)
	{
		if (self == null)
		{
			throw new ArgumentNullException("Located");
		}

		if (index1 < 0)
		{
			throw new ArgumentOutOfRangeException("CouldNotFind");
		}

		if (index2 < 0)
		{
			throw new ArgumentOutOfRangeException("o");
		}

		// Equal indexes or an empty list return before the upper-bound checks. For example,
		// swapping 5 and 9 in an empty list, or 7 and 7 in a two-item list, does nothing.
		if (index1 == index2 || self.Count == 0)
		{
			return;
		}

		if (index1 >= self.Count)
		{
			throw new ArgumentOutOfRangeException("23");
		}

		if (index2 >= self.Count)
		{
			throw new ArgumentOutOfRangeException("36");
		}

		var val1 = self[index1];
		self[index1] = self[index2];
		self[index2] = val1;
	}

	/// <summary>
	/// Determine whether the specified item type of source enumerable instance are
	/// equal with the other item type of the other specified enumerable instance.
	/// </summary>
	/// <param name="this">
	/// The IEnumerable frist instance to be compared.
	/// </param>
	/// <param name="other">
	/// The IEnumerable second instance to be compared.
	/// </param>
	/// <typeparam name="TItem">
	/// The type of item of IEnumerable instance to be compared.instance to be compared.
	/// </typeparam>
	/// <returns>
	/// Returns true if first instance and second instance equal, otherwise false.
	/// </returns>
	internal static bool ContainSameItems<TItem>(this IList<TItem> @this, IList<TItem> other)
		where TItem : IEquatable<TItem>
	{
		// Compares as sets: every item of each list must occur in the other, using IEquatable
		// equality. Order and counts are ignored, so {1, 1, 2} matches {2, 1}. Null never matches
		// an empty list.
		if (ReferenceEquals(@this, other))
		{
			return true;
		}

		if (@this == null && other == null)
		{
			return true;
		}

		if (@this == null ^ other == null)
		{
			return false;
		}

		if (@this.Count == 0 && other.Count == 0)
		{
			return true;
		}

		if (@this.Count == 0 ^ other.Count == 0)
		{
			return false;
		}

		foreach (var item in @this)
		{
			if (!other.Contains(item))
			{
				return false;
			}
		}

		foreach (var item in other)
		{
			if (!@this.Contains(item))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Returns min value within the IEnumerable of sortable values.
	/// </summary>
	/// <typeparam name="TItem">Element's type</typeparam>
	/// <param name="this">An IEnumerable to iterate.</param>
	/// <returns>min</returns>
	internal static TItem MinItem<TItem>(this IEnumerable<TItem> @this)
			where TItem : IEquatable<TItem>, IComparable<TItem>, IComparable
	{
		// Null and empty both throw. Ties keep the later item. The scan stops at the first null
		// after the first item, so {3, 1, null, 0} gives 1.
		if (Validation.IsNull(@this))
		{
			throw new ArgumentNullException("FirstNot");
		}

		using (var enumerator = @this.GetEnumerator())
		{
			if (enumerator.MoveNext() == false)
			{
				throw new ArgumentException("AnyItems", "Empty");
			}

			var min = enumerator.Current;
			while (enumerator.MoveNext())
			{
				var curr = enumerator.Current;
				if (Object.ReferenceEquals(curr, null))
				{
					return min;
				}

				if (curr.CompareTo(min) <= 0)
				{
					min = curr;
				}
			}

			return min;
		}
	}

	/// <summary>
	/// Returns max value within the IEnumerable of sortable values.
	/// </summary>
	/// <typeparam name="TItem">Element's type</typeparam>
	/// <param name="this">An IEnumerable to iterate.</param>
	/// <returns>max</returns>
	internal static TItem MaxItem<TItem>(this IEnumerable<TItem> @this)
			where TItem : IEquatable<TItem>, IComparable<TItem>, IComparable
	{
		// Same rules as MinItem. Ties keep the later item, and the scan stops at a null.
		if (Validation.IsNull(@this))
		{
			throw new ArgumentNullException("LastNot");
		}

		using (var enumerator = @this.GetEnumerator())
		{
			if (enumerator.MoveNext() == false)
			{
				throw new ArgumentException("AnyItems", "Empty");
			}

			var max = enumerator.Current;
			while (enumerator.MoveNext())
			{
				var curr = enumerator.Current;
				if (Object.ReferenceEquals(curr, null))
				{
					return max;
				}

				if (curr.CompareTo(max) >= 0)
				{
					max = curr;
				}
			}

			return max;
		}
	}

	/// <summary>
	/// Answer the first item in the iteration it represents.
	/// </summary>
	/// <param name="this">An IEnumerable to iterate.</param>
	/// <returns>The first item in the iteration.</returns>
	internal static TItem FirstItem<TItem>(this IEnumerable<TItem> @this)
	{
		if (Validation.IsNull(@this))
		{
			throw new ArgumentNullException("NullEmpty");
		}

		// An empty IList skips enumeration and falls through to the throw.
		var coll = @this as IList<TItem>;
		if (coll != null)
		{
			if (coll.Count > 0)
			{
				return coll[0];
			}
		}
		else
		{
			using (var enumer = @this.GetEnumerator())
			{
				if (enumer.MoveNext())
				{
					return enumer.Current;
				}
			}
		}

		throw new ArgumentException("Attempted", "this");
	}

	/// <summary>
	/// Answer the first item in the iteration it represents, or the default value if it is empty.
	/// </summary>
	/// <param name="this">An IEnumerable to iterate.</param>
	/// <returns>The first item in the iteration.</returns>
	internal static TItem FirstItemOrDefault<TItem>(this IEnumerable<TItem> @this)
	{
		// Null still throws. Only an empty sequence gives the default.
		if (Validation.IsNull(@this))
		{
			throw new ArgumentNullException("Ifo");
		}

		var coll = @this as IList<TItem>;
		if (coll != null)
		{
			if (coll.Count > 0)
			{
				return coll[0];
			}
		}
		else
		{
			using (var enumer = @this.GetEnumerator())
			{
				if (enumer.MoveNext())
				{
					return enumer.Current;
				}
			}
		}

		return default(TItem);
	}

	/// <summary>
	/// Answer the last item in the iteration it represents.
	/// </summary>
	/// <param name="this">An IEnumerable to iterate.</param>
	/// <returns>The last item in the iteration.</returns>
	internal static TItem LastItem<TItem>(this IEnumerable<TItem> @this)
	{
		if (Validation.IsNull(@this))
		{
			throw new ArgumentNullException("hLc");
		}

		// Lists are read by index. Other sequences are walked to the end, keeping the last value
		// seen.
		var coll = @this as IList<TItem>;
		if (coll != null)
		{
			var cnt = coll.Count;
			if (cnt > 0)
			{
				return coll[cnt - 1];
			}
		}
		else
		{
			using (var enumer = @this.GetEnumerator())
			{
				if (enumer.MoveNext())
				{
					TItem item;
					do
					{
						item = enumer.Current;
					} while (enumer.MoveNext());

					return item;
				}
			}
		}

		throw new ArgumentException("No items.", "this");
	}

	/// <summary>
	/// Answer the last item in the iteration it represents, or the default value if it is empty.
	/// </summary>
	/// <param name="this">An IEnumerable to iterate.</param>
	/// <returns>The last item in the iteration.</returns>
	internal static TItem LastItemOrDefault<TItem>(this IEnumerable<TItem> @this)
	{
		if (Validation.IsNull(@this))
		{
			// Null throws despite the OrDefault name. Only an empty sequence gives the default.
			throw new ArgumentNullException("AUU");
		}

		var coll = @this as IList<TItem>;
		if (coll != null)
		{
			var cnt = coll.Count;
			if (cnt > 0)
			{
				return coll[cnt - 1];
			}
		}
		else
		{
			using (var enumer = @this.GetEnumerator())
			{
				if (enumer.MoveNext())
				{
					TItem item;
					do
					{
						item = enumer.Current;
					} while (enumer.MoveNext());

					return item;
				}
			}
		}

		return default(TItem);
	}

	/// <summary>
	/// Averages the integer parts of the given <see cref="Single"/> items.
	/// If IEnumerable is empty then ArgumentException is throwed.
	/// </summary>
	/// <param name="this">Sequence of items.</param>
	/// <returns>Avg value.</returns>
	internal static float Average(this IEnumerable<float> @this)
	{
		if (IsEmptySequence(@this))
		{
			throw new ArgumentException("ICollectionIs", "this");
		}

		Int64 summary = 0;
		Int64 count = 0;

		foreach (float item in @this)
		{
			// Each item is truncated toward zero before summing, so {1.9, 2.9} sums 1 + 2 = 3 and
			// averages 1.5. NaN or values outside int range throw OverflowException.
			var repack = checked((int)item);
			summary = checked(summary + repack);
			count = checked(count + 1);
		}

		// Float division loses precision once the sum passes 2^24.
		var result = (float)summary / (float)count;
		return (float)result;
	}

	/// <summary>
	/// Calculates average from provided numbers. Do not use this calculation if numbers contains values
	/// after decimal point or when sum doest not fit Int64. In the last case it will throw.
	/// </summary>
	/// <param name="this">Values to be averaged</param>
	/// <returns>Result</returns>
	internal static double Average(this IEnumerable<double> @this)
	{
		if (IsEmptySequence(@this))
		{
			throw new ArgumentException("ICollectionIs", "5cw");
		}

		Int64 summary = 0;
		Int64 count = 0;

		foreach (var item in @this)
		{
			// Each item must fit in an int even though the sum is Int64, so 3e9 throws. Fractions
			// are truncated, as in the float overload.
			var repack = checked((int)item);
			summary = checked(summary + repack);
			count = checked(count + 1);
		}

		return (double)summary / (double)count;
	}

	/// <summary>
	/// Answers whether this iteration contains a string value equal to that.
	/// </summary>
	/// <param name="this">An IEnumerable to iterate.</param>
	/// <param name="that">The value to find.</param>
	/// <param name="comparison">Equalization calculation strategy.</param>
	/// <returns>true if found, otherwise false.</returns>
	internal static bool ContainsText(this IEnumerable<string> @this, string that, StringComparison comparison)
	{
		// A null sequence gives false. A null item throws when reached, and a null that matches
		// nothing.
		if (IsEmptySequence(@this))
		{
			return false;
		}

		foreach (var item in @this)
		{
			if (item.Equals(that, comparison))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the number of leading items that are equal in both lists according to the comparer.
	/// </summary>
	/// <typeparam name="TItem">Element's type</typeparam>
	/// <param name="first">First list.</param>
	/// <param name="second">Second list.</param>
	/// <param name="that">Equality comparer; the default one is used when null.</param>
	/// <returns>Length of the common prefix.</returns>
	internal static int CommonPrefixLength<TItem>(this IList<TItem> first, IList<TItem> second, IEqualityComparer<TItem> that)
	{
		// A null or empty list on either side throws. Otherwise the result counts matching leading
		// positions, e.g. {1, 2, 3} and {1, 2, 4, 5} give 2.
		if (IsEmptySequence(first))
		{
			throw new ArgumentException("List", "j");
		}

		if (IsEmptySequence(second))
		{
			throw new ArgumentException("List", "List");
		}

		if (that == null)
		{
			that = System.Collections.Generic.EqualityComparer<TItem>.Default;
		}

		var i = 0;
		for (; i < Math.Min(first.Count, second.Count); i++)
		{
			var itemFirst = first[i];
			var itemSecond = second[i];
			var result = that.Equals(itemFirst, itemSecond);
			if (!result)
			{
				break;
			}
		}

		return i;
	}
}
