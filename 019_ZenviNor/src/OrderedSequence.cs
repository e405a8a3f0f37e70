/*
 * One step in a chain of keyed sorts. Each step keeps a key selector, a comparer, a codec context
 * and an optional parent step. TransformSource builds the chain of KeyedSorter objects and passes
 * it with the source to IndexSorter.SortLazily.
 */
using System.Collections.Generic;

internal sealed class OrderedSequence<TElement, TKey> : OrderableSequence<TElement>
{
	private OrderableSequence<TElement> parent;
	private Converter2<TElement, TKey> keySelector;
	private System.Collections.Generic.IComparer<TKey> comparer;
	private CodecContext context;

	internal OrderedSequence(System.Collections.Generic.IEnumerable<TElement> source, Converter2<TElement, TKey> keySelector,
	                         System.Collections.Generic.IComparer<TKey> comparer, CodecContext context)
		: base(source)
	{
		this.keySelector = keySelector;
		// A null comparer falls back to Comparer<TKey>.Default.
		this.comparer = comparer ?? System.Collections.Generic.Comparer<TKey>.Default;
		this.context = context;
	}

	internal OrderedSequence(OrderableSequence<TElement> parent, System.Collections.Generic.IEnumerable<TElement> source,
	                         Converter2<TElement, TKey> keySelector,
	                         System.Collections.Generic.IComparer<TKey> comparer, CodecContext context)
		: this(source, keySelector, comparer, context)
	{
		this.parent = parent;
	}

	internal override TransformBase<TElement> WrapSource(TransformBase<TElement> next)
	{
		// For a parent A with child B, B's sorter is made first with next null, then A wraps it as
		// A's next, so the root step's sorter is outermost and the newest step's is innermost.
		TransformBase<TElement> sorter = new KeyedSorter<TElement, TKey>(keySelector, comparer, context, next);
		if (parent != null)
		{
			return parent.WrapSource(sorter);
		}

		return sorter;
	}

	internal override System.Collections.Generic.IEnumerable<TElement> TransformSource(
		System.Collections.Generic.IEnumerable<TElement> source)
	{
		return IndexSorter<TElement>.SortLazily(source, WrapSource(null));
	}
}
