/*
 * Static checks that validate a SourceContext against ChainOptions and certificate data. Each
 * check reports failure by throwing CollectionIndexException with a pooled message, often wrapping
 * the underlying exception. ValidateAttributes tries binding candidates through ProcessCandidate
 * and treats the LayoutSettings column count as a state: the search continues only while the count
 * is 11 and results.aytz() is false. BuildRoot gathers CertificateData from the context's key
 * arrays and resolves a view for each certificate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
sealed class MemberValidator
{
	/// <summary>
	/// Handles the bozz entry separately, then lets each node from options.azvf() evaluate against
	/// the remaining error list. Any entry still left at the end fails validation and is appended
	/// to the message.
	/// </summary>
	internal static void RunValidators(SourceContext inputSheetParam, ChainSource first, ChainSource second, ChainOptions options)
	{
		ErrorList errors = ((ContextProvider)inputSheetParam).afwm();
		// When the bozz identifier is listed, its attribute is read and passed to etc.avib, and
		// any failure there is wrapped.
		if (errors.Contains(AlertData.bozz.GetIdentifier()))
		{
			try
			{
				etc.avib(EntryResolver.ReadAttribute((ContextProvider)inputSheetParam, AlertData.bozz));
			}
			catch (Exception ex)
			{
				throw new CollectionIndexException(StringPool.Lookup(-188473022), ex);
			}
		}
		// The identifier is removed whether or not it was present, so it never counts toward the
		// final emptiness check.
		errors.Remove(AlertData.bozz.GetIdentifier());
		foreach (object node in options.azvf())
		{
			((ExpressionNodeBase)node).EvaluateWith(inputSheetParam, first, second, (ICollection)errors);
		}
		if (!errors.IsEmpty())
		{
			throw new CollectionIndexException(StringPool.Lookup(-188473032) + errors);
		}
	}
	/// <summary>
	/// Returns normally only when the column count ends at 11 and results.aytz() is true; every
	/// other outcome throws.
	/// </summary>
	internal static void ValidateAttributes(SourceContext ws, ChainOptions options, CertificateData certificate, DateTime bt, IList list)
	{
		if (!options.afmx())
		{
			return;
		}
		// When bozy is present, the candidate search is skipped, but bozy may not be combined with
		// bozk or bozs.
		if (((ContextProvider)ws).afwm(AlertData.bozy) != null)
		{
			if (((ContextProvider)ws).afwm(AlertData.bozk) != null || ((ContextProvider)ws).afwm(AlertData.bozs) != null)
			{
				throw new CollectionIndexException(StringPool.Lookup(-188472895));
			}
			return;
		}
		MemberResolver resolver = null;
		try
		{
			resolver = MemberResolver.bdgh((object)EntryResolver.ReadAttribute((ContextProvider)ws, AlertData.bozk));
		}
		catch (Exception exp2)
		{
			throw new CollectionIndexException(StringPool.Lookup(-188361552), exp2);
		}
		try
		{
			EntryResolver.ScanAssemblies(resolver, options);
		}
		catch (Exception exp3)
		{
			throw new CollectionIndexException(StringPool.Lookup(-188360854), exp3);
		}
		LayoutSettings settings = new LayoutSettings();
		ResultSet results = new ResultSet();
		Exception exp = null;
		bool flag = false;
		if (resolver != null)
		{
			BindingCandidate[] array = null;
			try
			{
				array = resolver.bdgh();
			}
			catch (Exception exp4)
			{
				throw new CollectionIndexException(StringPool.Lookup(-188360673), exp4);
			}
			try
			{
				// Stops at the first candidate that changes the column count or completes the
				// results. An exception from any candidate also ends the loop, and its cause is
				// kept in exp.
				for (int i = 0; i < array.Length && settings.GetColumnCount() == 11 && !results.aytz(); i++)
				{
					// Each candidate is processed with its own ChainOptions obtained from afmy().
					ChainOptions candidateOptions = (ChainOptions)options.afmy();
					ProcessCandidate(array[i], ws, candidateOptions, bt, certificate, settings, results, list);
					flag = true;
				}
			}
			catch (Exception exp5)
			{
				exp = new Exception(StringPool.Lookup(-188472951), exp5);
			}
		}
		// This is the fallback when no listed candidate finished: a candidate is built from the
		// serialized first element of ws.anmp().bxxa(). A failure here replaces any earlier exp.
		if (settings.GetColumnCount() == 11 && !results.aytz())
		{
			try
			{
				AlternateKey key;
				try
				{
					key = AlternateKey.noh((object)ws.anmp().bxxa()[0].Serialize());
				}
				catch (Exception exp6)
				{
					throw new Exception(StringPool.Lookup(-188360948), exp6);
				}
				BindingCandidate data = new BindingCandidate(new ValueReference(0, (SerializableBase)new ElementList3(new AreaReference(4, (SerializableBase)key))), (fwy)null, (ElementList3)null);
				ChainOptions candidateOptions2 = (ChainOptions)options.afmy();
				ProcessCandidate(data, ws, candidateOptions2, bt, certificate, settings, results, list);
				flag = true;
			}
			catch (Exception ex)
			{
				exp = new Exception(StringPool.Lookup(-188472951), ex);
			}
		}
		// flag is set only when some ProcessCandidate call returned normally.
		if (!flag)
		{
			throw new CollectionIndexException(StringPool.Lookup(-188473224), exp);
		}
		// Any count other than 11 is reported with the formatted layout and the aend text indexed
		// by that count.
		if (settings.GetColumnCount() != 11)
		{
			string str = settings.GetLayout().ajni().ToString(StringPool.Lookup(-188360766));
			throw new CollectionIndexException(string.Concat(StringPool.Lookup(-188473262) + str, StringPool.Lookup(-188360823), MetadataHelper.aend[settings.GetColumnCount()]));
		}
		// A search that is still running but found nothing becomes state 12, which the next check
		// turns into an exception.
		if (!results.aytz() && settings.GetColumnCount() == 11)
		{
			settings.SetColumnCount(12);
		}
		if (settings.GetColumnCount() == 12)
		{
			throw new CollectionIndexException(StringPool.Lookup(-188473344));
		}
	}
	/// <summary>
	/// Every name from azve() must be absent from the context and every name from azvd() must be
	/// present. The first name that breaks this rule is named in the exception.
	/// </summary>
	internal static void CheckNames(SourceContext ws, ChainOptions dir)
	{
		foreach (string value in dir.azve())
		{
			if (ws.anmm(value) != null)
			{
				throw new CollectionIndexException(StringPool.Lookup(-188473148) + value + StringPool.Lookup(-187749589));
			}
		}
		IEnumerator enumerator2 = dir.azvd().GetEnumerator();
		try
		{
			while (enumerator2.MoveNext())
			{
				string name = (string)enumerator2.Current;
				if (ws.anmm(name) == null)
				{
					throw new CollectionIndexException(StringPool.Lookup(-188473160) + name + StringPool.Lookup(-187749589));
				}
			}
		}
		finally
		{
			IDisposable disposable2 = enumerator2 as IDisposable;
			if (disposable2 != null)
			{
				disposable2.Dispose();
			}
		}
	}
	/// <summary>
	/// Only MissingBindingException and LoadFailure are wrapped, both with the same message; any
	/// other exception passes through unchanged.
	/// </summary>
	internal static void BindOrWrap(SourceContext ws, ChainOptions dir)
	{
		try
		{
			ws.anmn(EntryResolver.GetModifiedTime(dir));
		}
		catch (MissingBindingException ex)
		{
			throw new CollectionIndexException(StringPool.Lookup(-188472507), ex);
		}
		catch (LoadFailure ex2)
		{
			throw new CollectionIndexException(StringPool.Lookup(-188472507), ex2);
		}
	}
	/// <summary>
	/// Passes when at least one entry matches, either by the data's noh(false, nnz) form against
	/// cbua() or by the data itself against cbty(). An empty entry list always throws.
	/// </summary>
	internal static void CheckMatchingEntries(CertificateData inputDataParam, ChainOptions dir)
	{
		ErrorList entries = dir.azvc();
		bool flag = false;
		foreach (MatchResult match in entries)
		{
			IDictionary lookup = AlternateKey.nnz;
			if (inputDataParam.bvcn().noh(false, lookup).Equals(match.cbua()) || inputDataParam.Equals(match.cbty()))
			{
				flag = true;
			}
		}
		if (!flag)
		{
			throw new CollectionIndexException(StringPool.Lookup(-188472529));
		}
	}
	internal static void CheckIndexBounds(CertificateData inputDataParam, ChainOptions dir)
	{
		// The flag check applies only when bvcx() is non-null, and it fails when both of its first
		// two flags are false. bvcz() must be exactly -1.
		if (inputDataParam.bvcx() != null && !inputDataParam.bvcx()[0] && !inputDataParam.bvcx()[1])
		{
			throw new CollectionIndexException(StringPool.Lookup(-188472349));
		}
		if (inputDataParam.bvcz() != -1)
		{
			throw new CollectionIndexException(StringPool.Lookup(-188472442));
		}
	}
	/// <summary>
	/// Only a CollectionIndexException from BuildChain is rewrapped with a message; other
	/// exceptions propagate unchanged.
	/// </summary>
	internal static ResourceTriple EvaluateExpression(ChainSource source, ChainOptions options)
	{
		ChainBuilder builder = new ChainBuilder();
		try
		{
			return builder.BuildChain(source, options);
		}
		catch (CollectionIndexException exp)
		{
			throw new CollectionIndexException(StringPool.Lookup(-188472758), exp);
		}
	}
	internal static ChainSource BuildRoot(SourceContext inputSheetParam, ChainOptions options)
	{
		ErrorList list = new EnumerableWrapper();
		ReportView view = null;
		if (inputSheetParam.anmo().bobf() != null)
		{
			ChainBuilder2 builder = new ChainBuilder2();
			builder.caer(inputSheetParam.anmo().bobg());
			AlternateKey[] keys = inputSheetParam.anmo().bobf();
			for (int i = 0; i < keys.Length; i++)
			{
				try
				{
					builder.caer(keys[i]);
					list.AddRange(EntryResolver.CollectAll(builder, options.azuz()));
				}
				catch (Exception exp)
				{
					throw new CollectionIndexException(StringPool.Lookup(-188363885), exp);
				}
			}
			if (list.IsEmpty())
			{
				throw new CollectionIndexException(StringPool.Lookup(-188472587));
			}
		}
		if (inputSheetParam.anmo().bobe() != null)
		{
			ChainBuilder2 builder2 = new ChainBuilder2();
			AlternateKey[] keys2 = inputSheetParam.anmo().bobe();
			for (int j = 0; j < keys2.Length; j++)
			{
				try
				{
					builder2.caer(keys2[j]);
					list.AddRange(EntryResolver.CollectAll(builder2, options.azuz()));
				}
				catch (Exception exp2)
				{
					throw new CollectionIndexException(StringPool.Lookup(-188363885), exp2);
				}
			}
			// This check looks at the combined list, so it throws only if nothing was collected by
			// either group.
			if (list.IsEmpty())
			{
				throw new CollectionIndexException(StringPool.Lookup(-188472676));
			}
		}
		PathBuilder5 pathBuilder = PathBuilder5.afmu(options);
		CollectionIndexException error = null;
		// view is overwritten for each certificate, so the last resolution is returned. A
		// CycleException from any certificate still makes the method throw, using the last one
		// recorded.
		foreach (CertificateData certificate in list)
		{
			ChainBuilder2 target = new ChainBuilder2();
			target.caer(certificate);
			pathBuilder.azun((ieg)target);
			ResolverCache cache = new ResolverCache();
			try
			{
				view = cache.vdo(PathBuilder5.afmu(pathBuilder));
			}
			catch (CycleException ex)
			{
				error = new CollectionIndexException(StringPool.Lookup(-188472001), ex);
			}
		}
		if (error != null)
		{
			throw error;
		}
		return view.Source();
	}
	/// <summary>
	/// Returns at once when bozy is present. Otherwise it walks the entries built for the candidate
	/// and stops as soon as the column count leaves 11 or the results are complete.
	/// </summary>
	private static void ProcessCandidate(BindingCandidate candidate, SourceContext wS, ChainOptions options, DateTime baseTime, CertificateData certificate, LayoutSettings settings, ResultSet results, IList inputColumnsParam)
	{
		if (((ContextProvider)wS).afwm(AlertData.bozy) != null)
		{
			return;
		}
		DateTime utcNow = DateTime.UtcNow;
		// A base time later than the current UTC time is rejected before any entry is built.
		if (baseTime.CompareTo(utcNow) > 0)
		{
			throw new Exception(StringPool.Lookup(-188361604));
		}
		ErrorList entries = EntryResolver.BuildItems(candidate, (object)wS, utcNow, options);
		bool processed = false;
		Exception exp = null;
		IEnumerator enumerator = entries.GetEnumerator();
		while (enumerator.MoveNext() && settings.GetColumnCount() == 11 && !results.aytz())
		{
			try
			{
				DatedEntry entry = (DatedEntry)enumerator.Current;
				ResultSet entryResults = MetadataHelper.aene(entry, candidate);
				// Entries whose results fail ayub against the accumulated results are skipped and
				// not counted as processed.
				if (!entryResults.ayub(results))
				{
					continue;
				}
				ErrorList related = MetadataHelper.aene(entry, (object)wS, (CertificateData)null, (FlaggedEquatable)null, options, inputColumnsParam);
				FlaggedEquatable node = MetadataHelper.aene(entry, related);
				DatedEntry filtered = null;
				if (options.azuw())
				{
					filtered = MetadataHelper.aene(EntryResolver.BuildFiltered(utcNow, options, entry), node);
				}
				// Unless azux() is 1, the context's anmr() may not be earlier than the entry's
				// agqo().
				if (options.azux() != 1)
				{
					if (wS.anmr().CompareTo(entry.agqo()) < 0)
					{
						throw new Exception(StringPool.Lookup(-188361640));
					}
				}
				MetadataHelper.aenf(candidate, (object)wS, entry);
				MetadataHelper.aene(candidate, (object)wS, entry);
				MetadataHelper.aene(filtered, entry, options);
				MetadataHelper.aene(baseTime, filtered, (object)wS, settings, options);
				MetadataHelper.aene(baseTime, entry, (object)wS, settings);
				// State 8 is reset to 11 after an entry succeeds, so the loop can continue.
				if (settings.GetColumnCount() == 8)
				{
					settings.SetColumnCount(11);
				}
				results.aytz(entryResults);
				processed = true;
			}
			catch (Exception ex)
			{
				// A failing entry does not stop the loop; only the last exception is kept, and it
				// is rethrown if no entry was applied.
				exp = ex;
			}
		}
		if (!processed)
		{
			throw exp;
		}
	}
}
