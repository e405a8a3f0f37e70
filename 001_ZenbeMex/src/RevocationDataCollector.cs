/*
 * Converts the items of a source's lists into entries through qDb1RIa with a shared context;
 * GetEntriesSince merges both lists and keeps entries dated after a cutoff, while GetAllEntries
 * converts only the YAb1RIda list, and conversion failures reach the caller wrapped in a general
 * Exception.
 */
using System;
using System.Collections;

internal sealed class RevocationDataCollector
{
    public lCb GetEntriesSince(yDb context, YAb source, DateTime date)
    {
        lCb entries = new mCb();
        try
        {
            entries.lCb1RIc(this.ConvertAll(context, source.YAb1RIca()));
            entries.lCb1RIc(this.ConvertAll(context, source.YAb1RIda()));
        }
        catch (Exception innerException)
        {
            throw new Exception(iEb.i(-612689707), innerException);
        }

        lCb result = new mCb();
        // The cutoff is the caller's date unless source.YAb1RIO() is non-null, in which case its
        // b() value replaces it.
        DateTime dateTime = date;
        if (source.YAb1RIO() != null)
        {
            dateTime = source.YAb1RIO().b();
        }

        foreach (HDb entry in (IEnumerable)entries)
        {
            DateTime entryDate = entry.HDb1RIn().b();
            // Only strictly later entries pass; when context.l() is present an entry must also
            // have HDb1RIm() below that certificate's EDb1RIr(), otherwise any later entry is
            // kept.
            if (entryDate.CompareTo(dateTime) > 0)
            {
                EDb certificate = context.l();
                if (certificate != null)
                {
                    if (entry.HDb1RIm().CompareTo(certificate.EDb1RIr()) < 0)
                    {
                        result.lCb1RIa(entry);
                    }
                }
                else
                {
                    result.lCb1RIa(entry);
                }
            }
        }
        return result;
    }

    public lCb GetAllEntries(yDb context, YAb source)
    {
        lCb entries = new mCb();
        try
        {
            entries.lCb1RIc(this.ConvertAll(context, source.YAb1RIda()));
        }
        catch (Exception innerException)
        {
            throw new Exception(iEb.i(-612689707), innerException);
        }
        return entries;
    }

    private ICollection ConvertAll(yDb context, IList items)
    {
        lCb entries = new mCb();
        Exception ex = null;
        bool converted = false;
        foreach (qDb item in items)
        {
            try
            {
                entries.lCb1RIc(item.qDb1RIa(context));
                converted = true;
            }
            catch (sDb cause)
            {
                ex = new Exception(iEb.i(-612689876), cause);
            }
        }
        // Per-item sDb failures are tolerated if any item converted; only when none converted is
        // the last failure thrown, and an empty list returns an empty collection.
        if (!converted && ex != null)
        {
            throw ex;
        }
        return entries;
    }
}
