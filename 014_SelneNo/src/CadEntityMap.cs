/*
 * Holds one typed entry per CAD code handled by this map and fills those entries from a sequence
 * of entity values. The constructor creates every entry up front, so a getter returns null only if
 * a setter stored null. Entry 007 is seeded with a fixed string from the string table, and entry
 * 310 with an empty byte array. Resolve consumes consecutive values whose codes appear in its
 * fixed order and stores each in the matching entry. It returns the first value it does not
 * consume, so the caller can route that value elsewhere.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadEntityMap
{
    public CadEntityMap()
    {
        this.cadEntity006 = new CadStringEntry(CadEntityAttribute.Cad006);
        this.cadEntity007 = new CadStringEntry(CadEntityAttribute.Cad007);
        this.cadEntity001 = new CadStringEntry(CadEntityAttribute.Cad001);
        // This string is never replaced by Resolve, which skips 007 values without storing them,
        // and GetEntity007 has no setter, so callers always see this seeded text.
        this.cadEntity007.SetValue(StringTable.GetString(1522672735));
        this.cadEntity093 = new CadInt32EntityProperty(CadEntityAttribute.Cad093);
        this.cadEntity094 = new CadInt32EntityProperty(CadEntityAttribute.Cad094);
        this.cadEntity090 = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
        this.cadEntity091 = new CadInt32EntityProperty(CadEntityAttribute.Cad091);
        this.cadEntity140 = new CadDoubleProperty(CadEntityAttribute.Cad140);
        this.cadEntity330 = new CadStringEntry(CadEntityAttribute.Cad330);
        this.cadEntity300 = new CadStringEntry(CadEntityAttribute.Cad300);
        this.cadEntity302 = new CadStringEntry(CadEntityAttribute.Cad302);
        this.cadEntity304 = new CadStringEntry(CadEntityAttribute.Cad304);
        this.cadEntity092 = new CadInt32EntityProperty(CadEntityAttribute.Cad092);
        this.cadEntity310 = new CadBinaryEntry(CadEntityAttribute.Cad310);
        // Starts empty because Resolve passes the current bytes together with each 310 value to
        // AppendBinary, rather than replacing the array outright.
        this.cadEntity310.SetBinaryValue(new byte[0]);
    }
    public CadStringEntry GetEntity001()
    {
        return this.cadEntity001;
    }
    /// <summary>
    /// The setters replace the entry object itself, and Resolve then assigns into the replacement,
    /// so any entry whose code may arrive must not be set to null.
    /// </summary>
    public void SetEntity001(CadStringEntry value)
    {
        this.cadEntity001 = value;
    }
    public CadStringEntry GetEntity300()
    {
        return this.cadEntity300;
    }
    public void SetEntity300(CadStringEntry value)
    {
        this.cadEntity300 = value;
    }
    public CadStringEntry GetEntity302()
    {
        return this.cadEntity302;
    }
    public void SetEntity302(CadStringEntry value)
    {
        this.cadEntity302 = value;
    }
    public CadStringEntry GetEntity304()
    {
        return this.cadEntity304;
    }
    public void SetEntity304(CadStringEntry value)
    {
        this.cadEntity304 = value;
    }
    public CadStringEntry GetEntity007()
    {
        return this.cadEntity007;
    }
    public CadBinaryEntry GetEntity310()
    {
        return this.cadEntity310;
    }
    public void SetEntity310(CadBinaryEntry value)
    {
        this.cadEntity310 = value;
    }
    public CadInt32EntityProperty GetEntity092()
    {
        return this.cadEntity092;
    }
    public void SetEntity092(CadInt32EntityProperty value)
    {
        this.cadEntity092 = value;
    }
    public CadStringEntry GetEntity330()
    {
        return this.cadEntity330;
    }
    public void SetEntity330(CadStringEntry value)
    {
        this.cadEntity330 = value;
    }
    public CadDoubleProperty GetEntity140()
    {
        return this.cadEntity140;
    }
    public void SetEntity140(CadDoubleProperty value)
    {
        this.cadEntity140 = value;
    }
    public CadInt32EntityProperty GetEntity091()
    {
        return this.cadEntity091;
    }
    public void SetEntity091(CadInt32EntityProperty value)
    {
        this.cadEntity091 = value;
    }
    public CadInt32EntityProperty GetEntity090()
    {
        return this.cadEntity090;
    }
    public void SetEntity090(CadInt32EntityProperty value)
    {
        this.cadEntity090 = value;
    }
    public CadInt32EntityProperty GetEntity093()
    {
        return this.cadEntity093;
    }
    public void SetEntity093(CadInt32EntityProperty value)
    {
        this.cadEntity093 = value;
    }
    public CadInt32EntityProperty GetEntity094()
    {
        return this.cadEntity094;
    }
    public void SetEntity094(CadInt32EntityProperty value)
    {
        this.cadEntity094 = value;
    }
    public CadStringEntry GetEntity006()
    {
        return this.cadEntity006;
    }
    public void SetEntity006(CadStringEntry value)
    {
        this.cadEntity006 = value;
    }
    /// <summary>
    /// Resolve makes a single pass with no loop. Each check looks at the current value; after a
    /// match the value is stored and replaced by container.GetHeader(), so a code is consumed only
    /// if it arrives after the codes checked before it. For example, values 006, 093, 001, 330 and
    /// then some other code are all stored, and the last value is returned. With 093 followed by
    /// 006, only 093 is stored and the 006 value comes back unconsumed. The value passed in, and
    /// each value GetHeader returns, must be non-null.
    /// </summary>
    internal CadEntityValue Resolve(CadEntityValue value, IPageContainer container)
    {
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad006)
        {
            this.cadEntity006.Assign(value);
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad007)
        {
            // A 007 value is dropped: the next value is fetched without touching cadEntity007.
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad093)
        {
            this.cadEntity093.Assign(value);
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad090)
        {
            this.cadEntity090.Assign(value);
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad001)
        {
            this.cadEntity001.Assign(value);
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad091)
        {
            this.cadEntity091.Assign(value);
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad140)
        {
            this.cadEntity140.Assign(value);
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad330)
        {
            this.cadEntity330.Assign(value);
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad092)
        {
            this.cadEntity092.Assign(value);
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad310)
        {
            DxfEntityVisitorBase visitor = new DxfEntityVisitorBase();
            // AppendBinary receives the bytes stored so far and this value, and its result
            // replaces the stored array; the first 310 value combines with the empty array set in
            // the constructor.
            this.cadEntity310.SetBinaryValue(visitor.AppendBinary(this.cadEntity310.GetBinaryValue(), value));
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad094)
        {
            this.cadEntity094.Assign(value);
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad300)
        {
            this.cadEntity300.Assign(value);
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad302)
        {
            this.cadEntity302.Assign(value);
            value = container.GetHeader();
        }
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad304)
        {
            this.cadEntity304.Assign(value);
            value = container.GetHeader();
        }
        // The result carries a code this pass did not consume; it is the original argument when
        // nothing matched.
        return value;
    }
}
