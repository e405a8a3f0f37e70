/*
 * Pairs a required QueryCriteria with a ValueList2 held through a SourceWrapper. GetDataHandle
 * encodes the two as a two-item ItemList2, criteria first. FromObject returns null for null input
 * and returns an existing instance unchanged. Other objects go through ValueList2.brye, as raw
 * sources do in FromRaw, while FromRawStrict uses bryf.
 */
using System;

internal sealed partial class CriteriaSourcePair : DocumentHandleBase
{
    private readonly QueryCriteria m_SignedInfo;
    private readonly SourceWrapper m_SignatureValue;

    public CriteriaSourcePair(
        QueryCriteria signedInfo,
        ValueList2 signatureValue)
    {
        // A null criteria throws at once, while the second argument goes to
        // SourceWrapper.FromObject unchecked.
        m_SignedInfo = signedInfo ?? throw new ArgumentNullException("signedInfo");
        m_SignatureValue = SourceWrapper.FromObject(signatureValue);
    }

    public static CriteriaSourcePair FromObject(
        object obj)
    {
        if (obj == null)
            return null;

        CriteriaSourcePair existingInstance = obj as CriteriaSourcePair;
        if (existingInstance != null)
            return existingInstance;

        return new CriteriaSourcePair(ValueList2.brye(obj));
    }

    public static CriteriaSourcePair FromRaw(
        ValueSource2 obj,
        bool isExplicit)
    {
        return new CriteriaSourcePair(ValueList2.brye(obj, isExplicit));
    }

    public static CriteriaSourcePair FromRawStrict(
        ValueSource2 obj,
        bool explicitly)
    {
        return new CriteriaSourcePair(ValueList2.bryf(obj, explicitly));
    }

    public QueryCriteria GetPrimary()
    {
        return m_SignedInfo;
    }

    public ValueList2 GetSecondaryValue()
    {
        // When no wrapper is held, the null-conditional passes null to brye instead of throwing
        // here.
        return ValueList2.brye(m_SignatureValue?.GetDataHandle());
    }

    public SourceWrapper GetSecondary()
    {
        return m_SignatureValue;
    }

    public override Asn1Object GetDataHandle()
    {
        ItemList v = new ItemList(2);
        v.acer(m_SignedInfo);
        v.acet(m_SignatureValue);

        return new ItemList2(v);
    }
}
