/*
 * Helpers for document layout, key material and chart data. ParagraphFlattener tags child nodes
 * with bullet-list entries, then either merges child paragraphs into a target paragraph or moves
 * them next to it. DictionaryArrayStore backs a keyed float-array store with a dictionary the
 * caller supplies. KeyBlockFactory derives two key buffers from a salt once Initialize has loaded
 * its parameters. SeriesAnalyzer computes value ranges, distinct-value counts, per-row ranks and
 * column headers over a series of rows, keeping the latest result of each kind with the series and
 * version it came from, and it also derives box-plot statistics with quartile interpolation and
 * outlier counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenbeMex;

internal sealed class EmptyHelper
{
	public EmptyHelper()
	{
	}
}

internal static class ParagraphFlattener
{
	/// <summary>
	/// Walks the grandchildren: every node under each composite child gets a list entry. A child
	/// paragraph is folded into the target only while the target is still empty and i is 0; any
	/// other child is moved to the target's parent.
	/// </summary>
	private static void MergeChildren(Paragraph paragraph, CompositeNode compositeNode, LayoutOptions options, int i)
	{
		foreach (CompositeNode compositeNode2 in compositeNode.GetChildNodes(NodeType.Any, false))
		{
			foreach (Node node2 in compositeNode2.GetChildNodes(NodeType.Any, false))
			{
				// The result is ignored here; the call is made for its side effect of adding the
				// list entry to nodes that host runs.
				TryAddListEntry(node2, options);
			}
			// This is null when the child is not a paragraph, which makes CanMerge false and sends
			// the child to the parent.
			Paragraph paragraph2 = compositeNode2 as Paragraph;
			if (CanMerge(paragraph, i, paragraph2))
			{
				// Attributes are applied first, so the target carries the source paragraph's
				// formatting before the inlines arrive.
				paragraph.ApplyAttributes(paragraph2.GetAttributes());
				foreach (Inline inline in paragraph2.GetChildNodes(NodeType.Any, false))
				{
					paragraph.AppendChild(inline);
				}
				continue;
			}
			paragraph.ParentNode.AppendChild(compositeNode2);
		}
	}
	
	/// <summary>
	/// Merging needs a real paragraph, an empty target and the first pass (i is 0). After one merge
	/// the target has children, so later paragraphs go to the parent instead.
	/// </summary>
	private static bool CanMerge(Paragraph paragraph, int i, Paragraph paragraph2)
	{
		return paragraph2 != null && !paragraph.HasChildNodes && i == 0;
	}
	
	/// <summary>
	/// Handles each child that accepts a list entry. On the first pass a deep clone goes into the
	/// paragraph itself. On later passes the node is wrapped in a shallow copy of the paragraph
	/// (its formatting, no children), and that copy is appended to the parent.
	/// </summary>
	private static void CopyMarkedNodes(Paragraph paragraph, CompositeNode compositeNode, LayoutOptions options, int i)
	{
		foreach (Node node in compositeNode.GetChildNodes(NodeType.Any, false))
		{
			if (TryAddListEntry(node, options))
			{
				if (i == 0)
				{
					paragraph.AppendChild(node.Clone(true));
				}
				else
				{
					Paragraph paragraph2 = (Paragraph)paragraph.Clone(false);
					paragraph2.AppendChild(node);
					paragraph.ParentNode.AppendChild(paragraph2);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns false without change for nodes that are not paragraph hosts. Otherwise it adds a
	/// bullet-list entry using the list id and level from options and returns true.
	/// </summary>
	private static bool TryAddListEntry(Node node, LayoutOptions options)
	{
		PropertyBag4 properties = GetProperties(node);
		if (properties == null)
		{
			return false;
		}
		CloneableEntry entry = new CloneableEntry(FieldMarkerType.BulletList, options.GetListId(), options.GetListLevel());
		properties.Add(entry);
		return true;
	}
	
	/// <summary>
	/// Advances the reader until a token equals a fixed table string, then returns the reader's
	/// text at that point; returns null when the tokens run out with no match.
	/// </summary>
	private static string FindText(TokenReader4 iterator)
	{
		while (iterator.HasNext())
		{
			if (iterator.Next() == StringTable.Get(1247750711))
			{
				return iterator.GetText();
			}
		}
		return null;
	}
	
	/// <summary>
	/// Only nodes implementing IParagraphHost have runs; any other node yields null.
	/// </summary>
	private static PropertyBag4 GetProperties(Node node)
	{
		IParagraphHost host = node as IParagraphHost;
		if (host != null)
		{
			return host.GetRuns();
		}
		return null;
	}
}

/// <summary>
/// Keyed float-array store over a dictionary passed in by the caller. The dictionary is held by
/// reference, so entries added by either side are seen by both.
/// </summary>
internal sealed class DictionaryArrayStore : KeyedFloatArrayStore
{
	private Dictionary<string,float[]> values;
	
	public DictionaryArrayStore(Dictionary<string,float[]> values) : base(string.Empty)
	{
		SetValues(values);
	}
	
	private Dictionary<string,float[]> GetValues()
	{
		return values;
	}
	
	private void SetValues(Dictionary<string,float[]> value)
	{
		values = value;
	}
	
	/// <summary>
	/// Composite keys are the two parts joined by a fixed separator from the string table.
	/// </summary>
	protected override string ResolveKey(string str1, string str2)
	{
		return str1 + StringTable.Get(1247130987) + str2;
	}
	
	protected override string NormalizeKey(string key)
	{
		return key;
	}
	
	/// <summary>
	/// Fails early with KeyNotFoundException when the key is absent, so ReadValues can index the
	/// dictionary directly.
	/// </summary>
	protected override void PrepareKey(string key)
	{
		if (!GetValues().ContainsKey(key))
		{
			throw new KeyNotFoundException(StringTable.Get(1247130979) + key + StringTable.Get(1247130919));
		}
	}
	
	/// <summary>
	/// Returns the stored array itself, not a copy.
	/// </summary>
	protected override float[] ReadValues(string key)
	{
		return GetValues()[key];
	}
	
	/// <summary>
	/// Null arrays are rejected. Other arrays are stored as a shallow clone, so later edits to the
	/// caller's array do not reach the store. Dictionary.Add throws ArgumentException if the key
	/// already exists.
	/// </summary>
	protected override void WriteValues(string key, float[] @object)
	{
		if (@object == null)
		{
			throw new ArgumentException(StringTable.Get(1247130910));
		}
		GetValues().Add(key, (float[])@object.Clone());
	}
}

/// <summary>
/// Builds key pairs from a salt using the parameters of a cipher configuration. Initialize must run
/// first; until then config and random are null and every key call fails.
/// </summary>
internal sealed class KeyBlockFactory : CipherProviderBase
{
	private int keyBits;
	
	private int hashLength;
	
	private int blockSize;
	
	private int rounds;
	
	private int iterations;
	
	private int saltLength;
	
	/// <summary>
	/// Number of whole bytes needed for keyBits; set in Initialize.
	/// </summary>
	private int keyBytes;
	
	private CipherConfig config;
	
	private RandomSource random;
	
	public KeyBlockFactory()
	{
	}
	
	/// <summary>
	/// Uses 48 random bytes from the configured source as the salt.
	/// </summary>
	public KeyPair3 GenerateKey()
	{
		byte[] array = new byte[48];
		random.NextBytes(array);
		return CreateKeyCore(array);
	}
	
	public KeyPair3 CreateKey(byte[] salt)
	{
		return CreateKeyCore(salt);
	}
	
	public void Initialize(BitmapData2 data)
	{
		// The cast throws InvalidCastException unless data is a CipherConfig.
		config = (CipherConfig)data;
		random = data.GetRandom();
		keyBits = config.GetParameters().GetKeyBits();
		hashLength = config.GetParameters().GetHashLength();
		blockSize = config.GetParameters().GetBlockSize();
		rounds = config.GetParameters().GetRounds();
		iterations = config.GetParameters().GetIterations();
		saltLength = config.GetParameters().GetSaltLength();
		// Ceiling division: 256 bits gives 32 bytes, and 250 bits gives 257 / 8 = 32.
		keyBytes = (keyBits + 7) / 8;
	}
	
	/// <summary>
	/// A fresh engine per call receives the salt and two buffers. The first buffer is 40 bytes plus
	/// the key length; the second is 80 bytes plus the hash and key lengths. For example, a 32-byte
	/// key with a 20-byte hash gives 72 and 132 bytes.
	/// </summary>
	private KeyPair3 CreateKeyCore(byte[] salt)
	{
		CipherEngine2 engine = config.GetParameters().CreateEngine();
		byte[] iv = new byte[40 + keyBytes];
		byte[] key = new byte[80 + hashLength + keyBytes];
		engine.DeriveKeys(iv, key, salt);
		BinaryPayload7 keyData = new BinaryPayload7(config.GetParameters(), iv);
		CipherSource hashData = new CipherSource(config.GetParameters(), key);
		return new KeyPair3(keyData, hashData);
	}
}

internal sealed partial class SeriesAnalyzer
{
	/// <summary>
	/// Most recent range result together with the series it was computed for; replaced on every
	/// miss.
	/// </summary>
	private SeriesAnalyzer.RangeSeries rangeCache;
	
	/// <summary>
	/// Last distinct-count result, stored with the includeEmpty flag it was computed with.
	/// </summary>
	private SeriesAnalyzer.CountedSeries countCache;
	
	/// <summary>
	/// Last column list; on a hit its entries are copied into a new list.
	/// </summary>
	private SeriesAnalyzer.ColumnList columnCache;
	
	private SeriesAnalyzer.BoxStatisticsCache boxStatsCache;
	
	public SeriesAnalyzer()
	{
	}
	
	/// <summary>
	/// Returns null for a series with no nodes. Multi-level series take the min and max over every
	/// non-null argument of each row; other series use each point's MaxIndex. The result is cached
	/// with the series.
	/// </summary>
	internal SeriesAnalyzer.ValueRange GetValueRange(NodeCollection2 series)
	{
		if (!series.HasNodes())
		{
			return null;
		}
		if (rangeCache != null && rangeCache.Matches(series))
		{
			return rangeCache.GetRange();
		}
		double min = double.MaxValue;
		double max = double.MinValue;
		foreach (DataPoint point in series)
		{
			if (series.GetOwner() == AxisKind2.MultiLevel)
			{
				foreach (object argument in ((FieldCode4)point).GetArguments())
				{
					if (argument != null)
					{
						// Arguments are unboxed as double, so each non-null argument must be a
						// boxed double or the cast throws.
						double value = (double)argument;
						if (value < min)
						{
							min = value;
						}
						if (value > max)
						{
							max = value;
						}
					}
				}
				continue;
			}
			double pointValue = point.MaxIndex();
			if (pointValue < min)
			{
				min = pointValue;
			}
			if (pointValue > max)
			{
				max = pointValue;
			}
		}
		SeriesAnalyzer.ValueRange range = new SeriesAnalyzer.ValueRange(min, max);
		rangeCache = new SeriesAnalyzer.RangeSeries(range, series);
		return range;
	}
	
	/// <summary>
	/// Counts distinct values per argument position, compared case-insensitively through ToUpper,
	/// and sums the counts over all positions. With includeEmpty, empty values count as a value,
	/// and any break in the row indices 0, 1, 2, ... adds the empty string to every bucket.
	/// Example: rows 0 and 2 with ("a","x") and ("A","y") give position 0 the values "", "A" and
	/// position 1 the values "", "X", "Y", for a total of 5.
	/// </summary>
	internal int CountUniqueRows(NodeCollection2 series, bool includeEmpty)
	{
		if (countCache != null && countCache.Matches(series, includeEmpty))
		{
			return countCache.GetCount();
		}
		List<FieldCode4> rows = GetSortedRows(series);
		NodeList2<CellBucket> buckets = new NodeList2<CellBucket>();
		int previousIndex = -1;
		bool hasGaps = false;
		foreach (FieldCode4 row in rows)
		{
			// previousIndex starts at -1, so the first sorted row must have index 0 or a gap is
			// recorded. Once set, hasGaps stays true.
			hasGaps = hasGaps || (includeEmpty && row.GetIndex() != previousIndex + 1);
			previousIndex = row.GetIndex();
			for (int i = 0; i < row.ArgumentCount(); i++)
			{
				// Null arguments become empty strings, so the ToUpper call below never sees null.
				string text = EmptyIfNull((string)row.GetArguments()[i]);
				if (!string.IsNullOrEmpty(text) || includeEmpty)
				{
					// Buckets are created lazily per argument position, the first time a value is
					// kept there.
					CellBucket bucket = buckets[i];
					if (bucket == null)
					{
						bucket = new CellBucket();
						buckets.Set(i, bucket);
					}
					AddUnique(bucket, text.ToUpper());
				}
			}
		}
		// A gap stands for missing rows, which count as one empty value in each bucket returned by
		// GetItems.
		if (hasGaps)
		{
			foreach (CellBucket bucket in buckets.GetItems())
			{
				AddUnique(bucket, string.Empty);
			}
		}
		int count = SumCounts(buckets);
		countCache = new SeriesAnalyzer.CountedSeries(count, series, includeEmpty);
		return count;
	}
	
	/// <summary>
	/// Ranks the row at index by its first argument. Groups are numbered in order of first
	/// appearance. Rank counts rows in earlier groups, plus rows in the same group with a smaller
	/// value, or an equal value at a lower index. Position ends at the last slot of the row's
	/// group. Missing rows count as empty text with value double.MaxValue.
	/// </summary>
	internal SeriesAnalyzer.ScoreResult ScoreColumn(NodeCollection2 series, NodeCollection2 values, int index)
	{
		ReversedNameList current = (ReversedNameList)series[index];
		string currentText = (current != null) ? EmptyIfNull((string)current.GetArguments()[0]) : string.Empty;
		List<SeriesAnalyzer.ColumnEntry> entries = new List<SeriesAnalyzer.ColumnEntry>();
		DataPoint currentPoint = values[index];
		double currentValue = (currentPoint != null) ? currentPoint.MaxIndex() : double.MaxValue;
		SeriesAnalyzer.ScoreResult result = new SeriesAnalyzer.ScoreResult();
		// Stays int.MaxValue until the row's group is first met, so every differing row before
		// that point counts as preceding.
		result.SetBestIndex(int.MaxValue);
		result.SetUnique(true);
		// Starts at -1 so that the first counted row gives position 0.
		result.SetPosition(-1);
		// Loops to the larger of index and the series' max index, so an index past the last node
		// is still reached.
		for (int i = 0; i <= Math.Max(index, series.GetMaxIndex()); i++)
		{
			ReversedNameList other = (ReversedNameList)series[i];
			string otherText = (other != null) ? EmptyIfNull((string)other.GetArguments()[0]) : string.Empty;
			double otherValue = (values[i] != null) ? values[i].MaxIndex() : double.MaxValue;
			int entryIndex = AddEntry(entries, otherText, 0, i);
			// Example: texts A, B, A with values 5, 1, 3 and index 2. Rows 0 and 2 join group 0,
			// and B's group 1 is not earlier, so the result is rank 0, position 1, two groups, not
			// unique.
			if (otherText != currentText)
			{
				if (entryIndex < result.GetBestIndex())
				{
					result.SetRank(result.GetRank() + 1);
					result.SetPosition(result.GetPosition() + 1);
				}
			}
			else
			{
				if (otherValue < currentValue || (i < index && MathUtil.AreEqual(otherValue, currentValue)))
				{
					result.SetRank(result.GetRank() + 1);
				}
				result.SetPosition(result.GetPosition() + 1);
				result.SetBestIndex(entryIndex);
				if (i != index)
				{
					result.SetUnique(false);
				}
			}
		}
		result.SetGroupCount(entries.Count);
		return result;
	}
	
	/// <summary>
	/// Groups rows by their text at the deepest level (segment count minus one), sums each group's
	/// MaxIndex values, and sorts the groups by total, largest first. It reports the current text's
	/// place in that order. Returns null when the row is missing or its text there is empty; empty
	/// texts in other rows are skipped.
	/// </summary>
	internal SeriesAnalyzer.ScoreResult ScoreRun(NodeCollection2 series, NodeCollection2 values, int index)
	{
		int level = series.GetSegments().Count - 1;
		ReversedNameList current = (ReversedNameList)series[index];
		if (current == null)
		{
			return null;
		}
		string currentText = EmptyIfNull((string)current.GetArguments()[level]);
		if (currentText == string.Empty)
		{
			return null;
		}
		List<SeriesAnalyzer.ColumnEntry> entries = new List<SeriesAnalyzer.ColumnEntry>();
		SeriesAnalyzer.ScoreResult result = new SeriesAnalyzer.ScoreResult();
		result.SetUnique(true);
		for (int i = 0; i <= Math.Max(index, series.GetMaxIndex()); i++)
		{
			ReversedNameList other = (ReversedNameList)series[i];
			if (other != null)
			{
				string otherText = EmptyIfNull((string)other.GetArguments()[level]);
				if (!(otherText == string.Empty))
				{
					int entryIndex = AddEntry(entries, otherText, level, i);
					if (values[i] != null)
					{
						SeriesAnalyzer.ColumnEntry entry = entries[entryIndex];
						entry.SetTotal(entry.GetTotal() + values[i].MaxIndex());
					}
					if (i != index && otherText == currentText)
					{
						result.SetUnique(false);
					}
				}
			}
		}
		// List.Sort is not stable, so groups with equal totals may come out in any order. After
		// sorting, list positions no longer match the first-appearance numbers stored in the
		// entries.
		entries.Sort(new SeriesAnalyzer.DescendingScoreComparer());
		// The current text is non-empty and was added during the loop, so this finds a valid
		// position.
		result.SetBestIndex(FindEntry(entries, currentText));
		result.SetGroupCount(entries.Count);
		return result;
	}
	
	/// <summary>
	/// Builds header cells from rows in index order, scanning argument positions from the highest
	/// down to 0. A non-empty text emits a cell when it differs from the last text seen at that
	/// position, when a higher position of the same row has already emitted, or always at position
	/// 0. Example: rows [a, X] and [b, X] give X (position 1, row 0), a (0, row 0) and b (0, row
	/// 1).
	/// </summary>
	internal List<SeriesAnalyzer.ColumnEntry> GetColumns(NodeCollection2 series)
	{
		List<SeriesAnalyzer.ColumnEntry> columns = new List<SeriesAnalyzer.ColumnEntry>();
		// A hit copies the cached entries into a new list, so callers can change the returned list
		// without touching the cache.
		if (columnCache != null && columnCache.Matches(series))
		{
			columns.AddRange(columnCache.GetEntries());
			return columns;
		}
		List<FieldCode4> rows = GetSortedRows(series);
		NodeList2<string> lastTexts = new NodeList2<string>();
		foreach (FieldCode4 row in rows)
		{
			bool changed = false;
			for (int i = row.ArgumentCount() - 1; i >= 0; i--)
			{
				string text = (string)row.GetArguments()[i];
				if (!string.IsNullOrEmpty(text))
				{
					if (changed || text != lastTexts[i] || i == 0)
					{
						columns.Add(new SeriesAnalyzer.ColumnEntry(text, columns.Count, i, row.GetIndex()));
						// Unset slots read as null, so the first text at each position always
						// counts as different.
						lastTexts[i] = text;
						changed = true;
					}
				}
			}
		}
		columnCache = new SeriesAnalyzer.ColumnList(columns.ToArray(), series);
		return columns;
	}
	
	/// <summary>
	/// Returns the position of an existing entry with the same text, or appends a new entry
	/// numbered by the current count. Entries are never reordered here, so position and number
	/// agree.
	/// </summary>
	private static int AddEntry(List<SeriesAnalyzer.ColumnEntry> entries, string text, int textIndex, int index)
	{
		int num = FindEntry(entries, text);
		if (num >= 0)
		{
			return num;
		}
		SeriesAnalyzer.ColumnEntry item = new SeriesAnalyzer.ColumnEntry(text, entries.Count, textIndex, index);
		entries.Add(item);
		return item.GetIndex();
	}
	
	/// <summary>
	/// Linear search by ordinal text equality; returns -1 when the text is absent.
	/// </summary>
	private static int FindEntry(List<SeriesAnalyzer.ColumnEntry> entries, string text)
	{
		for (int i = 0; i < entries.Count; i++)
		{
			if (entries[i].GetText() == text)
			{
				return i;
			}
		}
		return -1;
	}
	
	private static int SumCounts(NodeList2<CellBucket> buckets)
	{
		int num = 0;
		foreach (CellBucket bucket in buckets.GetItems())
		{
			num += bucket.GetCount();
		}
		return num;
	}
	
	/// <summary>
	/// A negative IndexOf result is taken as the bitwise complement of the insertion point (the
	/// usual binary-search convention), so inserting there keeps the bucket sorted and
	/// duplicate-free. For example, -3 means insert at 2.
	/// </summary>
	private static void AddUnique(CellBucket stringSet, string str)
	{
		int num = stringSet.IndexOf(str);
		if (num < 0)
		{
			stringSet.Insert(~num, str);
		}
	}
	
	private static string EmptyIfNull(string str)
	{
		if (str == null)
		{
			return string.Empty;
		}
		return str;
	}
	
	/// <summary>
	/// Sorts the sample in place and returns the whiskers, quartiles, median, mean and the counts
	/// of low and high outliers. A single value makes all six statistics equal with no outliers.
	/// With two or three values the quartiles are the extremes, or in inclusive mode the midpoints
	/// between each extreme and the median.
	/// </summary>
	private static BoxStats ComputeBoxStats(string name, SampleData ds, OutputKind kind)
	{
		int low;
		int high;
		if (ds.GetCount() == 1)
		{
			double single = ds[0];
			return new BoxStats(name, single, single, single, single, single, single, 0, 0, ds.GetPoints());
		}
		bool inclusive = kind == OutputKind.Inclusive;
		ds.Sort();
		// For odd counts, half indexes the middle value. For even counts the median averages the
		// two values around it; for example, 4 values give (ds[2] + ds[1]) / 2.
		int half = ds.GetCount() / 2;
		double median;
		if (ds.GetCount() % 2 != 0)
		{
			median = ds[half];
		}
		else
		{
			median = (ds[half] + ds[half - 1]) / 2.0;
		}
		double sum = 0.0;
		for (int i = 0; i < ds.GetCount(); i++)
		{
			sum += ds[i];
		}
		double mean = sum / (double)ds.GetCount();
		if (ds.GetCount() <= 3)
		{
			int last = ds.GetCount() - 1;
			double lowerQuartile = inclusive ? ((ds[0] + median) / 2.0) : ds[0];
			double upperQuartile = inclusive ? ((ds[last] + median) / 2.0) : ds[last];
			return new BoxStats(name, ds[0], lowerQuartile, median, upperQuartile, ds[last], mean, 0, 0, ds.GetPoints());
		}
		// lowerIndex and remainder pick the sample pair and the interpolation weights for Q1, and
		// upperIndex mirrors lowerIndex from the top. Exclusive mode places Q1 at zero-based
		// (n+1)/4 - 1; inclusive mode places it at (n-1)/4.
		int lowerIndex = (half + (inclusive ? 1 : 0)) / 2;
		int upperIndex = ds.GetCount() - 1 - lowerIndex;
		int remainder = (ds.GetCount() + (inclusive ? 2 : 0)) % 4;
		double q1;
		double q3;
		// Example: 8 values in exclusive mode give lowerIndex 2, upperIndex 5 and remainder 0, so
		// Q1 = (ds[2] + 3*ds[1]) / 4, a quarter of the way from ds[1] to ds[2].
		switch (remainder)
		{
		case 0:
			q1 = (ds[lowerIndex] + 3.0 * ds[lowerIndex - 1]) / 4.0;
			q3 = (ds[upperIndex] + 3.0 * ds[upperIndex + 1]) / 4.0;
			break;
		case 1:
			q1 = (ds[lowerIndex] + ds[lowerIndex - 1]) / 2.0;
			q3 = (ds[upperIndex] + ds[upperIndex + 1]) / 2.0;
			break;
		case 2:
			q1 = (3.0 * ds[lowerIndex] + ds[lowerIndex - 1]) / 4.0;
			q3 = (3.0 * ds[upperIndex] + ds[upperIndex + 1]) / 4.0;
			break;
		default:
			q1 = ds[lowerIndex];
			q3 = ds[upperIndex];
			break;
		}
		// The fences lie 1.5 interquartile ranges beyond the quartiles. Each scan stops at the
		// first value inside its fence, which exists because the quartile lies between two sample
		// values. The whisker becomes that value, and the steps taken are the outlier counts.
		double lowerWhisker = q1 - 1.5 * (q3 - q1);
		for (low = 0; ds[low] < lowerWhisker; low++)
		{
		}
		lowerWhisker = ds[low];
		double upperWhisker = q3 + 1.5 * (q3 - q1);
		for (high = ds.GetCount() - 1; ds[high] > upperWhisker; high--)
		{
		}
		upperWhisker = ds[high];
		// Counts the values above the upper whisker; for example, high = 7 in 10 values leaves 2
		// high outliers.
		int highOutliers = ds.GetCount() - high - 1;
		return new BoxStats(name, lowerWhisker, q1, median, q3, upperWhisker, mean, low, highOutliers, ds.GetPoints());
	}
	
	/// <summary>
	/// Copies the series into a list sorted by row index. Each item must be a FieldCode4 or the
	/// cast throws.
	/// </summary>
	private static List<FieldCode4> GetSortedRows(NodeCollection2 series)
	{
		List<FieldCode4> rows = new List<FieldCode4>(series.GetNodeCount());
		foreach (DataPoint item in series)
		{
			rows.Add((FieldCode4)item);
		}
		rows.Sort(new SeriesAnalyzer.SeriesOrderComparer());
		return rows;
	}
	
	internal sealed partial class ScoreResult
	{
		/// <summary>
		/// The scored row's group number in ScoreColumn, or its place among the groups sorted by
		/// total in ScoreRun.
		/// </summary>
		private int bestIndex;
		
		private int groupCount;
		
		/// <summary>
		/// Zero-based count of rows ordered before the scored row; only ScoreColumn sets it.
		/// </summary>
		private int rank;
		
		/// <summary>
		/// Last zero-based slot of the row's group; stays -1 until a row is counted.
		/// </summary>
		private int position;
		
		/// <summary>
		/// Becomes false once another row with the same text is seen.
		/// </summary>
		private bool isUnique;
		
		public ScoreResult()
		{
		}
	}
	
	private sealed class DescendingScoreComparer : IComparer<SeriesAnalyzer.ColumnEntry>
	{
		public DescendingScoreComparer()
		{
		}
		
		/// <summary>
		/// Orders entries by total, largest first; equal totals compare as 0.
		/// </summary>
		int IComparer<SeriesAnalyzer.ColumnEntry>.Compare(SeriesAnalyzer.ColumnEntry x, SeriesAnalyzer.ColumnEntry y)
		{
			if (x.GetTotal() > y.GetTotal())
			{
				return -1;
			}
			if (x.GetTotal() < y.GetTotal())
			{
				return 1;
			}
			return 0;
		}
	}
	
	private sealed partial class CountedSeries : SeriesAnalyzer.SeriesHolder
	{
		private int count;
		
		/// <summary>
		/// includeEmpty is kept with the count because it changes the result for the same series.
		/// </summary>
		private readonly bool includeEmpty;
		
		internal CountedSeries(int count, NodeCollection2 series, bool includeEmpty) : base(series)
		{
			SetCount(count);
			this.includeEmpty = includeEmpty;
		}
	}
	
	private partial class SeriesHolder
	{
		private readonly NodeCollection2 series;
		
		/// <summary>
		/// Version read from the series when the holder is built, kept next to the series
		/// reference.
		/// </summary>
		private readonly int version;
		
		internal SeriesHolder(NodeCollection2 series)
		{
			this.series = series;
			this.version = series.GetVersion();
		}
	}
	
	internal sealed class ValueRange
	{
		private double minimum;
		
		private double maximum;
		
		internal ValueRange(double min, double max)
		{
			SetMinimum(min);
			SetMaximum(max);
		}
		
		internal double Minimum()
		{
			return minimum;
		}
		
		private void SetMinimum(double value)
		{
			minimum = value;
		}
		
		internal double Maximum()
		{
			return maximum;
		}
		
		private void SetMaximum(double value)
		{
			maximum = value;
		}
	}
	
	private sealed partial class ColumnList : SeriesAnalyzer.SeriesHolder
	{
		private SeriesAnalyzer.ColumnEntry[] entries;
		
		internal ColumnList(SeriesAnalyzer.ColumnEntry[] entries, NodeCollection2 series) : base(series)
		{
			SetEntries(entries);
		}
	}
	
	private sealed partial class BoxStatisticsCache
	{
		private BoxStats[] statistics;
		
		private readonly NodeCollection2 series;
		
		/// <summary>
		/// The versions of both collections and the output kind are captured when the cache is
		/// built.
		/// </summary>
		private readonly int seriesVersion;
		
		private readonly NodeCollection2 values;
		
		private readonly int valuesVersion;
		
		private readonly OutputKind kind;
		
		internal BoxStatisticsCache(BoxStats[] statistics, NodeCollection2 series, NodeCollection2 values, OutputKind kind)
		{
			SetStatistics(statistics);
			this.series = series;
			this.seriesVersion = series.GetVersion();
			this.values = values;
			this.valuesVersion = values.GetVersion();
			this.kind = kind;
		}
	}
	
	private sealed class SeriesOrderComparer : IComparer<FieldCode4>
	{
		public SeriesOrderComparer()
		{
		}
		
		/// <summary>
		/// Uses the index difference as the comparison, giving ascending row index order.
		/// </summary>
		int IComparer<FieldCode4>.Compare(FieldCode4 x, FieldCode4 y)
		{
			return x.GetIndex() - y.GetIndex();
		}
	}
	
	private sealed partial class RangeSeries : SeriesAnalyzer.SeriesHolder
	{
		private SeriesAnalyzer.ValueRange range;
		
		internal RangeSeries(SeriesAnalyzer.ValueRange range, NodeCollection2 series) : base(series)
		{
			SetRange(range);
		}
	}
	
	internal sealed partial class ColumnEntry
	{
		private string text;
		
		/// <summary>
		/// Creation-order number; in a column list this is the entry's slot in that list.
		/// </summary>
		private int index;
		
		/// <summary>
		/// Argument position the text came from.
		/// </summary>
		private int level;
		
		/// <summary>
		/// Row index the text came from.
		/// </summary>
		private int row;
		
		/// <summary>
		/// Sum of the group's values, accumulated by ScoreRun.
		/// </summary>
		private double total;
		
		internal ColumnEntry(string text, int index, int level, int row)
		{
			SetText(text);
			SetIndex(index);
			SetLevel(level);
			SetRow(row);
		}
	}
}
