/*
 * Matches content items against a set of names held in record, which is either a RecordWrapper or
 * a bare DataBlock2 of GeneralName entries. Only names of type 4 count; ehfp turns each into a
 * CertificateChain2, which is then compared through its own ehfp method. Equality and hashing both
 * defer to record, so they stay consistent.
 */
using System;
using ZenbeMex.Rendering;
using ZenbeMex;
internal sealed class SpecifierSet : IAcceptor2<ContentItem2>, System.ICloneable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly NodeBase2 record;
    public SpecifierSet(ContextWrapper3 wrapper)
    {
        this.record = wrapper.GetWrapped();
    }
    public SpecifierSet(CertificateChain2 chain)
    {
        // A chain becomes a one-name DataBlock2 inside a RecordWrapper, so later reads go through
        // the RecordWrapper branches.
        this.record = new RecordWrapper(new DataBlock2(new GeneralName(chain)));
    }
    private object[] GetValues()
    {
        DataBlock2 block;
        if (this.record is RecordWrapper wrapper)
        {
            block = wrapper.GetFirst();
        }
        else
        {
            // A record that is neither a RecordWrapper nor a DataBlock2 makes this cast throw
            // InvalidCastException.
            block = (DataBlock2)this.record;
        }

        GeneralName[] names = block.faew();
        int count = 0;

        // Two passes size the result exactly: the first counts type-4 names and the second fills
        // that many slots. For example, names of types 4, 2 and 4 give a two-element array.
        for (int i = 0; i != names.Length; i++)
            if (names[i].GetNameType() == 4)
                count++;

        object[] values = new object[count];

        int j = 0;
        for (int k = 0; k != names.Length; k++)
            if (names[k].GetNameType() == 4)
                values[j++] = CertificateChain2.ehfp((object)names[k].GetNameValue());

        return values;
    }

    public CertificateChain2[] GetItems()
    {
        object[] values = this.GetValues();

        int count = 0;

        for (int i = 0; i != values.Length; i++)
            if (values[i] is CertificateChain2)
                count++;

        CertificateChain2[] items = new CertificateChain2[count];

        int j = 0;
        for (int k = 0; k != values.Length; k++)
            if (values[k] is CertificateChain2)
                items[j++] = (CertificateChain2)values[k];

        return items;
    }
    private bool ContainsName(CertificateChain2 item, DataBlock2 block)
    {
        GeneralName[] names = block.faew();

        for (int i = 0; i != names.Length; i++)
        {
            GeneralName name = names[i];
            if (name.GetNameType() == 4)
            {
                try
                {
                    // A name whose conversion or comparison throws is skipped, and the scan moves
                    // on to the next name.
                    if (CertificateChain2.ehfp((object)name.GetNameValue()).ehfp(item))
                        return true;
                }
                catch (System.Exception)
                {
                }
            }
        }

        return false;
    }
    public object Clone()
    {
        return new SpecifierSet(ContextWrapper3.diom((object)this.record));
    }
    public bool Accept(ContentItem2 x)
    {
        if (x == null)
            return false;

        if (this.record is RecordWrapper wrapper)
        {
            // When a second part is present, both its ewhj check on dwfj() and a name match on
            // dwfk() must pass; the && operator skips the name scan if the first check fails.
            if (wrapper.GetSecond() != null)
            {
                return wrapper.GetSecond().czwv().ewhj(x.dwfj()) && this.ContainsName(x.dwfk(), wrapper.GetSecond().czwu());
            }
            else
            {
                return this.ContainsName(x.dwfl(), wrapper.GetFirst());
            }
        }
        else
        {
            return this.ContainsName(x.dwfl(), (DataBlock2)this.record);
        }
    }
    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;
        SpecifierSet other = obj as SpecifierSet;
        if (other == null)
            return false;
        return this.record.Equals(other.record);
    }
    public override int GetHashCode()
    {
        return this.record.GetHashCode();
    }
}
