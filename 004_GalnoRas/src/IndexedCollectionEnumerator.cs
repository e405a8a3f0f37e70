/*
 * Enumerates a collection that is fetched lazily from the pair's parameters. Each current item is
 * written into the pair's key holder, and a zero-based index is kept. GetEnumerator returns this
 * same object, so all enumerations share one position. Once the items run out, the state is
 * cleared but marked finished, so further MoveNext calls return false until Reset or GetEnumerator
 * is called. As an IRecordMapper it answers only the IndexOf and NumberOf names on its own key
 * holder, and every other mapping returns null.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class IndexedCollectionEnumerator : IRecordMapper, IEnumerable, IEnumerator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly KeyParameterPair _pair;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ForwardingEnumerator _enumerator;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _finished;

	/// <summary>
	/// Stays at -1 until the first successful advance sets it to 0, so after three items it reads
	/// 2.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _index = -1;

	internal IndexedCollectionEnumerator(KeyParameterPair pair)
	{
		_pair = pair;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly string IndexOfName = TextHelper.Identity("IndexOf");

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly string NumberOfName = TextHelper.Identity("NumberOf");

	IEnumerator IEnumerable.GetEnumerator()
	{
		// Clearing the state here means each new foreach starts from the first item, and any
		// enumeration still running loses its place.
		ResetState(false);
		return this;
	}

	object IEnumerator.Current
	{
		get { return _enumerator.CurrentValue(); }
	}

	[MarkerAttribute3]
	bool IEnumerator.MoveNext()
	{
		return MoveNextItem();
	}

	internal bool MoveNextItem()
	{
		if (_finished)
		{
			return false;
		}

		// The source is read on the first MoveNext, not at construction, so it reflects the
		// parameters as they are when enumeration starts.
		if (_enumerator == null)
		{
			IEnumerable items = (IEnumerable)_pair.GetParameters().Object();
			if (items == null)
			{
				// A null source counts as empty and is marked finished, so later calls return
				// false without reading it again.
				_finished = true;
				return false;
			}

			_enumerator = new ForwardingEnumerator(items.GetEnumerator());
		}

		if (_enumerator.TryAdvance())
		{
			_pair.GetKey().SetValue(_enumerator.CurrentValue());
			_index++;
			return true;
		}

		// On exhaustion the key and index are cleared, but finished stays true until a reset.
		ResetState(true);
		return false;
	}

	void IEnumerator.Reset()
	{
		ResetState(false);
	}

	private void ResetState(bool finished)
	{
		_pair.GetKey().SetValue();
		_index = -1;
		_enumerator = null;
		_finished = finished;
	}

	IObjectHolder IRecordMapper.MapWithArray(IObjectHolder target, string name, IObjectHolder[] arguments, IPropertyContainer container)
	{
		// The target is matched by reference against this pair's key holder, and only a call with
		// no arguments yields a function; the bool picks index (true) or count (false).
		if (!ReferenceEquals(target, _pair.GetKey()))
		{
			return null;
		}

		if (arguments.Length != 0)
		{
			return null;
		}

		if (string.Equals(name, IndexOfName))
		{
			return new IndexCountFunction(this, true);
		}

		if (string.Equals(name, NumberOfName))
		{
			return new IndexCountFunction(this, false);
		}

		return null;
	}

	IObjectHolder IRecordMapper.MapWithContainer(IObjectHolder target, string name, IPropertyContainer container)
	{
		return null;
	}

	ExpressionTarget IRecordMapper.MapRecord(ExpressionTarget target, IPropertyContainer container)
	{
		return null;
	}

	ExpressionTarget IRecordMapper.MapRecordFallback(ExpressionTarget target, IPropertyContainer container)
	{
		return null;
	}

	ExpressionTarget IRecordMapper.MapRecordSecondary(ExpressionTarget target, IPropertyContainer container)
	{
		return null;
	}

	internal bool IsFinished()
	{
		return _finished;
	}

	private sealed class IndexCountFunction : IObjectHolder, ExpressionTarget
	{
		private readonly IndexedCollectionEnumerator _owner;

		private readonly bool _isIndex;

		internal IndexCountFunction(IndexedCollectionEnumerator owner, bool isIndex)
		{
			_owner = owner;
			_isIndex = isIndex;
		}
	}
}
