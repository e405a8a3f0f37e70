/*
 * Base for a lazy sequence that passes its stored source through the subclass's TransformSource
 * each time it is enumerated. Ordering requests through IOrderedSequence build an OrderedSequence
 * over this instance and the untransformed source, with the direction given as
 * CodecContext.Ascending or Descending.
 */
using System.Collections;
using System.Collections.Generic;

internal abstract class OrderableSequence<T0> : IEnumerable<T0>, IEnumerable, IOrderedSequence<T0> {
	private IEnumerable<T0> source;

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}

	public IEnumerator<T0> GetEnumerator() {
		return TransformSource(source).GetEnumerator();
	}

	IOrderedSequence<T0> IOrderedSequence<T0>.CreateOrderedEnumerable<TKey>(Converter2<T0, TKey> keySelector, IComparer<TKey> comparer, bool descending) {
		return new OrderedSequence<T0, TKey>(this, source, keySelector, comparer, descending ? CodecContext.Descending : CodecContext.Ascending);
	}

	protected OrderableSequence(IEnumerable<T0> datasource) {
		source = datasource;
	}

	internal abstract TransformBase<T0> WrapSource(TransformBase<T0> query);

	internal abstract IEnumerable<T0> TransformSource(IEnumerable<T0> datasource);
}
