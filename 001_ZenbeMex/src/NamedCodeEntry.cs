internal sealed partial class NamedCodeEntry : Asn1Encodable
{
    /// <summary>
    /// Shared identifier built once from a string table entry through dwt.avpn.czgf.
    /// </summary>
    public static readonly AlgorithmIdentifier2 DefaultCode = dwt.avpn.czgf(StringTable.cgza(1247029289));
    private readonly AlgorithmIdentifier2 code;
    private readonly sxx name;
    private readonly dld tag;

    public NamedCodeEntry(AlgorithmIdentifier2 code, string name, dld tag)
    {
        this.code = code;
        // A null name stays null, so GetName and GetNameData then return null.
        this.name = (name == null) ? null : new sxx(name, true);
        this.tag = tag;
    }

    public static NamedCodeEntry FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        NamedCodeEntry entry = value as NamedCodeEntry;
        if (entry != null)
        {
            return entry;
        }
        // Any other object goes through Asn1Sequence.brye and is rebuilt from the resulting
        // sequence.
        return new NamedCodeEntry(Asn1Sequence.brye(value));
    }

    public static NamedCodeEntry FromSource(Source2 source, bool explicitly)
    {
        return new NamedCodeEntry(Asn1Sequence.brye(source, explicitly));
    }

    public static NamedCodeEntry FromStream(Source2 source, bool explicitly)
    {
        // Same as FromSource, but converts with bryf instead of brye.
        return new NamedCodeEntry(Asn1Sequence.bryf(source, explicitly));
    }

    public AlgorithmIdentifier2 GetCode()
    {
        return this.code;
    }

    public dld GetTag()
    {
        return this.tag;
    }

    public string GetName()
    {
        if (this.name != null)
        {
            return this.name.zfd();
        }
        return null;
    }

    public sxx GetNameData()
    {
        return this.name;
    }

    public override Asn1Object ToBinaryValue()
    {
        // Entries are added as code, name, tag, and this order is the order of the encoded
        // sequence.
        Asn1Vector vector = new Asn1Vector(3);
        vector.acet(this.code);
        vector.acet(this.name);
        vector.acet(this.tag);
        return new DerSequence(vector);
    }
}
