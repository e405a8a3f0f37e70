/*
 * Tests DocumentSecurity candidates. Every criterion that is set must match: the security object,
 * serial number, source, specifiers, date, and two sets of GeneralName values. Unset criteria are
 * ignored. The name sets are checked against names found in a report built from the candidate's
 * ConstantKey31 entry; the primary set is read through zio and the secondary set through zin.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SignatureFilter : IAcceptor2<DocumentSecurity>, ICloneable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DocumentSecurity security;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DateTime? date;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CuseSource source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SpecifierSet specifiers;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BigNumber serialNumber;

	/// <summary>
	/// An empty set means this name check is skipped.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ISet<GeneralName> primaryNames = new HashSet<GeneralName>();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ISet<GeneralName> secondaryNames = new HashSet<GeneralName>();

	public SignatureFilter()
	{
	}

	private SignatureFilter(SignatureFilter other)
	{
		security = other.security;
		date = other.date;
		source = other.source;
		specifiers = other.specifiers;
		serialNumber = other.serialNumber;
		// The name sets are copied into new HashSets, so adding names to a clone leaves the
		// original unchanged; the other criteria are shared references.
		secondaryNames = new HashSet<GeneralName>(other.secondaryNames);
		primaryNames = new HashSet<GeneralName>(other.primaryNames);
	}

	public bool Accept(DocumentSecurity candidate)
	{
		if (candidate == null)
		{
			return false;
		}
		// Any single mismatch rejects the candidate, and a null candidate is always rejected.
		if (security != null && !security.Equals(candidate))
		{
			return false;
		}
		if (serialNumber != null && !candidate.diju().Equals(serialNumber))
		{
			return false;
		}
		if (source != null && !candidate.dijv().Equals(source))
		{
			return false;
		}
		if (specifiers != null && !candidate.dijw().Equals(specifiers))
		{
			return false;
		}
		if (date.HasValue && !candidate.dijs(date.Value))
		{
			return false;
		}
		// The name checks apply only when at least one of the sets is non-empty.
		if (primaryNames.Count > 0 || secondaryNames.Count > 0)
		{
			ByteSource2 thumbprintSource = candidate.ecod(OrderedMap2.ConstantKey31);
			// If the candidate has no ConstantKey31 entry, the name checks are skipped and the
			// candidate passes them.
			if (thumbprintSource != null)
			{
				ReportHelper report;
				try
				{
					// Any exception while building the report rejects the candidate instead of
					// propagating.
					report = ReportHelper.afde(KeyConverter.ComputeThumbprint(thumbprintSource));
				}
				catch (Exception)
				{
					return false;
				}
				ZipPackage[] packages = report.afdg();
				if (primaryNames.Count > 0)
				{
					// One match in any package is enough: the inner loop breaks on the first hit,
					// and found then breaks the outer loop. Example: with primaryNames {N}, P0
					// names [A] and P1 names [null, N], P0 has no hit, P1 skips the null, hits N,
					// and the check passes.
					bool found = false;
					for (int i = 0; i < packages.Length; i++)
					{
						foreach (vi item in packages[i].dgfn())
						{
							GeneralName name = item.zio();
							if (name != null && primaryNames.Contains(name))
							{
								found = true;
								break;
							}
						}
						if (found)
						{
							break;
						}
					}
					if (!found)
					{
						return false;
					}
				}
				// Checked the same way but through zin; when both sets are non-empty, both must
				// find a match.
				if (secondaryNames.Count > 0)
				{
					bool found2 = false;
					for (int j = 0; j < packages.Length; j++)
					{
						foreach (vi item2 in packages[j].dgfn())
						{
							GeneralName name2 = item2.zin();
							if (name2 != null && secondaryNames.Contains(name2))
							{
								found2 = true;
								break;
							}
						}
						if (found2)
						{
							break;
						}
					}
					if (!found2)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	public object Clone()
	{
		return new SignatureFilter(this);
	}

	public DocumentSecurity GetSecurity()
	{
		return security;
	}

	public void SetSecurity(DocumentSecurity value)
	{
		security = value;
	}

	public DateTime? GetDate()
	{
		return date;
	}

	public void SetDate(DateTime? value)
	{
		date = value;
	}

	public CuseSource GetSource()
	{
		return source;
	}

	public void SetSource(CuseSource value)
	{
		source = value;
	}

	public SpecifierSet GetSpecifiers()
	{
		return specifiers;
	}

	public void SetSpecifiers(SpecifierSet value)
	{
		specifiers = value;
	}

	public BigNumber GetSerialNumber()
	{
		return serialNumber;
	}

	public void SetSerialNumber(BigNumber value)
	{
		serialNumber = value;
	}

	public void AddPrimaryName(GeneralName name)
	{
		primaryNames.Add(name);
	}

	public void AddPrimaryName(byte[] encoded)
	{
		// The bytes are parsed by AsnObject.aszc and converted through GeneralName.eids before
		// being added.
		AddPrimaryName(GeneralName.eids(AsnObject.aszc(encoded)));
	}

	public void SetPrimaryNames(System.Collections.Generic.IEnumerable<object> names)
	{
		// Replaces the whole set rather than adding to it; a null sequence yields an empty set,
		// which disables this check.
		primaryNames = ToNameSet(names);
	}

	public void AddSecondaryName(GeneralName name)
	{
		secondaryNames.Add(name);
	}

	public void AddSecondaryName(byte[] encoded)
	{
		AddSecondaryName(GeneralName.eids(AsnObject.aszc(encoded)));
	}

	public void SetSecondaryNames(System.Collections.Generic.IEnumerable<object> names)
	{
		secondaryNames = ToNameSet(names);
	}

	private ISet<GeneralName> ToNameSet(System.Collections.Generic.IEnumerable<object> names)
	{
		HashSet<GeneralName> hashSet = new HashSet<GeneralName>();
		if (names != null)
		{
			foreach (object item in names)
			{
				// Each item goes through GeneralName.eids, and the HashSet collapses duplicates.
				hashSet.Add(GeneralName.eids(item));
			}
		}
		return hashSet;
	}
}
