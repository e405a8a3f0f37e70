/*
 * Presents an IDataReader as a read-only IAttributeSet whose values come from the reader's current
 * row. It is also an IStateToggle whose IsActive call advances the reader to the next row. A field
 * name is looked up first among the reader's column names and then among identifiers derived from
 * them. Toggle throws and WithFlag returns null, so neither changes any state.
 */
using System;
using System.Data;

internal sealed class DataReaderAdapter : IAttributeSet, IStateToggle
{
    private readonly IDataReader reader;
    private readonly string label;
    private bool finished;
    private string[] identifiers;

    internal DataReaderAdapter(IDataReader reader, string label)
    {
        this.reader = reader;
        this.label = label;
    }

    string IAttributeSet.Label
    {
        get
        {
            return label;
        }
    }

    bool IAttributeSet.IsReadOnly
    {
        get
        {
            return true;
        }
    }

    bool IStateToggle.IsEnabled()
    {
        return false;
    }

    int IAttributeSet.bwag()
    {
        return reader.FieldCount;
    }

    int IAttributeSet.IndexOf(string name)
    {
        // Raw column names are checked with StringHelper.brpv first. Only when none matches are
        // the derived identifiers built and searched through ArrayUtil2.ctks, and that result is
        // returned as is.
        for (int i = 0; i < reader.FieldCount; i++)
        {
            if (StringHelper.brpv(reader.GetName(i), name))
            {
                return i;
            }
        }
        EnsureIdentifiers();
        return ArrayUtil2.ctks(identifiers, name);
    }

    bool IAttributeSet.TryGetAt(int index, out object value)
    {
        // An index that PathHelpers.IsValidIndex rejects gives false and a null value without
        // touching the reader.
        if (!PathHelpers.IsValidIndex((IAttributeSet)this, index))
        {
            value = null;
            return false;
        }
        value = ((IDataRecord)reader)[index];
        return true;
    }

    bool IAttributeSet.TryGetByName(string name, out object value)
    {
        return PathHelpers.TryGetByName((IAttributeSet)this, name, out value);
    }

    void IStateToggle.Toggle()
    {
        throw new NotSupportedException();
    }

    bool IStateToggle.IsActive()
    {
        // Each call moves the reader forward one row. Once Read returns false, finished stays set,
        // and later calls return false without calling Read again.
        if (finished)
        {
            return false;
        }
        finished = !reader.Read();
        return !finished;
    }

    IAttributeSet IAttributeSet.WithFlag(string name, bool flag)
    {
        return null;
    }

    private void EnsureIdentifiers()
    {
        // Identifiers are built once from the column names and then cached, so they reflect the
        // columns at the time of the first fallback lookup.
        if (identifiers != null)
        {
            return;
        }
        identifiers = new string[reader.FieldCount];
        for (int i = 0; i < reader.FieldCount; i++)
        {
            identifiers[i] = PathHelpers.ToIdentifier(reader.GetName(i));
        }
    }
}
