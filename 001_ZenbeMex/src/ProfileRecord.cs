/*
 * Immutable record of six values with conversion factories and an encoding into an ItemList2.
 * FromObject returns null for null, and FromWrapper throws for it. Both return an existing
 * ProfileRecord unchanged and otherwise build one from ValueList2.brye. FromHandleFlagged and
 * FromHandle always build a new record, through brye and bryf respectively, passing the explicitly
 * flag. GetDataHandle writes the fields in declaration order.
 */
using System;

internal sealed partial class ProfileRecord : DocumentHandleBase
{
    public ProfileRecord(Binding seq, Binding digestAlgorithm, CategoryFilter extensions, Binding digestEncryptionAlgorithm, Asn1Factory encryptedDigest, CategoryFilter unprotectedAttrs)
    {
        this.seq = seq;
        this.digestAlgorithm = digestAlgorithm;
        this.extensions = extensions;
        this.digestEncryptionAlgorithm = digestEncryptionAlgorithm;
        this.encryptedDigest = encryptedDigest;
        // Only unprotectedAttrs is checked: a null there throws ArgumentNullException, while the
        // other five may be null.
        this.unprotectedAttrs = (unprotectedAttrs ?? throw new ArgumentNullException(StringTable.cgza(1245998679)));
    }

    public static ProfileRecord FromObject(object o)
    {
        if (o == null)
        {
            return null;
        }
        ProfileRecord record = o as ProfileRecord;
        if (record != null)
        {
            return record;
        }
        return new ProfileRecord(ValueList2.brye(o));
    }

    public static ProfileRecord FromHandleFlagged(ValueSource2 obj, bool explicitly)
    {
        return new ProfileRecord(ValueList2.brye(obj, explicitly));
    }

    public static ProfileRecord FromWrapper(DocumentHandleBase o)
    {
        if (o == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1245998668));
        }
        ProfileRecord record = o as ProfileRecord;
        if (record != null)
        {
            return record;
        }
        // If brye gives null, this factory returns null rather than throwing.
        ValueList2 list = ValueList2.brye(o);
        if (list != null)
        {
            return new ProfileRecord(list);
        }
        return null;
    }

    public static ProfileRecord FromHandle(ValueSource2 ato, bool explicitly)
    {
        return new ProfileRecord(ValueList2.bryf(ato, explicitly));
    }

    public Binding GetFirstItem()
    {
        return this.seq;
    }

    public Binding GetSecondItem()
    {
        return this.digestAlgorithm;
    }

    public CategoryFilter GetFirstFormat()
    {
        return this.extensions;
    }

    public Binding GetThirdItem()
    {
        return this.digestEncryptionAlgorithm;
    }

    public Asn1Factory GetSettings()
    {
        return this.encryptedDigest;
    }

    public CategoryFilter GetRequiredFormat()
    {
        return this.unprotectedAttrs;
    }

    public override Asn1Object GetDataHandle()
    {
        // Capacity 6 matches the six entries. The first five go in through acer(false, n, value)
        // with n from 0 to 4 in field order, and unprotectedAttrs goes through the one-argument
        // acer, so the entry order is fixed.
        ItemList items = new ItemList(6);
        items.acer(false, 0, this.seq);
        items.acer(false, 1, this.digestAlgorithm);
        items.acer(false, 2, this.extensions);
        items.acer(false, 3, this.digestEncryptionAlgorithm);
        items.acer(false, 4, this.encryptedDigest);
        items.acer(this.unprotectedAttrs);
        return new ItemList2(items);
    }

    private readonly Binding seq;

    private readonly Binding digestAlgorithm;

    private readonly CategoryFilter extensions;

    private readonly Binding digestEncryptionAlgorithm;

    private readonly Asn1Factory encryptedDigest;

    private readonly CategoryFilter unprotectedAttrs;
}
