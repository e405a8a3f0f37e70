/*
 * Collects the CertificateInfo entries that an acceptor matches across the stores returned by
 * options.GetQbnEntries(). The public overloads cast or pass the criteria to MatchAll, which
 * unions every store's results through MatchAny and wraps any failure in a new Exception.
 * MatchSince starts from that set and drops each entry whose NotAfter is at or before a check
 * date. It also drops each entry whose NotBefore is at or after the source's dwfn() value.
 */
using System;
using System.Collections.Generic;

internal sealed class EntityResolver
{
    public EntityResolver()
    {
    }

    public ISet<CertificateInfo> GetEntries(FilterCriteria criteria, RenderOptions3 options)
    {
        return MatchAll((IAcceptor2<CertificateInfo>)criteria, options);
    }

    public ISet<CertificateInfo> GetEntries(IAcceptor2<CertificateInfo> criteria, RenderOptions3 options)
    {
        return MatchAll(criteria, options);
    }

    public ISet<CertificateInfo> GetEntriesSince(FilterCriteria criteria, RenderOptions3 options, DateTime date)
    {
        return MatchSince((IAcceptor2<CertificateInfo>)criteria, options, date);
    }

    public ISet<CertificateInfo> GetEntriesSince(IAcceptor2<CertificateInfo> criteria, RenderOptions3 options, DateTime date)
    {
        return MatchSince(criteria, options, date);
    }

    internal static HashSet<CertificateInfo> MatchAll(IAcceptor2<CertificateInfo> criteria, RenderOptions3 options)
    {
        try
        {
            return MatchAny(criteria, options.GetQbnEntries());
        }
        catch (Exception ex)
        {
            throw new Exception(StringTable2.Lookup(-2077800683), ex);
        }
    }

    internal static HashSet<CertificateInfo> MatchSince(IAcceptor2<CertificateInfo> criteria, RenderOptions3 options, DateTime date)
    {
        HashSet<CertificateInfo> all = MatchAll(criteria, options);
        ContentItem2 source;
        HashSet<CertificateInfo> result = new HashSet<CertificateInfo>();
        DateTime checkDate = date;
        // A timestamp in options replaces the date argument as the expiry cut-off.
        if (options.GetTimestamp().HasValue)
        {
            checkDate = options.GetTimestamp().Value;
        }
        source = null;
        if (criteria is ISourceProvider provider)
        {
            source = provider.GetSource();
        }
        DateTime moment;
        foreach (CertificateInfo entry in all)
        {
            DateTime? notAfter = entry.GetNotAfter();
            if (notAfter.HasValue)
            {
                moment = notAfter.Value;
                // CompareTo returns 0 when the dates are equal, so an entry expiring exactly at
                // checkDate is dropped. Entries with no NotAfter pass this test.
                if (moment.CompareTo(checkDate) <= 0)
                {
                    continue;
                }
            }
            if (source != null)
            {
                moment = entry.GetNotBefore();
                // Applies only when the criteria also implement ISourceProvider and return a
                // non-null source. Entries starting at or after dwfn() are excluded.
                if (moment.CompareTo(source.dwfn()) >= 0)
                {
                    continue;
                }
            }
            result.Add(entry);
        }
        return result;
    }

    internal static HashSet<CertificateInfo> MatchAny(IAcceptor2<CertificateInfo> criteria, IEnumerable<IMatchEnumerator<CertificateInfo>> stores)
    {
        HashSet<CertificateInfo> result = new HashSet<CertificateInfo>();
        Exception lastError = null;
        bool anySucceeded = false;
        foreach (IMatchEnumerator<CertificateInfo> store in stores)
        {
            try
            {
                result.UnionWith(store.EnumerateMatches(criteria));
                anySucceeded = true;
            }
            catch (Exception ex)
            {
                lastError = ex;
            }
        }
        // An error is raised only when no store succeeded, so failures are discarded as soon as
        // any one store works. With no stores at all, an empty set is returned.
        if (!anySucceeded && lastError != null)
        {
            throw new Exception(StringTable2.Lookup(-2077800660), lastError);
        }
        return result;
    }
}
