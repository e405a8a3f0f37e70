/*
 * Holds the fields of a proxy object and converts between nullable properties and sentinel-valued
 * storage. The tagged properties carry a CadEntityAttribute value, a required-or-optional marker
 * and a subclass string (AcDbDictionary or AcDbProxyObject). The constructor leaves every
 * reference member non-null: both byte arrays start as CadBinaryAttribute.EmptyBinaryData and both
 * lists start empty. Accept routes the object to an ICadEntityVisitor, and GetObjectType always
 * reports ACAD_PROXY_OBJECT.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using CadEntityAttribute = ZenviNor.FileFormats.Cad.CadEntityAttribute;

internal sealed class CadProxyObject : ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject
{
    private string dictionaryName;
    private string secondaryName;
    private byte[] binaryData;
    private List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter> parameters;
    private bool flag;
    private int intValue;
    private List<KeyValuePair<CadEntityAttribute, string>> entries;
    private byte[] binaryPayload;
    private int intPrimary;
    private int intSecondary;
    private short shortFirst;
    private short shortSecond;
    private int intQuaternary;
    private string proxyText;
    /// <summary>
    /// A MinValue initializer means "absent", so CloningFlags, ProxyLongFirst, ProxyLongSecond and
    /// OptionalProxyInt read as null until they are assigned.
    /// </summary>
    private short cloningFlags = short.MinValue;
    private long longFirst = long.MinValue;
    private long longSecond = long.MinValue;
    private int optionalInt = int.MinValue;
    internal int proxyIntTertiary = int.MinValue;

    public CadProxyObject()
    {
        this.fokl(CadObjectTypeName.ACAD_PROXY_OBJECT);
        // Empty arrays and lists, rather than null, let code that reads a fresh object enumerate
        // or measure these members without null checks.
        this.ProxyBinaryPayload = CadBinaryAttribute.EmptyBinaryData;
        this.ProxyBinaryData = CadBinaryAttribute.EmptyBinaryData;
        this.SetEntries(new List<KeyValuePair<CadEntityAttribute, string>>());
        this.SetParameters(new List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter>());
    }

    /// <summary>
    /// The two AcDbDictionary-tagged members and CloningFlags are optional, unlike the MustHave
    /// proxy integers further down.
    /// </summary>
    [CadShort(CadEntityAttribute.Cad281, CadParameterType.Optional, "AcDbDictionary")]
    internal short? CloningFlags
    {
        get
        {
            // The MinValue sentinel is also a legal short, so setting -32768 reads back as null,
            // the same as never setting it.
            if (this.cloningFlags == short.MinValue)
                return new short?();
            return new short?(this.cloningFlags);
        }
        set
        {
            // Assigning null stores short.MinValue, which the getter then turns back into null.
            this.cloningFlags = value.GetValueOrDefault(short.MinValue);
        }
    }

    [CadString(CadEntityAttribute.Cad003, CadParameterType.Optional, "AcDbDictionary")]
    internal string DictionaryName
    {
        get { return this.dictionaryName; }
        set { this.dictionaryName = value; }
    }

    [CadString(CadEntityAttribute.Cad350, CadParameterType.Optional, "AcDbDictionary")]
    internal string SecondaryName
    {
        get { return this.secondaryName; }
        set { this.secondaryName = value; }
    }

    [CadLong(CadEntityAttribute.Cad162, CadParameterType.Optional, "AcDbProxyObject")]
    public long? ProxyLongFirst
    {
        get
        {
            // The nullable long properties and OptionalProxyInt keep the same pattern: null is
            // stored as long.MinValue, and a stored long.MinValue reads back as null.
            if (this.longFirst == long.MinValue)
                return new long?();
            return new long?(this.longFirst);
        }
        set { this.longFirst = value.GetValueOrDefault(long.MinValue); }
    }

    [CadBinary(CadEntityAttribute.Cad311, CadParameterType.Optional, "AcDbProxyObject")]
    public byte[] ProxyBinaryData
    {
        get { return this.binaryData; }
        set { this.binaryData = value; }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so callers that add parameters change this object
    /// directly.
    /// </summary>
    public List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter> GetParameters()
    {
        return this.parameters;
    }

    public void SetParameters(List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter> value)
    {
        this.parameters = value;
    }

    public bool GetFlag()
    {
        return this.flag;
    }

    public void SetFlag(bool value)
    {
        this.flag = value;
    }

    /// <summary>
    /// The MustHave integers have no absent state, and a fresh object reports 0 for each of them.
    /// </summary>
    [CadInt(CadEntityAttribute.Cad094, CadParameterType.MustHave, "AcDbProxyObject")]
    public int ProxyIntValue
    {
        get { return this.intValue; }
        set { this.intValue = value; }
    }

    /// <summary>
    /// As with the parameter list, the entries list is shared by reference. SetEntries replaces it
    /// outright, and a null passed in is kept.
    /// </summary>
    public List<KeyValuePair<CadEntityAttribute, string>> GetEntries()
    {
        return this.entries;
    }

    public void SetEntries(List<KeyValuePair<CadEntityAttribute, string>> value)
    {
        this.entries = value;
    }

    [CadBinary(CadEntityAttribute.Cad310, CadParameterType.Optional, "AcDbProxyObject")]
    public byte[] ProxyBinaryPayload
    {
        get { return this.binaryPayload; }
        set { this.binaryPayload = value; }
    }

    [CadLong(CadEntityAttribute.Cad161, CadParameterType.Optional, "AcDbProxyObject")]
    public long? ProxyLongSecond
    {
        get
        {
            if (this.longSecond == long.MinValue)
                return new long?();
            return new long?(this.longSecond);
        }
        set { this.longSecond = value.GetValueOrDefault(long.MinValue); }
    }

    [CadInt(CadEntityAttribute.Cad093, CadParameterType.Optional, "AcDbProxyObject")]
    public int? OptionalProxyInt
    {
        get
        {
            if (this.optionalInt == int.MinValue)
                return new int?();
            return new int?(this.optionalInt);
        }
        set { this.optionalInt = value.GetValueOrDefault(int.MinValue); }
    }

    [CadInt(CadEntityAttribute.Cad090, CadParameterType.MustHave, "AcDbProxyObject")]
    public int ProxyIntPrimary
    {
        get { return this.intPrimary; }
        set { this.intPrimary = value; }
    }

    [CadInt(CadEntityAttribute.Cad091, CadParameterType.MustHave, "AcDbProxyObject")]
    public int ProxyIntSecondary
    {
        get { return this.intSecondary; }
        set { this.intSecondary = value; }
    }

    /// <summary>
    /// Unlike the other MustHave integers, this one is backed by an internal field that starts at
    /// int.MinValue. A new object therefore reports -2147483648 here, not 0.
    /// </summary>
    [CadInt(CadEntityAttribute.Cad095, CadParameterType.MustHave, "AcDbProxyObject")]
    public int ProxyIntTertiary
    {
        get { return this.proxyIntTertiary; }
        set { this.proxyIntTertiary = value; }
    }


    [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbProxyObject")]
    public short ProxyShortFirst
    {
        get { return this.shortFirst; }
        set { this.shortFirst = value; }
    }

    [CadShort(CadEntityAttribute.Cad071, CadParameterType.MustHave, "AcDbProxyObject")]
    public short ProxyShortSecond
    {
        get { return this.shortSecond; }
        set { this.shortSecond = value; }
    }

    [CadInt(CadEntityAttribute.Cad097, CadParameterType.MustHave, "AcDbProxyObject")]
    public int ProxyIntQuaternary
    {
        get { return this.intQuaternary; }
        set { this.intQuaternary = value; }
    }

    /// <summary>
    /// The proxy text is not attribute-tagged and starts as null.
    /// </summary>
    internal string GetProxyText()
    {
        return this.proxyText;
    }

    internal void SetProxyText(string value)
    {
        this.proxyText = value;
    }

    internal override AcDbObjectType GetObjectType()
    {
        return AcDbObjectType.ACAD_PROXY_OBJECT;
    }

    /// <summary>
    /// Because this is of static type CadProxyObject, visitor.Visit binds to the overload for that
    /// type.
    /// </summary>
    internal override void Accept(ICadEntityVisitor visitor)
    {
        visitor.Visit(this);
    }
}
