/*
 * Runs two parts of a search engine: a term-hit set that combines query results, and an in-memory
 * byte stream. LightHitSet keeps a nested map from document id to field id to term to occurrence
 * count. TryMatchText fills the map under a shared match budget, and the Intersect, Union and Join
 * methods combine two operands by calling the matching method on the other operand and then
 * releasing both. SearchChunk turns the surviving map into FoundDocument results. BufferStream
 * reads and writes a byte array through absolute indices that are offset by an origin, growing the
 * array when it was created expandable.
 */
using System;
using System.IO;

internal sealed class LightHitSet : SearchOperation
{
	/// <summary>
	/// Document id, then field id, then term text, then the number of times the term was counted
	/// there.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>> hits;

	public LightHitSet(GalnoRas.Search.SearchQuery searchQuery, int startIndex, int maxMatchCount, DebugFlags context, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>> initialHits)
		: base(searchQuery, startIndex, maxMatchCount, context)
	{
		// A null argument gives a fresh empty map; otherwise the given dictionary is held by
		// reference, so later changes through this set are seen by whoever passed it.
		hits = ((initialHits != null) ? initialHits : new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>>());
	}

	/// <summary>
	/// Returns the live map, not a copy.
	/// </summary>
	public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>> GetHits()
	{
		return hits;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string Describe()
	{
		return "Light";
	}

	public override void Release()
	{
		base.Release();
		// Only drops this instance's reference; the dictionary itself is not cleared, so a result
		// built on the same map stays usable.
		hits = null;
	}

	public override bool TryMatchText(SearchLog log, int documentId, int fieldId, string term, int count)
	{
		// Room left is the smaller of startIndex minus the shared context.totalCount and this
		// operation's own maxMatchCount minus matchCount. Example: startIndex 100, totalCount 95,
		// maxMatchCount 50, matchCount 10 gives limits 5 and 40, so limit is 5.
		int remainingTotal = startIndex - context.totalCount;
		int remainingOwn = maxMatchCount - matchCount;
		int limit = ((remainingTotal < remainingOwn) ? remainingTotal : remainingOwn);
		bool result;
		int added;
		// With limit 5 and count 7, only 5 are recorded, the result is marked optional, the
		// discard is logged and false is returned; a count within the limit is recorded whole and
		// returns true.
		if (count > limit)
		{
			added = limit;
			isOptional = true;
			log.LogSomeResultsDiscarded(query.ToString());
			result = false;
		}
		else
		{
			added = count;
			result = true;
		}
		// Missing levels of the nested map are created on demand, so the first hit for a document,
		// field or term starts its count at the added amount.
		if (!hits.TryGetValue(documentId, out var fields))
		{
			fields = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>();
			hits.Add(documentId, fields);
		}
		if (!fields.TryGetValue(fieldId, out var terms))
		{
			terms = new System.Collections.Generic.Dictionary<string, int>();
			fields.Add(fieldId, terms);
		}
		if (terms.TryGetValue(term, out var existing))
		{
			terms[term] = existing + added;
		}
		else
		{
			terms.Add(term, added);
		}
		// Both the shared total and this operation's own count advance by what was actually
		// recorded, which is what later calls measure their remaining room against.
		context.totalCount += added;
		matchCount += added;
		return result;
	}

	public override SearchOperation Intersect(GalnoRas.Search.SearchQuery searchQuery, SearchOperation other)
	{
		// Calls back into the other operand's method for a term set, so the other operand's type
		// picks the overload that does the work. Both operands are released after the merge, so
		// neither may be used once this returns.
		SearchOperation obj = other.IntersectWithTerm(searchQuery, this);
		obj.MergeOptional(this, other);
		Release();
		other.Release();
		return obj;
	}

	public override SearchOperation IntersectWithTerm(GalnoRas.Search.SearchQuery searchQuery, LightHitSet other)
	{
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>> smaller;
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>> larger;
		// Walks the smaller map and looks up in the larger one, keeping lookups to the smaller
		// count. Documents in only one side drop out: keys {1,2,3} and {2,3,4} give {2,3}, each
		// merged by ResultMerger.AddCountNodes.
		if (hits.Count <= other.hits.Count)
		{
			smaller = hits;
			larger = other.hits;
		}
		else
		{
			smaller = other.hits;
			larger = hits;
		}
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>> intersection = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>>();
		foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>> item in smaller)
		{
			int key = item.Key;
			if (larger.TryGetValue(key, out var value))
			{
				System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>> merged = ResultMerger.AddCountNodes(item.Value, value);
				intersection.Add(key, merged);
			}
		}
		// The result gets a new dictionary, so releasing either input afterwards does not affect
		// it.
		return new LightHitSet(searchQuery, startIndex, maxMatchCount, context, intersection);
	}

	public override SearchOperation IntersectWithSpan(GalnoRas.Search.SearchQuery searchQuery, PhraseMatches other)
	{
		// Mixing term hits with span entries yields a CompositeSearchQuery built from the merged
		// groups, not another term set.
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, HitDetail>> groups = ResultMerger.AddCountNodes(hits, other.GetEntries());
		return new CompositeSearchQuery(searchQuery, startIndex, maxMatchCount, context, groups);
	}

	public override SearchOperation IntersectWithPhrase(GalnoRas.Search.SearchQuery searchQuery, CompositeSearchQuery other)
	{
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, HitDetail>> groups = ResultMerger.AddCountNodes(hits, other.GetGroups());
		return new CompositeSearchQuery(searchQuery, startIndex, maxMatchCount, context, groups);
	}

	public override SearchOperation Union(GalnoRas.Search.SearchQuery searchQuery, SearchOperation other)
	{
		// Same double dispatch and release order as Intersect, but through the union methods.
		SearchOperation obj = other.UnionWithTerm(searchQuery, this);
		obj.MergeOptional(this, other);
		Release();
		other.Release();
		return obj;
	}

	public override SearchOperation UnionWithTerm(GalnoRas.Search.SearchQuery searchQuery, LightHitSet other)
	{
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>> larger;
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>> smaller;
		// The larger map is modified in place and becomes the result's map. Documents found in
		// both are replaced by the AddCountNodes merge, and documents only in the smaller map are
		// added with their inner dictionary shared rather than copied.
		if (hits.Count >= other.hits.Count)
		{
			larger = hits;
			smaller = other.hits;
		}
		else
		{
			larger = other.hits;
			smaller = hits;
		}
		foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>> item in smaller)
		{
			int key = item.Key;
			if (larger.TryGetValue(key, out var value))
			{
				System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>> merged = ResultMerger.AddCountNodes(value, item.Value);
				larger[key] = merged;
			}
			else
			{
				larger.Add(key, item.Value);
			}
		}
		return new LightHitSet(searchQuery, startIndex, maxMatchCount, context, larger);
	}

	public override SearchOperation UnionWithSpan(GalnoRas.Search.SearchQuery searchQuery, PhraseMatches other)
	{
		// The union with span or phrase entries goes through CombineDeepNodeMaps and yields a
		// CompositeSearchQuery.
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, HitDetail>> groups = ResultMerger.CombineDeepNodeMaps(hits, other.GetEntries());
		return new CompositeSearchQuery(searchQuery, startIndex, maxMatchCount, context, groups);
	}

	public override SearchOperation UnionWithPhrase(GalnoRas.Search.SearchQuery searchQuery, CompositeSearchQuery other)
	{
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, HitDetail>> groups = ResultMerger.CombineDeepNodeMaps(hits, other.GetGroups());
		return new CompositeSearchQuery(searchQuery, startIndex, maxMatchCount, context, groups);
	}

	public override SearchOperation Join(GalnoRas.Search.SearchQuery searchQuery, SearchOperation other)
	{
		// Removes every document id the other operand yields, so the result keeps only documents
		// absent from it. The removal edits this set's own map, which the new set then wraps.
		System.Collections.Generic.IEnumerator<int> enumerator = other.GetPositions();
		while (enumerator.MoveNext())
		{
			int current = enumerator.Current;
			hits.Remove(current);
		}
		LightHitSet obj = new LightHitSet(searchQuery, startIndex, maxMatchCount, context, hits);
		obj.MergeOptional(this, other);
		Release();
		other.Release();
		return obj;
	}

	public override bool IsMatchAt(int documentId)
	{
		// A match is decided by document id alone.
		return hits.ContainsKey(documentId);
	}

	public override System.Collections.Generic.IEnumerator<int> GetPositions()
	{
		// Positions are the document ids, in dictionary enumeration order.
		return hits.Keys.GetEnumerator();
	}

	public override GalnoRas.Search.Results.SearchResult SearchChunk(ReaderWriterLockWrapper indexLock, string queryText, SearchIndex4 index, GalnoRas.Search.Options.SearchOptions options, GalnoRas.Search.Common.ChunkSearchToken chunkToken, bool isComplete)
	{
		int count = hits.Count;
		// An empty set returns an empty result early, still carrying the optional flag.
		if (count == 0)
		{
			return new GalnoRas.Search.Results.SearchResult(new GalnoRas.Search.Results.FoundDocument[0], isOptional, queryText, chunkToken, isComplete);
		}
		System.Collections.Generic.List<GalnoRas.Search.Results.FoundDocument> list = new System.Collections.Generic.List<GalnoRas.Search.Results.FoundDocument>(count);
		foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>>> item in hits)
		{
			int documentId = item.Key;
			GalnoRas.Search.Results.DocumentInfo documentInfo = index.GetDocumentInfo(documentId);
			// Documents rejected by the configured filter are skipped, so the returned array can
			// be shorter than the list capacity.
			if (options.SearchDocumentFilter != null && !options.GetDocumentFilter().IsMatch(index, documentInfo.FilePath))
			{
				continue;
			}
			System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, int>> fields = item.Value;
			GalnoRas.Search.Results.FoundDocumentField[] foundFields = new GalnoRas.Search.Results.FoundDocumentField[fields.Count];
			int documentOccurrences = 0;
			int fieldIndex = 0;
			// Field totals are the sum of their term counts. Example: field A {x:2, y:3} gives 5
			// and field B {x:1} gives 1, so documentOccurrences is 6.
			foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<string, int>> fieldItem in fields)
			{
				// The field name shown in the result comes from GetDocumentTitle applied to the
				// field id.
				string fieldName = index.GetDocumentTitle(fieldItem.Key);
				int fieldOccurrences = 0;
				int termIndex = 0;
				string[] terms = new string[fieldItem.Value.Count];
				int[] termOccurrences = new int[fieldItem.Value.Count];
				foreach (System.Collections.Generic.KeyValuePair<string, int> termItem in fieldItem.Value)
				{
					string term = termItem.Key;
					int occurrences = termItem.Value;
					terms[termIndex] = term;
					termOccurrences[termIndex] = occurrences;
					fieldOccurrences += occurrences;
					termIndex++;
				}
				documentOccurrences += fieldOccurrences;
				foundFields[fieldIndex] = new GalnoRas.Search.Results.FoundDocumentField(fieldName, fieldOccurrences, 0.0, terms, termOccurrences, SearchOperation.EmptyInts, SearchOperation.EmptyStringArrays, SearchOperation.EmptyIntArrays);
				fieldIndex++;
			}
			// The score is documentOccurrences divided by the document length as a double: 6
			// occurrences in a length of 120 gives 0.05.
			int documentLength = index.GetDocumentLength(documentId);
			bool useCaseSensitiveSearch = options.UseCaseSensitiveSearch;
			// Attributes are fetched from the index under the lock wrapper only when
			// RetrieveAttributes is set; otherwise a shared empty array is used.
			string[] attributes = (options.RetrieveAttributes ? index.GetWordsForDocument(indexLock, documentInfo.FilePath) : SearchOperation.EmptyStrings);
			GalnoRas.Search.Results.FoundDocument foundDocument = new GalnoRas.Search.Results.FoundDocument(documentInfo, (double)documentOccurrences / (double)documentLength, documentOccurrences, foundFields, SearchOperation.EmptyInts, attributes, useCaseSensitiveSearch);
			list.Add(foundDocument);
		}
		return new GalnoRas.Search.Results.SearchResult(list.ToArray(), isOptional, queryText, chunkToken, isComplete);
	}
}
/// <summary>
/// origin, position, length and capacity are absolute indices into buffer. Public Position, Length
/// and Capacity subtract origin, so a view over part of an array reports sizes from its start.
/// </summary>
internal sealed class BufferStream : DataStream, IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] buffer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int origin;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int position;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int length;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int capacity;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool expandable;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool writable;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool isOpen;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool disposed;

	/// <summary>
	/// Starts empty and expandable at origin 0, so SetCapacity may reallocate the array.
	/// </summary>
	public BufferStream(int initialCapacity)
	{
		if (initialCapacity < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		buffer = new byte[initialCapacity];
		capacity = initialCapacity;
		expandable = true;
		writable = true;
		origin = 0;
		isOpen = true;
	}

	/// <summary>
	/// Wraps the whole array without copying. expandable keeps its default false, so the stream can
	/// never grow past data.Length.
	/// </summary>
	public BufferStream(byte[] data, bool isWritable)
	{
		if (data == null)
		{
			throw new ArgumentNullException();
		}
		buffer = data;
		capacity = data.Length;
		length = data.Length;
		writable = isWritable;
		origin = 0;
		isOpen = true;
	}

	/// <summary>
	/// Wraps a slice: index 10 and count 20 give origin 10, position 10, and length and capacity
	/// 30, so Length() reports 20. It never grows beyond the slice.
	/// </summary>
	public BufferStream(byte[] data, int index, int count, bool isWritable)
	{
		if (data == null)
		{
			throw new ArgumentNullException();
		}
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (data.Length - index < count)
		{
			throw new System.ArgumentException();
		}
		buffer = data;
		position = index;
		origin = index;
		length = (capacity = index + count);
		writable = isWritable;
		expandable = false;
		isOpen = true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool CanRead()
	{
		return isOpen;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool CanSeek()
	{
		return isOpen;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool CanWrite()
	{
		return writable;
	}

	/// <summary>
	/// Disposal only clears the flags; the array is kept. GetBuffer and ToArray check no flag, so
	/// they still work afterwards.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposed)
		{
			return;
		}
		if (disposing)
		{
			isOpen = false;
			writable = false;
			expandable = false;
		}
		disposed = true;
	}

	/// <summary>
	/// Growth goes to the largest of the requested size, 256 and twice the old capacity: capacity
	/// 300 needing 310 becomes 600, and capacity 0 needing 5 becomes 256. A negative request, as
	/// produced by int overflow, throws IOException.
	/// </summary>
	private bool EnsureCapacity(int value)
	{
		if (value < 0)
		{
			throw new IOException();
		}
		if (value > capacity)
		{
			int newCapacity = value;
			if (newCapacity < 256)
			{
				newCapacity = 256;
			}
			if (newCapacity < capacity * 2)
			{
				newCapacity = capacity * 2;
			}
			SetCapacity(newCapacity);
			// True means a new array was made, which is already zero-filled, so callers can skip
			// clearing.
			return true;
		}
		return false;
	}

	public override void Flush2()
	{
	}

	internal byte[] GetBuffer()
	{
		return buffer;
	}

	internal void GetBufferSegment(out int offset, out int end)
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		offset = origin;
		// end is the absolute length index, not a byte count; the live bytes are offset through
		// end minus one.
		end = length;
	}

	internal int GetPosition()
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		return position;
	}

	public int Skip(int count)
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		// Advances by at most the bytes left and never backwards: length 30, position 25, count 10
		// skips 5, and a negative count or a position past the end skips 0.
		int skipped = length - position;
		if (skipped > count)
		{
			skipped = count;
		}
		if (skipped < 0)
		{
			skipped = 0;
		}
		position += skipped;
		return skipped;
	}

	public int Capacity()
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		return capacity - origin;
	}

	public void SetCapacity(int value)
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		// Asking for the current capacity succeeds even on a non-expandable stream. Any other
		// value needs expandability and must not drop below length.
		if (value == capacity)
		{
			return;
		}
		if (!expandable)
		{
			throw new System.Exception();
		}
		if (value < length)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (value > 0)
		{
			byte[] newBuffer = new byte[value];
			if (length > 0)
			{
				// Copies from index 0, keeping every byte up to length.
				Buffer.BlockCopy(buffer, 0, newBuffer, 0, length);
			}
			buffer = newBuffer;
		}
		else
		{
			// A capacity of 0 leaves no array at all.
			buffer = null;
		}
		capacity = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override long Length()
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		return length - origin;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override long Position()
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		return position - origin;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetPosition(long value)
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (value > int.MaxValue)
		{
			throw new ArgumentOutOfRangeException();
		}
		// The position may be set past the end; reads there return nothing, and writes zero-fill
		// the gap.
		position = origin + (int)value;
	}

	public override int Read(byte[] data, int offset, int count)
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		if (data == null)
		{
			throw new ArgumentNullException();
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (data.Length - offset < count)
		{
			throw new System.ArgumentException();
		}
		int available = length - position;
		if (available > count)
		{
			available = count;
		}
		if (available <= 0)
		{
			return 0;
		}
		// Runs of 8 or fewer bytes are copied by a loop instead of Buffer.BlockCopy; both give the
		// same bytes.
		if (available <= 8)
		{
			int i = available;
			while (--i >= 0)
			{
				data[offset + i] = buffer[position + i];
			}
		}
		else
		{
			Buffer.BlockCopy(buffer, position, data, offset, available);
		}
		position += available;
		return available;
	}

	public override int ReadByte()
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		if (position >= length)
		{
			return -1;
		}
		return buffer[position++];
	}

	/// <summary>
	/// The parameter hides the origin field, so the field is reached as this.origin. Modes 0, 1 and
	/// 2 measure from the start of the view, the current position and the end. A target before the
	/// view's start throws IOException, while one past the end is allowed. Example: origin 10,
	/// length 30, Seek(-5, 2) sets position 25 and returns 15.
	/// </summary>
	public override long Seek(long offset, int origin)
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		if (offset > int.MaxValue)
		{
			throw new ArgumentOutOfRangeException();
		}
		switch (origin)
		{
		case 0:
			if (offset < 0)
			{
				throw new IOException();
			}
			position = this.origin + (int)offset;
			break;
		case 1:
			if (offset + position < this.origin)
			{
				throw new IOException();
			}
			position += (int)offset;
			break;
		case 2:
			if (length + offset < this.origin)
			{
				throw new IOException();
			}
			position = length + (int)offset;
			break;
		default:
			throw new System.ArgumentException();
		}
		return position - this.origin;
	}

	/// <summary>
	/// Sets the view's length; disposal clears writable, so a disposed stream throws here. Growing
	/// a non-expandable stream past its capacity throws in SetCapacity.
	/// </summary>
	public override void TruncateTo(long value)
	{
		if (!writable)
		{
			throw new System.Exception();
		}
		if (value > int.MaxValue)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (value < 0 || value > int.MaxValue - origin)
		{
			throw new ArgumentOutOfRangeException();
		}
		int newLength = origin + (int)value;
		// Growing within the existing array zeroes the old tail, since those bytes may hold data
		// from before a shrink; a freshly allocated array is already zero.
		if (!EnsureCapacity(newLength) && newLength > length)
		{
			Array.Clear(buffer, length, newLength - length);
		}
		length = newLength;
		// The position is pulled back so it never sits beyond a shortened end.
		if (position > newLength)
		{
			position = newLength;
		}
	}

	public byte[] ToArray()
	{
		byte[] copy = new byte[length - origin];
		// Copies only origin through length, whatever the current position.
		Buffer.BlockCopy(buffer, origin, copy, 0, length - origin);
		return copy;
	}

	public override void Write2(byte[] data, int offset, int count)
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		if (!writable)
		{
			throw new System.Exception();
		}
		if (data == null)
		{
			throw new ArgumentNullException();
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (data.Length - offset < count)
		{
			throw new System.ArgumentException();
		}
		int end = position + count;
		// A negative end means position plus count overflowed int.
		if (end < 0)
		{
			throw new IOException();
		}
		if (end > length)
		{
			// Writing from beyond the end leaves a gap that must read as zeros. Example: length
			// 10, position 14, count 4 clears indices 10 to 17 and then writes 14 to 17. A fresh
			// allocation skips the clear.
			bool mustZero = position > length;
			if (end > capacity && EnsureCapacity(end))
			{
				mustZero = false;
			}
			if (mustZero)
			{
				Array.Clear(buffer, length, end - length);
			}
			length = end;
		}
		if (count <= 8)
		{
			int i = count;
			while (--i >= 0)
			{
				buffer[position + i] = data[offset + i];
			}
		}
		else
		{
			Buffer.BlockCopy(data, offset, buffer, position, count);
		}
		// position becomes end only after the copy, which is why the copy loop indexes from the
		// old position.
		position = end;
	}

	public override void WriteByte(byte value)
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		if (!writable)
		{
			throw new System.Exception();
		}
		// Same gap rule as Write2: bytes between the old length and position are zeroed unless the
		// array was just reallocated.
		if (position >= length)
		{
			int newLength = position + 1;
			bool mustZero = position > length;
			if (newLength >= capacity && EnsureCapacity(newLength))
			{
				mustZero = false;
			}
			if (mustZero)
			{
				Array.Clear(buffer, length, position - length);
			}
			length = newLength;
		}
		buffer[position++] = value;
	}

	public void WriteTo(Stream stream)
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		if (stream == null)
		{
			throw new ArgumentNullException();
		}
		// Writes the whole view, origin through length, independent of position.
		stream.Write(buffer, origin, length - origin);
	}

	internal int ReadInt32()
	{
		if (!isOpen)
		{
			throw new System.Exception();
		}
		// The position moves 4 bytes before the bounds check. On a short read it is left at the
		// end of data before throwing, so those bytes count as consumed.
		int end = (position += 4);
		if (end > length)
		{
			position = length;
			throw new System.Exception();
		}
		// Little-endian: the byte at the lowest index is least significant, so bytes 01 00 00 00
		// give 1.
		return (buffer[end - 1] << 24) | (buffer[end - 2] << 16) | (buffer[end - 3] << 8) | buffer[end - 4];
	}
}
