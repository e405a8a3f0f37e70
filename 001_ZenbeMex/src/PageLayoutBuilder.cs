/*
 * Infers page numbering for a sequence of pages from the text of their headers and footers, then
 * writes numbering settings and field substitutions back into each page source. Relayout runs a
 * fixed pipeline. It collects numeric candidates per header or footer line and groups them into
 * runs with digit widths. It detects one page value per page index and classifies candidates as
 * page numbers, totals, section totals or fixed values. It finds the page indexes where numbering
 * restarts. The candidates, the per-page PageNumberInfo array and the restart flags are mutated in
 * place by successive steps, so their order matters: later steps read the sequential flags,
 * sources and filled-in pages set by earlier ones.
 */
using System.Linq;

internal sealed partial class PageLayoutBuilder
{
	[System.Serializable]
	private sealed partial class DelegateCache
	{
		/// <summary>
		/// Single instance whose instance methods back every lazily created static delegate below;
		/// each Cached field is filled on first use through the null-coalescing assignment at its
		/// call site and reused by later calls.
		/// </summary>
		public static readonly DelegateCache Shared = new DelegateCache();

		public static System.Func<PageNumberCandidate, int> CachedPageKeySelector;

		public static System.Func<LayoutContext8, System.Collections.Generic.IEnumerable<Paragraph2>> CachedLineSelector;

		public static System.Func<RunSequence, BorderInfo2> CachedTokenSelector;

		public static System.Func<BorderInfo2, bool> CachedTokenPredicate;

		public static System.Func<string, bool> CachedNonEmptyPredicate;

		/// <summary>
		/// The MemberNames lists give names to the four components of the ConnectorCandidate built
		/// in CollectCandidates: page index, run list, token array and template string.
		/// </summary>
		[MemberNames(new string[] { "PageIndex", "Words", "Tokens", "Template" })]
		public static System.Func<ConnectorCandidate<int, System.Collections.Generic.List<RunSequence>, BorderInfo2[], string>, string> CachedTemplateSelector;

		[MemberNames(new string[] { "PageIndex", "Words", "Tokens", "Template" })]
		public static System.Func<ConnectorCandidate<int, System.Collections.Generic.List<RunSequence>, BorderInfo2[], string>, int> CachedPageIndexSelector;

		public static System.Func<string, string> CachedLabelSelector;

		public static System.Func<System.Linq.IGrouping<string, string>, int> CachedGroupCountSelector;

		public static System.Func<System.Linq.IGrouping<string, string>, string> CachedGroupKeySelector;

		public static System.Func<System.Linq.IGrouping<string, string>, string> CachedGroupNameSelector;

		public static System.Func<PageNumberCandidate, string> CachedMarkerKeySelector;

		public static System.Func<PageNumberCandidate, int> CachedPageOrderSelector;

		public static System.Func<System.Collections.Generic.List<PageNumberCandidate>, bool> CachedRunPredicate;

		public static System.Func<System.Collections.Generic.List<PageNumberCandidate>, int> CachedRunLengthSelector;

		public static System.Func<PageNumberCandidate, bool> CachedVisiblePredicate;

		public static System.Func<PageNumberCandidate, bool> CachedPlainKindPredicate;

		public static System.Func<PageNumberCandidate, int> CachedLevelSelector;

		public static System.Func<PageNumberCandidate, bool> CachedPageMatchPredicate;

		public static System.Func<PageNumberCandidate, bool> CachedStylePredicate;

		[MemberNames(new string[] { "Value", "PageStyle" })]
		public static System.Func<PageNumberCandidate, Pair3<int, BorderKind4>> CachedValueStyleSelector;

		public static System.Func<PageNumberCandidate, int> CachedPageSelector;

		[MemberNames(new string[] { "Value", "PageStyle" })]
		public static System.Func<System.Linq.IGrouping<Pair3<int, BorderKind4>, PageNumberCandidate>, int> CachedGroupValueSelector;

		[MemberNames(new string[] { "Value", "PageStyle" })]
		public static System.Func<System.Linq.IGrouping<Pair3<int, BorderKind4>, PageNumberCandidate>, int> CachedCandidateCountSelector;

		public static System.Func<PageNumberCandidate, bool> CachedRepeatedPredicate;

		[MemberNames(new string[] { "Page", "Total", "Value" })]
		public static System.Func<EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>, int> CachedSpanValueSelector;

		[MemberNames(new string[] { "Page", "Total", "Value" })]
		public static System.Func<System.Linq.IGrouping<int, EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>>, int> CachedSpanTotalSelector;

		[MemberNames(new string[] { "Page", "Total", "Value" })]
		public static System.Func<System.Linq.IGrouping<int, EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>>, bool> CachedSinglePredicate;

		public static System.Func<System.Linq.IGrouping<int, PageNumberCandidate>, System.Collections.Generic.IEnumerable<PageNumberCandidate>> CachedGroupItemsSelector;

		public static System.Func<bool, bool> CachedNegation;

		public static System.Func<PageNumberCandidate, bool> CachedFramePredicate;

		public static System.Func<PageNumberCandidate, System.Collections.Generic.List<PageNumberCandidate>> CachedFrameGroupSelector;

		public static System.Predicate<PageNumberInfo> CachedAssignedPredicate;

		internal int SelectPageKey(PageNumberCandidate d)
		{
			return d.GetPageIndex();
		}

		internal int CountGroup(System.Linq.IGrouping<string, string> x)
		{
			return x.Count();
		}

		internal string SelectGroupKey(System.Linq.IGrouping<string, string> x)
		{
			return x.Key;
		}

		internal string SelectGroupName(System.Linq.IGrouping<string, string> x)
		{
			return x.Key;
		}

		internal int SelectPageIndex(PageNumberCandidate dcv)
		{
			return dcv.GetPageIndex();
		}

		/// <summary>
		/// Used by AssignDigitCounts so that only Number-kind candidates contribute digit levels.
		/// </summary>
		internal bool IsPlainKind(PageNumberCandidate x)
		{
			return x.GetInfo().GetKind() == BorderKind4.Number;
		}

		internal int SelectLevel(PageNumberCandidate x)
		{
			return x.GetInfo().GetPrimaryCount();
		}

		/// <summary>
		/// Grouping key for DetectPageNumbers, so candidates only vote together when they agree on
		/// both the value and the kind.
		/// </summary>
		internal Pair3<int, BorderKind4> SelectValueAndStyle(PageNumberCandidate d)
		{
			return new Pair3<int, BorderKind4>(d.GetInfo().GetPrimaryValue(), d.GetInfo().GetKind());
		}

		internal int SelectGroupValue(System.Linq.IGrouping<Pair3<int, BorderKind4>, PageNumberCandidate> v)
		{
			return v.Key.First;
		}

		internal int CountCandidates(System.Linq.IGrouping<Pair3<int, BorderKind4>, PageNumberCandidate> v)
		{
			return v.Count();
		}

		internal bool IsRepeatedCandidate(PageNumberCandidate d)
		{
			return d.IsSequential();
		}

		internal int SelectSpanTotal(System.Linq.IGrouping<int, EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>> d)
		{
			return d.Key;
		}

		/// <summary>
		/// Used by MarkTotalFields to reject a span whose total value is backed by just one
		/// pairing.
		/// </summary>
		internal bool IsSingle(System.Linq.IGrouping<int, EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>> d)
		{
			return d.Count() == 1;
		}

		internal System.Collections.Generic.IEnumerable<PageNumberCandidate> SelectGroupItems(System.Linq.IGrouping<int, PageNumberCandidate> d)
		{
			return d;
		}

		/// <summary>
		/// Returns the same sequential flag as IsRepeatedCandidate; the flag is set per marker
		/// group in GroupIntoRuns.
		/// </summary>
		internal bool IsFrameMember(PageNumberCandidate d)
		{
			return d.IsSequential();
		}

		/// <summary>
		/// Used with Array.FindLastIndex in AddRestartPages to find the nearest earlier page that
		/// has a detected value.
		/// </summary>
		internal bool IsAssigned(PageNumberInfo d)
		{
			return d != null;
		}
	}

	private sealed class StyleLevelFilter
	{
		/// <summary>
		/// Distinct primary counts of visible Number-kind candidates; IsAtOrAboveMinLevel reads
		/// only the first entry, which AssignDigitCounts relies on only when the list holds exactly
		/// one value.
		/// </summary>
		public System.Collections.Generic.List<int> LevelValues;

		internal bool IsAtOrAboveMinLevel(PageNumberCandidate d)
		{
			return d.GetInfo().GetPrimaryCount() >= LevelValues[0];
		}
	}

	private sealed partial class PageArrayContext
	{
		/// <summary>
		/// PageArray is the detected-page array handed to HasAssignedPage; the two delegate fields
		/// are created once per context and reused for every run group in MarkFixedValues.
		/// </summary>
		public PageNumberInfo[] PageArray;

		public System.Func<PageNumberCandidate, bool> SkipPredicate;

		public System.Func<PageNumberCandidate, int> StyleSelector;

		internal int SelectValue(PageNumberCandidate d)
		{
			return d.GetInfo().GetPrimaryValue();
		}
	}

	private sealed class PageRange2
	{
		/// <summary>
		/// StartPage and EndPage are page indexes taken from one FindSequences entry, inclusive at
		/// both ends.
		/// </summary>
		public int StartPage;

		public int EndPage;

		/// <summary>
		/// Tests the Total candidate's primary value against the inclusive range. For example, with
		/// StartPage 2 and EndPage 9, a value of 10 fails and a value of 9 passes.
		/// </summary>
		internal bool IsInRange(EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int> d)
		{
			if (d.Total.GetInfo().GetPrimaryValue() >= StartPage)
			{
				return d.Total.GetInfo().GetPrimaryValue() <= EndPage;
			}
			return false;
		}
	}

	private sealed class PageCursor
	{
		/// <summary>
		/// Expected value for the page being examined in DetectPageNumbers, extrapolated from the
		/// last detected page.
		/// </summary>
		public int ExpectedPage;

		/// <summary>
		/// Shared with every other cursor of the same DetectPageNumbers call, so a page detected
		/// earlier changes what later cursors compare against.
		/// </summary>
		public PageStateHolder Cursor;

		internal bool MatchesExpectedPage(PageNumberCandidate d)
		{
			// A candidate matches when its value equals the expected page and, once any page has
			// been detected, its effective kind equals that page's style. Before the first
			// detection, the value alone decides.
			if (d.GetInfo().GetPrimaryValue() == ExpectedPage)
			{
				if (Cursor.Page != null)
				{
					return Cursor.Page.GetStyle() == d.GetInfo().GetEffectiveKind();
				}
				return true;
			}
			return false;
		}

		internal int DistanceFromExpected([MemberNames(new string[] { "Value", "PageStyle" })] System.Linq.IGrouping<Pair3<int, BorderKind4>, PageNumberCandidate> d)
		{
			// Example: expected page 5 and group value 7 give distance 2, so a group with value 5
			// ranks ahead of it in DetectPageNumbers.
			return System.Math.Abs(d.Key.First - ExpectedPage);
		}
	}

	private sealed partial class TokenScanner
	{
		/// <summary>
		/// FindTotalAfter sets Tokens to the candidate's run list and advances Index across it;
		/// MatchPredicate is built once per scanner and reused at each position.
		/// </summary>
		public System.Collections.Generic.List<RunSequence> Tokens;

		public int Index;

		public System.Func<PageNumberCandidate, bool> MatchPredicate;
	}

	private sealed partial class PageSpanContext
	{
		public PageNumberInfo[] Pages;

		/// <summary>
		/// Delegate over SelectMaxPage, created on first use and cached on this context;
		/// MarkTotalFields compares the chosen total against its maximum over the matches.
		/// </summary>
		[MemberNames(new string[] { "Page", "Total", "Value" })]
		public System.Func<EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>, int> MaxPageSelector;
	}

	private sealed class PageStateHolder
	{
		/// <summary>
		/// Most recently detected page, or null before the first detection in DetectPageNumbers.
		/// </summary>
		public PageNumberInfo Page;
	}

	private sealed partial class TokenHolder
	{
		public BorderInfo2[] Tokens;
	}

	private sealed class SplitWords
	{
		public string[] Words;

		internal bool MatchesWords(string[] d)
		{
			return IsSimilarTemplate(Words, d);
		}
	}

	public void Relayout(System.Collections.Generic.IReadOnlyList<ContentSource2> d)
	{
		// A null list throws; an empty list returns before any page source is touched.
		if (d == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077000571));
		}
		if (d.Count == 0)
		{
			return;
		}
		System.Collections.Generic.List<PageNumberCandidate> list = CollectCandidates(d);
		// Must precede the later steps, because it sets each candidate's run, sequential flag,
		// template count and digit count, which detection and classification read.
		GroupIntoRuns(list);
		// Restart flag for each page index: true when the previous page ends in a NewSection
		// break.
		bool[] array = FindSectionRestarts(d);
		// Maps page index to its candidates; an index with no candidates yields an empty sequence
		// rather than failing.
		System.Linq.ILookup<int, PageNumberCandidate> entries = list.ToLookup(DelegateCache.CachedPageKeySelector ?? (DelegateCache.CachedPageKeySelector = new System.Func<PageNumberCandidate, int>(DelegateCache.Shared.SelectPageKey)));
		// One entry per page, null where no value could be chosen.
		PageNumberInfo[] data = DetectPageNumbers(d.Count, entries);
		MarkPageFields(data, entries);
		// Returns the (start, end) index spans accepted as section-page totals. These spans drive
		// the extra restart points in AddRestartPages.
		System.Collections.Generic.List<Pair3<int, int>> value = MarkTotalFields(d.Count, data, entries, array);
		MarkFixedValues(data, list);
		// Also fills null entries of data at new restart points, so ApplyPageNumbering sees values
		// there.
		bool[] flags = AddRestartPages(data, array, value);
		ApplyPageNumbering(d, data, flags);
		ApplyFields(list, d);
	}

	/// <summary>
	/// Walks every header and footer of every page and turns each non-blank line into a template
	/// string made of a header or footer prefix plus its non-empty formatted tokens. After similar
	/// templates are merged, every non-null token becomes a PageNumberCandidate. Its field key
	/// combines the canonical template, that template's occurrence number on the page and the
	/// token's position among the line's non-null tokens.
	/// </summary>
	private static System.Collections.Generic.List<PageNumberCandidate> CollectCandidates(System.Collections.Generic.IReadOnlyList<ContentSource2> d)
	{
		System.Collections.Generic.List<ConnectorCandidate<int, System.Collections.Generic.List<RunSequence>, BorderInfo2[], string>> list = new System.Collections.Generic.List<ConnectorCandidate<int, System.Collections.Generic.List<RunSequence>, BorderInfo2[], string>>();
		for (int i = 0; i < d.Count; i++)
		{
			foreach (System.Collections.Generic.KeyValuePair<ZenbeMex.HeaderFooterType, HeaderFooterContent> pair in d[i].GetHeaderFooters())
			{
				string prefix = (HeaderFooterTypes.IsHeader(pair.Key) ? StringTable2.Lookup(-2076887866) : StringTable2.Lookup(-2076887850));
				System.Collections.Generic.IEnumerable<Paragraph2> enumerable = pair.Value.GetContexts().SelectMany(DelegateCache.CachedLineSelector ?? (DelegateCache.CachedLineSelector = new System.Func<LayoutContext8, System.Collections.Generic.IEnumerable<Paragraph2>>(DelegateCache.Shared.SelectLines)));
				foreach (Paragraph2 paragraph in enumerable)
				{
					// A new holder per paragraph binds FormatToken to this paragraph's token
					// array.
					TokenHolder holder = new TokenHolder();
					// A null paragraph or one with no runs produces no candidate line.
					System.Collections.Generic.List<RunSequence> list2 = paragraph?.GetRuns();
					if (list2 != null && list2.Count != 0)
					{
						holder.Tokens = list2.Select(DelegateCache.CachedTokenSelector ?? (DelegateCache.CachedTokenSelector = new System.Func<RunSequence, BorderInfo2>(DelegateCache.Shared.SelectToken))).ToArray();
						// Lines whose every token is rejected by IsBlankToken are dropped
						// entirely.
						if (!holder.Tokens.All(DelegateCache.CachedTokenPredicate ?? (DelegateCache.CachedTokenPredicate = new System.Func<BorderInfo2, bool>(DelegateCache.Shared.IsBlankToken))))
						{
							// The indexed Select overload passes each run together with its
							// position to FormatToken; empty results are filtered before joining.
							string arg = prefix + StringTable2.Lookup(-2076808866) + string.Join(StringTable2.Lookup(-2076808866), list2.Select(new System.Func<RunSequence, int, string>(holder.FormatToken)).Where(DelegateCache.CachedNonEmptyPredicate ?? (DelegateCache.CachedNonEmptyPredicate = new System.Func<string, bool>(DelegateCache.Shared.IsNonEmpty))));
							list.Add(new ConnectorCandidate<int, System.Collections.Generic.List<RunSequence>, BorderInfo2[], string>(i, list2, holder.Tokens, arg));
						}
					}
				}
			}
		}
		// Every template in the list becomes a key of the returned map, so the lookup at the start
		// of the page loop below cannot miss.
		System.Collections.Generic.Dictionary<string, string> anonymousUrlMap = MergeSimilarTemplates(from v in list
			select v.Template);
		System.Collections.Generic.List<PageNumberCandidate> list3 = new System.Collections.Generic.List<PageNumberCandidate>();
		// Groups come out in first-seen order, which is ascending page order because lines were
		// collected page by page.
		System.Collections.Generic.IEnumerable<System.Linq.IGrouping<int, ConnectorCandidate<int, System.Collections.Generic.List<RunSequence>, BorderInfo2[], string>>> enumerable2 = from v in list
			group v by v.PageIndex;
		foreach (System.Linq.IGrouping<int, ConnectorCandidate<int, System.Collections.Generic.List<RunSequence>, BorderInfo2[], string>> item in enumerable2)
		{
			System.Collections.Generic.Dictionary<string, int> urlOccurrences = new System.Collections.Generic.Dictionary<string, int>();
			foreach (ConnectorCandidate<int, System.Collections.Generic.List<RunSequence>, BorderInfo2[], string> item2 in item)
			{
				int pageIndex = item2.PageIndex;
				System.Collections.Generic.List<RunSequence> words = item2.Words;
				BorderInfo2[] tokens = item2.Tokens;
				string template = item2.Template;
				string text = anonymousUrlMap[template];
				// TryGetValue leaves value at 0 for the first occurrence, so two identical footers
				// on one page get occurrence numbers 0 and 1 in their field keys.
				urlOccurrences.TryGetValue(text, out var value);
				urlOccurrences[text] = value + 1;
				int num = 0;
				// tokens was built from this same run list, so both have the same length and the
				// indexes line up.
				for (int i3 = 0; i3 < words.Count; i3++)
				{
					BorderInfo2 token = tokens[i3];
					if (token != null)
					{
						// num counts only non-null tokens, so the numbering in the key skips
						// positions whose token is null.
						list3.Add(new PageNumberCandidate(pageIndex, words, i3, token, string.Format(StringTable2.Lookup(-2077000526), text, value, num++)));
					}
				}
			}
		}
		return list3;
	}

	/// <summary>
	/// Collapses near-duplicate templates onto one representative. Identical templates are grouped,
	/// most frequent first, with ties broken by ordinal key. Each is compared against the
	/// representatives kept so far. The first similar one wins, and the template maps to that
	/// representative joined again with the separator string. Otherwise the template becomes a new
	/// representative mapping to itself. For example, a template seen five times is kept before a
	/// similar one seen twice, so the rarer one maps onto it.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, string> MergeSimilarTemplates(System.Collections.Generic.IEnumerable<string> d)
	{
		System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
		System.Collections.Generic.List<string[]> list = new System.Collections.Generic.List<string[]>();
		System.Collections.Generic.IEnumerable<string> enumerable = d.GroupBy(DelegateCache.CachedLabelSelector ?? (DelegateCache.CachedLabelSelector = new System.Func<string, string>(DelegateCache.Shared.SelectLabel)))
			.OrderByDescending(DelegateCache.CachedGroupCountSelector ?? (DelegateCache.CachedGroupCountSelector = new System.Func<System.Linq.IGrouping<string, string>, int>(DelegateCache.Shared.CountGroup)))
			.ThenBy(DelegateCache.CachedGroupKeySelector ?? (DelegateCache.CachedGroupKeySelector = new System.Func<System.Linq.IGrouping<string, string>, string>(DelegateCache.Shared.SelectGroupKey)), System.StringComparer.Ordinal)
			.Select(DelegateCache.CachedGroupNameSelector ?? (DelegateCache.CachedGroupNameSelector = new System.Func<System.Linq.IGrouping<string, string>, string>(DelegateCache.Shared.SelectGroupName)));
		foreach (string item in enumerable)
		{
			SplitWords split = new SplitWords();
			split.Words = item.Split(new char[1] { '\u0001' });
			string[] key = list.FirstOrDefault(new System.Func<string[], bool>(split.MatchesWords));
			if (key == null)
			{
				list.Add(split.Words);
				dictionary[item] = item;
			}
			else
			{
				dictionary[item] = string.Join(StringTable2.Lookup(-2076808866), key);
			}
		}
		return dictionary;
	}

	private static bool IsSimilarTemplate(string[] d, string[] e)
	{
		// Templates with a different segment count or a different first segment are never similar.
		if (d.Length != e.Length || d[0] != e[0])
		{
			return false;
		}
		int num = 0;
		int num2 = 0;
		for (int i = 1; i < d.Length; i++)
		{
			// Segments equal to the StringTable2 marker must sit at the same positions in both
			// arrays. They are left out of the difference count.
			bool num3 = d[i] == StringTable2.Lookup(-2076957806);
			if (num3 != (e[i] == StringTable2.Lookup(-2076957806)))
			{
				return false;
			}
			if (!num3)
			{
				num++;
				if (d[i] != e[i])
				{
					num2++;
				}
			}
		}
		// At most a quarter of the non-marker segments, rounded down, may differ. With 8 such
		// segments 2 may differ; with 3 segments none may differ.
		return num2 <= num / 4;
	}

	/// <summary>
	/// Per marker key, sorts candidates by page index and splits them into runs. A candidate
	/// extends the last run when it has the same effective kind, sits on a later page, and its
	/// value grows exactly as much as the page index. For example, values 3, 4 and 6 on pages 2, 3
	/// and 5 form one run, while value 3 on both pages 2 and 3 starts a new run.
	/// </summary>
	private static void GroupIntoRuns(System.Collections.Generic.List<PageNumberCandidate> d)
	{
		foreach (System.Linq.IGrouping<string, PageNumberCandidate> item in d.GroupBy(DelegateCache.CachedMarkerKeySelector ?? (DelegateCache.CachedMarkerKeySelector = new System.Func<PageNumberCandidate, string>(DelegateCache.Shared.SelectMarkerKey))))
		{
			System.Collections.Generic.List<PageNumberCandidate> list = item.OrderBy(DelegateCache.CachedPageOrderSelector ?? (DelegateCache.CachedPageOrderSelector = new System.Func<PageNumberCandidate, int>(DelegateCache.Shared.SelectPageIndex))).ToList();
			System.Collections.Generic.List<System.Collections.Generic.List<PageNumberCandidate>> list2 = new System.Collections.Generic.List<System.Collections.Generic.List<PageNumberCandidate>>();
			foreach (PageNumberCandidate item2 in list)
			{
				// With no runs yet, run and previous are null, so the first candidate always opens
				// a new run.
				System.Collections.Generic.List<PageNumberCandidate> run = list2.Count > 0 ? list2[list2.Count - 1] : null;
				PageNumberCandidate previous = run?[run.Count - 1];
				if (previous != null && previous.GetInfo().GetEffectiveKind() == item2.GetInfo().GetEffectiveKind() && previous.GetPageIndex() < item2.GetPageIndex() && item2.GetInfo().GetPrimaryValue() - previous.GetInfo().GetPrimaryValue() == item2.GetPageIndex() - previous.GetPageIndex())
				{
					run.Add(item2);
				}
				else
				{
					list2.Add(new System.Collections.Generic.List<PageNumberCandidate> { item2 });
				}
			}
			// Twice the total length of the runs accepted by IsRun. The comparison with count
			// below marks the whole group sequential when those runs cover at least half of it.
			// For example, 5 of 10 candidates gives 10 >= 10.
			int num = list2.Where(DelegateCache.CachedRunPredicate ?? (DelegateCache.CachedRunPredicate = new System.Func<System.Collections.Generic.List<PageNumberCandidate>, bool>(DelegateCache.Shared.IsRun))).Sum(DelegateCache.CachedRunLengthSelector ?? (DelegateCache.CachedRunLengthSelector = new System.Func<System.Collections.Generic.List<PageNumberCandidate>, int>(DelegateCache.Shared.SelectRunLength))) * 2;
			int count = list.Count;
			foreach (System.Collections.Generic.List<PageNumberCandidate> item3 in list2)
			{
				foreach (PageNumberCandidate item4 in item3)
				{
					// Every member of a run shares the same list instance, which MarkFixedValues
					// later de-duplicates by reference.
					item4.SetRun(item3);
					item4.SetSequential(num >= count);
					item4.SetTemplateCount(count);
				}
			}
			AssignDigitCounts(list);
		}
	}

	/// <summary>
	/// Chooses a zero-padding width for each visible candidate of one marker group. When all
	/// visible Number-kind candidates share a single primary count and every visible candidate
	/// reaches it, that count is used throughout. Otherwise each candidate keeps its own count only
	/// when PrimaryExceedsDigits is true, else 0. With no Number-kind levels at all, nothing is
	/// set.
	/// </summary>
	private static void AssignDigitCounts(System.Collections.Generic.List<PageNumberCandidate> d)
	{
		StyleLevelFilter filter = new StyleLevelFilter();
		System.Collections.Generic.List<PageNumberCandidate> first = d.Where(DelegateCache.CachedVisiblePredicate ?? (DelegateCache.CachedVisiblePredicate = new System.Func<PageNumberCandidate, bool>(DelegateCache.Shared.IsVisible))).ToList();
		filter.LevelValues = first.Where(DelegateCache.CachedPlainKindPredicate ?? (DelegateCache.CachedPlainKindPredicate = new System.Func<PageNumberCandidate, bool>(DelegateCache.Shared.IsPlainKind))).Select(DelegateCache.CachedLevelSelector ?? (DelegateCache.CachedLevelSelector = new System.Func<PageNumberCandidate, int>(DelegateCache.Shared.SelectLevel))).Distinct()
			.ToList();
		if (filter.LevelValues.Count == 0)
		{
			return;
		}
		// Example: levels {3} with every visible count at least 3 gives width 3 for all; levels
		// {2, 3} gives 0 here and falls back to the per-candidate rule.
		int flags = ((filter.LevelValues.Count == 1 && first.All(filter.IsAtOrAboveMinLevel)) ? filter.LevelValues[0] : 0);
		foreach (PageNumberCandidate item in first)
		{
			item.SetDigitCount((flags > 0) ? flags : (item.GetInfo().PrimaryExceedsDigits() ? item.GetInfo().GetPrimaryCount() : 0));
		}
	}

	/// <summary>
	/// Picks one (value, kind) per page index. The expected value is the last detected value plus
	/// the index distance, or index + 1 before any detection. For example, value 10 detected at
	/// index 2 makes index 5 expect 13. Candidates pass MatchesPage, then IsStyleCandidate. When
	/// none pass the style filter, the code falls back to those matching the expected page. Groups
	/// rank by distance from the expected value, then higher value, then more candidates.
	/// </summary>
	private static PageNumberInfo[] DetectPageNumbers(int d, System.Linq.ILookup<int, PageNumberCandidate> e)
	{
		PageStateHolder state = new PageStateHolder();
		PageNumberInfo[] array = new PageNumberInfo[d];
		state.Page = null;
		int num = -1;
		for (int i = 0; i < d; i++)
		{
			PageCursor cursor = new PageCursor();
			cursor.Cursor = state;
			cursor.ExpectedPage = ((cursor.Cursor.Page != null) ? (cursor.Cursor.Page.GetValue() + i - num) : (i + 1));
			System.Collections.Generic.List<PageNumberCandidate> list = e[i].Where(DelegateCache.CachedPageMatchPredicate ?? (DelegateCache.CachedPageMatchPredicate = new System.Func<PageNumberCandidate, bool>(DelegateCache.Shared.MatchesPage))).ToList();
			System.Collections.Generic.List<PageNumberCandidate> list2 = list.Where(DelegateCache.CachedStylePredicate ?? (DelegateCache.CachedStylePredicate = new System.Func<PageNumberCandidate, bool>(DelegateCache.Shared.IsStyleCandidate))).ToList();
			if (list2.Count == 0)
			{
				// The fallback only accepts candidates equal to the expected value, so on a page
				// with no style candidates an off-sequence number is never chosen.
				list2 = list.Where(cursor.MatchesExpectedPage).ToList();
			}
			System.Linq.IGrouping<Pair3<int, BorderKind4>, PageNumberCandidate> grouping = list2.GroupBy(DelegateCache.CachedValueStyleSelector ?? (DelegateCache.CachedValueStyleSelector = new System.Func<PageNumberCandidate, Pair3<int, BorderKind4>>(DelegateCache.Shared.SelectValueAndStyle))).OrderBy(new System.Func<System.Linq.IGrouping<Pair3<int, BorderKind4>, PageNumberCandidate>, int>(cursor.DistanceFromExpected)).ThenByDescending(DelegateCache.CachedGroupValueSelector ?? (DelegateCache.CachedGroupValueSelector = new System.Func<System.Linq.IGrouping<Pair3<int, BorderKind4>, PageNumberCandidate>, int>(DelegateCache.Shared.SelectGroupValue)))
				.ThenByDescending(DelegateCache.CachedCandidateCountSelector ?? (DelegateCache.CachedCandidateCountSelector = new System.Func<System.Linq.IGrouping<Pair3<int, BorderKind4>, PageNumberCandidate>, int>(DelegateCache.Shared.CountCandidates)))
				.FirstOrDefault();
			// With no group, the entry stays null and neither the state nor num changes, so later
			// pages keep extrapolating from the last detected one.
			if (grouping != null)
			{
				// The chained assignment both stores the result and updates the state shared by
				// later cursors.
				array[i] = cursor.Cursor.Page = new PageNumberInfo(grouping.Key.First, grouping.Key.Second);
				num = i;
			}
		}
		return array;
	}

	/// <summary>
	/// On each detected page, sequential candidates whose value equals the detected value become
	/// page-number fields; candidates on undetected pages stay unchanged.
	/// </summary>
	private static void MarkPageFields(PageNumberInfo[] d, System.Linq.ILookup<int, PageNumberCandidate> e)
	{
		for (int i = 0; i < d.Length; i++)
		{
			PageNumberInfo graphicSectionData = d[i];
			if (graphicSectionData == null)
			{
				continue;
			}
			foreach (PageNumberCandidate item in e[i])
			{
				if (item.IsSequential() && item.GetInfo().GetPrimaryValue() == graphicSectionData.GetValue())
				{
					item.SetSource(PageNumberSource.PageNumber);
				}
			}
		}
	}

	/// <summary>
	/// Pairs sequential candidates with a total: a NumberOfTotal candidate pairs with itself using
	/// its secondary value, and others use the next nearby Number candidate found by
	/// FindTotalAfter. For each detected-page sequence, pairings in range are grouped by
	/// SelectSpanValue and ranked by key. An unambiguous top group is classified as TotalPages when
	/// its key equals the page count, or as SectionPages when it fits between the surrounding
	/// restart points. Returns the accepted section spans as index pairs.
	/// </summary>
	[return: MemberNames(new string[] { "Start", "End" })]
	private static System.Collections.Generic.List<Pair3<int, int>> MarkTotalFields(int d, PageNumberInfo[] e, System.Linq.ILookup<int, PageNumberCandidate> x, bool[] y)
	{
		PageSpanContext span = new PageSpanContext();
		span.Pages = e;
		System.Collections.Generic.List<Pair3<int, int>> list = new System.Collections.Generic.List<Pair3<int, int>>();
		System.Collections.Generic.List<EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>> list2 = new System.Collections.Generic.List<EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>>();
		for (int i = 0; i < span.Pages.Length; i++)
		{
			System.Collections.Generic.List<PageNumberCandidate> list3 = x[i].ToList();
			System.Collections.Generic.List<PageNumberCandidate> list4 = list3.Where(DelegateCache.CachedRepeatedPredicate ?? (DelegateCache.CachedRepeatedPredicate = new System.Func<PageNumberCandidate, bool>(DelegateCache.Shared.IsRepeatedCandidate))).ToList();
			foreach (PageNumberCandidate item in list4)
			{
				if (item.GetInfo().GetKind() == BorderKind4.NumberOfTotal)
				{
					list2.Add(new EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>(item, item, item.GetInfo().GetSecondaryValue()));
					continue;
				}
				PageNumberCandidate total = FindTotalAfter(item, list3);
				if (total != null)
				{
					list2.Add(new EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>(item, total, total.GetInfo().GetPrimaryValue()));
				}
			}
		}
		System.Collections.Generic.List<Pair3<int, int>> list5 = FindSequences(span.Pages, y);
		for (int j = 0; j < list5.Count; j++)
		{
			PageRange2 range = new PageRange2();
			range.StartPage = list5[j].First;
			range.EndPage = list5[j].Second;
			System.Collections.Generic.List<System.Linq.IGrouping<int, EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>>> list6 = list2.Where(range.IsInRange).ToList()
				.GroupBy(DelegateCache.CachedSpanValueSelector ?? (DelegateCache.CachedSpanValueSelector = new System.Func<EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>, int>(DelegateCache.Shared.SelectSpanValue)))
				.OrderByDescending(DelegateCache.CachedSpanTotalSelector ?? (DelegateCache.CachedSpanTotalSelector = new System.Func<System.Linq.IGrouping<int, EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>>, int>(DelegateCache.Shared.SelectSpanTotal)))
				.ToList();
			// No pairing falls in this sequence, so nothing is classified for it.
			if (list6.Count == 0)
			{
				continue;
			}
			// Skips the sequence when any lower-ranked group has a single pairing, or when the top
			// group is single but competes with other groups.
			if (list6.Skip(1).Any(DelegateCache.CachedSinglePredicate ?? (DelegateCache.CachedSinglePredicate = new System.Func<System.Linq.IGrouping<int, EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>>, bool>(DelegateCache.Shared.IsSingle))) || (list6.Count > 1 && list6[0].Count() == 1))
			{
				continue;
			}
			int num = list6[0].Key;
			System.Collections.Generic.List<EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>> matches = list6[0].ToList();
			PageNumberSource source = PageNumberSource.None;
			// Whole-document total: the value equals the page count and is not below the largest
			// SelectMaxPage over the matching pairings.
			if (num == d && num >= matches.Max(span.MaxPageSelector ?? (span.MaxPageSelector = new System.Func<EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int>, int>(span.SelectMaxPage))))
			{
				source = PageNumberSource.TotalPages;
			}
			else
			{
				// Lower bound for the section start: the index after the previous sequence, or 0.
				// The loop moves it up to the nearest restart flag between there and StartPage.
				int val = ((j > 0) ? (list5[j - 1].Second + 1) : 0);
				for (int k = range.StartPage; k > val; k--)
				{
					if (y[k])
					{
						val = k;
						break;
					}
				}
				// Upper bound: the next sequence's first index, or the page count. The loop lowers
				// it to the first restart flag after EndPage.
				int val2 = ((j + 1 < list5.Count) ? list5[j + 1].First : d);
				for (int num3 = range.EndPage + 1; num3 < val2; num3++)
				{
					if (y[num3])
					{
						val2 = num3;
						break;
					}
				}
				// The section starts at the lower bound when numbering continues from the previous
				// sequence, or, for the first sequence, when its first page's value is its index +
				// 1. Otherwise it starts at StartPage.
				int val3 = (((j > 0) ? (span.Pages[list5[j - 1].Second].GetValue() + range.StartPage - list5[j - 1].Second == span.Pages[range.StartPage].GetValue()) : (span.Pages[range.StartPage].GetValue() == range.StartPage + 1)) ? val : range.StartPage);
				// Example: first sequence spans indexes 4 to 7 with value 5 at index 4, no
				// restarts, 10 pages, total 8. The section starts at 0, ends at 7, 7 >= 7 and 7 <
				// 10, so span (0, 7) is accepted.
				int value = val3 + num - 1;
				if (value >= range.EndPage && value < val2)
				{
					source = PageNumberSource.SectionPages;
					list.Add(new Pair3<int, int>(val3, value));
				}
			}
			if (source == PageNumberSource.None)
			{
				continue;
			}
			foreach (EdgeStyleResult<PageNumberCandidate, PageNumberCandidate, int> item2 in matches)
			{
				// A self-pairing is a NumberOfTotal candidate, so only its total part is
				// classified; otherwise the separate total candidate gets the source.
				if (item2.Page == item2.Total)
				{
					item2.Page.SetTotalSource(source);
				}
				else
				{
					item2.Total.SetSource(source);
				}
			}
		}
		// A NumberOfTotal candidate marked as a page number whose total part stayed unclassified
		// is reset to None, so ApplyFields writes nothing for it.
		foreach (PageNumberCandidate item3 in x.SelectMany(DelegateCache.CachedGroupItemsSelector ?? (DelegateCache.CachedGroupItemsSelector = new System.Func<System.Linq.IGrouping<int, PageNumberCandidate>, System.Collections.Generic.IEnumerable<PageNumberCandidate>>(DelegateCache.Shared.SelectGroupItems))))
		{
			if (item3.GetSource() == PageNumberSource.PageNumber && item3.GetInfo().GetKind() == BorderKind4.NumberOfTotal && item3.GetTotalSource() == PageNumberSource.None)
			{
				item3.SetSource(PageNumberSource.None);
			}
		}
		return list;
	}

	/// <summary>
	/// Splits detected pages into maximal sequences whose values advance with the index. A new
	/// sequence starts at the first detected page, when the value breaks the progression, or when
	/// SelectFlag accepts any restart entry from the previous detected index + 1 through i.
	/// Undetected pages are skipped, so index 0 value 1 and index 2 value 3 stay together, while
	/// values 1, 2, 3, 7 on indexes 0 to 3 give (0, 2) and (3, 3).
	/// </summary>
	[return: MemberNames(new string[] { "First", "Last" })]
	private static System.Collections.Generic.List<Pair3<int, int>> FindSequences(PageNumberInfo[] d, bool[] e)
	{
		System.Collections.Generic.List<Pair3<int, int>> list = new System.Collections.Generic.List<Pair3<int, int>>();
		int num = -1;
		for (int i = 0; i < d.Length; i++)
		{
			PageNumberInfo graphicSectionData = d[i];
			if (graphicSectionData == null)
			{
				continue;
			}
			if (num < 0 || d[num].GetValue() + i - num != graphicSectionData.GetValue() || e.Skip(num + 1).Take(i - num).Any(DelegateCache.CachedNegation ?? (DelegateCache.CachedNegation = new System.Func<bool, bool>(DelegateCache.Shared.SelectFlag))))
			{
				list.Add(new Pair3<int, int>(i, i));
			}
			else
			{
				list[list.Count - 1] = new Pair3<int, int>(list[list.Count - 1].First, i);
			}
			num = i;
		}
		return list;
	}

	/// <summary>
	/// Scans the words after the candidate for its total. Null or blank words are ignored. The
	/// first non-blank word that is itself a candidate must be a Number kind that is not text-only,
	/// or the search fails. At most one other word may come before it, and that word must be at
	/// most four characters with no digits.
	/// </summary>
	private static PageNumberCandidate FindTotalAfter(PageNumberCandidate d, System.Collections.Generic.List<PageNumberCandidate> e)
	{
		TokenScanner scanner = new TokenScanner();
		scanner.Tokens = d.GetWords();
		int num = 0;
		scanner.Index = d.GetWordIndex() + 1;
		while (scanner.Index < scanner.Tokens.Count)
		{
			// A null run yields null here, which IsNullOrEmpty treats like a blank word.
			string text = scanner.Tokens[scanner.Index]?.ToString().Trim();
			if (!string.IsNullOrEmpty(text))
			{
				PageNumberCandidate candidate = e.FirstOrDefault(scanner.MatchPredicate ?? (scanner.MatchPredicate = new System.Func<PageNumberCandidate, bool>(scanner.IsAtIndex)));
				if (candidate != null)
				{
					if (candidate.GetInfo().GetKind() != BorderKind4.Number || candidate.GetInfo().IsTextOnly())
					{
						return null;
					}
					return candidate;
				}
				// The first intervening word gives 1 and may pass; a second intervening word
				// always ends the search.
				int num2 = ++num;
				if (num2 > 1 || text.Length > 4 || text.Any(char.IsDigit))
				{
					return null;
				}
			}
			scanner.Index++;
		}
		return null;
	}

	/// <summary>
	/// Looks at the shared run lists of sequential candidates, each counted once by reference, and
	/// skips any run in which HasAssignedPage accepts a member. When all members of a remaining run
	/// show the same non-zero value, every member becomes a fixed-value field with that value. For
	/// example, a run showing 2 on three pages is fixed at 2.
	/// </summary>
	private static void MarkFixedValues(PageNumberInfo[] d, System.Collections.Generic.List<PageNumberCandidate> e)
	{
		PageArrayContext context = new PageArrayContext();
		context.PageArray = d;
		System.Collections.Generic.IEnumerable<System.Collections.Generic.List<PageNumberCandidate>> enumerable = from v in e.Where(DelegateCache.CachedFramePredicate ?? (DelegateCache.CachedFramePredicate = new System.Func<PageNumberCandidate, bool>(DelegateCache.Shared.IsFrameMember))).Select(DelegateCache.CachedFrameGroupSelector ?? (DelegateCache.CachedFrameGroupSelector = new System.Func<PageNumberCandidate, System.Collections.Generic.List<PageNumberCandidate>>(DelegateCache.Shared.SelectFrameGroup))).Distinct()
			where !v.Any(context.SkipPredicate ?? (context.SkipPredicate = new System.Func<PageNumberCandidate, bool>(context.HasAssignedPage)))
			select v;
		foreach (System.Collections.Generic.List<PageNumberCandidate> item in enumerable)
		{
			System.Collections.Generic.List<int> list = item.Select(context.StyleSelector ?? (context.StyleSelector = new System.Func<PageNumberCandidate, int>(context.SelectValue))).Distinct().ToList();
			if (list.Count == 1 && list[0] != 0)
			{
				foreach (PageNumberCandidate item2 in item)
				{
					item2.SetSource(PageNumberSource.FixedValue);
					item2.SetFixedValue(list[0]);
				}
			}
		}
	}

	/// <summary>
	/// Turns each candidate's classification into a substitution set stored in its page's field
	/// context under the candidate's field key, replacing any earlier set with that key. Values are
	/// zero-padded to the candidate's digit count. Candidates whose source matches no case write
	/// nothing, leaving any existing entry in place.
	/// </summary>
	private static void ApplyFields(System.Collections.Generic.List<PageNumberCandidate> d, System.Collections.Generic.IReadOnlyList<ContentSource2> e)
	{
		foreach (PageNumberCandidate item in d)
		{
			BorderInfo2 tkh = item.GetInfo();
			string format = NumberText.ZeroPad(tkh.GetPrimaryValue(), item.GetDigitCount());
			// Padding width for the total part: the secondary count only when
			// SecondaryExceedsDigits is true, else 0.
			int num = (tkh.SecondaryExceedsDigits() ? tkh.GetSecondaryCount() : 0);
			System.Collections.Generic.HashSet<FieldSubstitution> fields;
			switch (item.GetSource())
			{
			case PageNumberSource.PageNumber:
				// A combined page-and-total candidate gets two substitutions: the page part and a
				// total part named from its total source.
				if (tkh.GetKind() == BorderKind4.NumberOfTotal)
				{
					fields = new System.Collections.Generic.HashSet<FieldSubstitution>
					{
						new FieldSubstitution(format, NumberText.AppendZeros(StringTable2.Lookup(-2076809559), item.GetDigitCount()))
					};
					FieldSubstitution total = new FieldSubstitution(NumberText.ZeroPad(tkh.GetSecondaryValue(), num), NumberText.AppendZeros(GetFieldName(item.GetTotalSource()), num));
					total.SetPrimaryText(StringTable2.Lookup(-2076934812));
					fields.Add(total);
				}
				else
				{
					FieldSubstitution substitution = new FieldSubstitution(format, NumberText.AppendZeros(tkh.GetKindName(), item.GetDigitCount()));
					substitution.SetPrimaryText(tkh.GetPrimaryText());
					substitution.SetSecondaryText(tkh.GetSecondaryText());
					fields = new System.Collections.Generic.HashSet<FieldSubstitution> { substitution };
				}
				break;
			case PageNumberSource.TotalPages:
			case PageNumberSource.SectionPages:
			{
				FieldSubstitution substitution = new FieldSubstitution(format, NumberText.AppendZeros(GetFieldName(item.GetSource()), item.GetDigitCount()));
				substitution.SetPrimaryText(tkh.GetPrimaryText());
				fields = new System.Collections.Generic.HashSet<FieldSubstitution> { substitution };
				break;
			}
			case PageNumberSource.FixedValue:
			{
				FieldSubstitution substitution = new FieldSubstitution(format, NumberText.AppendZeros(NumberText.FormatNumber(item.GetFixedValue()), item.GetDigitCount()));
				substitution.SetPrimaryText(tkh.GetPrimaryText());
				fields = new System.Collections.Generic.HashSet<FieldSubstitution> { substitution };
				break;
			}
			default:
				fields = null;
				break;
			}
			if (fields != null)
			{
				e[item.GetPageIndex()].GetFieldContext().GetSubstitutions()[item.GetFieldKey()] = fields;
			}
		}
	}

	/// <summary>
	/// SectionPages maps to one field name and every other source to the other. In ApplyFields a
	/// combined candidate reaching this call always has a classified total source, because
	/// MarkTotalFields resets those without one.
	/// </summary>
	private static string GetFieldName(PageNumberSource d)
	{
		return (d != PageNumberSource.SectionPages) ? StringTable2.Lookup(-2076809583) : StringTable2.Lookup(-2076829369);
	}

	/// <summary>
	/// For each page with a value, restarts numbering when the value differs from the extrapolated
	/// one or the page is flagged. The start value is set only on a restart and is 0 otherwise. For
	/// example, value 2 at index 1 makes index 3 expect 4. Pages still null are left unconfigured.
	/// </summary>
	private static void ApplyPageNumbering(System.Collections.Generic.IReadOnlyList<ContentSource2> d, PageNumberInfo[] e, bool[] x)
	{
		PageNumberInfo previous = null;
		int num = -1;
		for (int i = 0; i < d.Count; i++)
		{
			PageNumberInfo graphicSectionData = e[i];
			if (graphicSectionData == null)
			{
				continue;
			}
			int num2 = ((previous != null) ? (previous.GetValue() + i - num) : (i + 1));
			bool flag = graphicSectionData.GetValue() != num2 || x[i];
			ContentSource2 obj = d[i];
			PageNumberingSettings val = new PageNumberingSettings();
			val.SetRestart(flag);
			val.SetStartValue(flag ? graphicSectionData.GetValue() : 0);
			val.SetDisplayedValue(graphicSectionData.GetValue());
			obj.SetNumbering(val);
			previous = graphicSectionData;
			num = i;
		}
	}

	/// <summary>
	/// Index 0 is never flagged, since no page comes before it.
	/// </summary>
	private static bool[] FindSectionRestarts(System.Collections.Generic.IReadOnlyList<ContentSource2> d)
	{
		bool[] array = new bool[d.Count];
		for (int i = 1; i < d.Count; i++)
		{
			array[i] = d[i - 1].GetBreakKind() == SectionBreakKind.NewSection;
		}
		return array;
	}

	/// <summary>
	/// Flags the start index of each section span and the index after its end as restart pages.
	/// Indexes at or below 0, past the array, or already flagged in e are skipped. A null page at a
	/// flagged index is filled in place by extrapolating from the nearest earlier detected page, or
	/// with index + 1 and Number kind when none exists. For example, span (3, 6) with value 12 at
	/// index 5 fills index 7 with 14 in that page's style.
	/// </summary>
	private static bool[] AddRestartPages(PageNumberInfo[] d, bool[] e, [MemberNames(new string[] { "Start", "End" })] System.Collections.Generic.List<Pair3<int, int>> x)
	{
		bool[] array = new bool[d.Length];
		foreach (Pair3<int, int> item in x)
		{
			int[] array2 = new int[2] { item.First, item.Second + 1 };
			foreach (int num in array2)
			{
				if (num <= 0 || num >= d.Length || e[num])
				{
					continue;
				}
				array[num] = true;
				if (d[num] == null)
				{
					// num > 0 is guaranteed above, so the backward search starts at a valid index.
					int num2 = System.Array.FindLastIndex(d, num - 1, DelegateCache.CachedAssignedPredicate ?? (DelegateCache.CachedAssignedPredicate = new System.Predicate<PageNumberInfo>(DelegateCache.Shared.IsAssigned)));
					d[num] = ((num2 >= 0) ? new PageNumberInfo(d[num2].GetValue() + num - num2, d[num2].GetStyle()) : new PageNumberInfo(num + 1, BorderKind4.Number));
				}
			}
		}
		return array;
	}
}
