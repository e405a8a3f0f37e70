/*
 * Searches depth first for a chain of CertificateData entries that ends at an entry
 * EntryResolver.HasMatchingEntry accepts, and wraps that chain in a ReportView. The start entries
 * are gathered per SourceContext. ResolveBinding tries those starts in order and keeps the first
 * chain found. FindResult recurses through candidate entries and backtracks when a branch fails.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class PathResolver
{
	/// <summary>
	/// Latest failure caught by FindResult; it becomes the inner exception when no chain is found.
	/// </summary>
	private System.Exception lastError;

	public ReportView ResolveBinding(PathBuilder5 path)
	{
		BindingSource bindingSource = path.azvb();
		if (!(bindingSource is ContractType))
		{
			throw new CycleException(StringPool.Lookup(-188363937) + typeof(ContractType).FullName + StringPool.Lookup(-188364017) + typeof(PathResolver).FullName + StringPool.Lookup(-188364013));
		}
		System.Collections.ICollection collection;
		try
		{
			collection = EntryResolver.CollectDkbs((ContractType)bindingSource, path.azuz());
		}
		catch (System.Exception ex)
		{
			throw new CycleException(StringPool.Lookup(-188363807), ex);
		}
		if (collection.Count == 0)
		{
			throw new CycleException(StringPool.Lookup(-188363821));
		}
		ReportView result = null;
		foreach (SourceContext item in collection)
		{
			ChainBuilder2 chain = new ChainBuilder2();
			AlternateKey[] keys = item.anmp().bxxa();
			EnumerableWrapper entries = new EnumerableWrapper();
			for (int i = 0; i < keys.Length; i++)
			{
				try
				{
					chain.cafb(keys[i]);
					entries.AddRange(EntryResolver.CollectAll(chain, path.azuz()));
				}
				catch (System.Exception internalException2)
				{
					throw new CycleException(StringPool.Lookup(-188363885), internalException2);
				}
			}
			if (entries.IsEmpty())
			{
				throw new CycleException(StringPool.Lookup(-188364252));
			}
			// Every start of this context shares this list. A failed FindResult call removes what
			// it added, so each start begins with the list empty.
			System.Collections.IList list = StreamUtil.CreateArrayList();
			foreach (CertificateData item2 in entries)
			{
				result = FindResult(item, item2, path, list);
				if (result != null)
				{
					break;
				}
			}
			if (result != null)
			{
				break;
			}
		}
		if (result == null && lastError != null)
		{
			throw new CycleException(StringPool.Lookup(-188364052), lastError);
		}
		if (result == null && lastError == null)
		{
			throw new CycleException(StringPool.Lookup(-188364121));
		}
		return result;
	}

	private ReportView FindResult(SourceContext context, CertificateData entry, PathBuilder5 path, System.Collections.IList visited)
	{
		// Skipping entries already on the chain stops cycles.
		if (visited.Contains(entry))
		{
			return null;
		}
		if (path.afmw().Contains(entry))
		{
			return null;
		}
		// A limit of -1 means no cap. With afmv() = 2, a call arriving with 4 visited entries
		// stops (3 > 2), so a chain holds at most afmv() + 2 entries.
		if (path.afmv() != -1 && visited.Count - 1 > path.afmv())
		{
			return null;
		}
		visited.Add(entry);
		ReportView result = null;
		ResultBuilder2 builder = new ResultBuilder2();
		try
		{
			// On a match the visited chain, with this entry last, becomes the result. Returning
			// here skips the removal below, so visited keeps the chain.
			if (EntryResolver.HasMatchingEntry(entry, path.azus()))
			{
				ChainSource chainSource = new ChainSource(visited);
				ResourceTriple triple;
				try
				{
					triple = builder.lcf(chainSource, path);
				}
				catch (System.Exception innerException)
				{
					throw new System.Exception(StringPool.Lookup(-188364145), innerException);
				}
				return new ReportView(chainSource, triple.FirstPart(), triple.SecondPart(), triple.ThirdPart());
			}
			try
			{
				EntryResolver.ProcessTargets(entry, path);
			}
			catch (BindingFailure innerException2)
			{
				throw new System.Exception(StringPool.Lookup(-188363394), innerException2);
			}
			EnumerableWrapper candidates = new EnumerableWrapper();
			try
			{
				candidates.AddRange(EntryResolver.CollectSplit(entry, path));
			}
			catch (System.Exception innerException3)
			{
				throw new System.Exception(StringPool.Lookup(-188363520), innerException3);
			}
			if (candidates.IsEmpty())
			{
				throw new System.Exception(StringPool.Lookup(-188363308));
			}
			foreach (CertificateData item in candidates)
			{
				if (!EntryResolver.IsSelfReference(item))
				{
					result = FindResult(context, item, path, visited);
					if (result != null)
					{
						break;
					}
				}
			}
		}
		catch (System.Exception internalException)
		{
			// Every exception in this step, including those wrapped above, stops here. It is kept
			// in lastError and the step yields null, so sibling candidates are still tried.
			lastError = new System.Exception(StringPool.Lookup(-188363361), internalException);
		}
		if (result == null)
		{
			// Backtracking lets other branches pass through this entry later.
			visited.Remove(entry);
		}
		return result;
	}
}
