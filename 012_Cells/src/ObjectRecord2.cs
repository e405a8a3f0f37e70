/// <summary>
/// Represents an ASN.1 record made of a version header followed by optional
/// tagged parts and untagged parts.
/// </summary>
internal sealed class ObjectRecord2 : SerializableBase
{
    /// <summary>
    /// Initializes an instance of the <see cref="ObjectRecord2" /> class.
    /// </summary>
    /// <param name="options">The optional first part; it also determines the version.</param>
    /// <param name="fill">The first set of attributes.</param>
    /// <param name="outline">The first algorithm.</param>
    /// <param name="stroke">The optional second algorithm; must be given together with <paramref name="clip" />.</param>
    /// <param name="transform">The content part.</param>
    /// <param name="clip">The optional second set of attributes.</param>
    /// <param name="effects">The raw value.</param>
    /// <param name="extra">The optional trailing set of attributes.</param>
    public ObjectRecord2(ContainerKey options, AttributeSet2 fill, Algorithm outline, Algorithm stroke, AlgorithmIdentifier4 transform, AttributeSet2 clip, BlobValue effects, AttributeSet2 extra)
    {
        // The second algorithm and the second attribute set are accepted only as a pair.
        if (stroke != null || clip != null)
        {
            if (stroke == null || clip == null)
                throw new System.ArgumentException("crls cannot be specified without also specifying certificates.");
        }

        // The version is derived from the optional first part, so it is fixed once at
        // construction.
        header = new Header(GetOptionsFlags(options));
        this.options = options;
        this.outline = outline;
        this.stroke = stroke;
        this.fill = fill;
        this.transform = transform;
        this.clip = clip;
        this.effects = effects;
        this.extra = extra;
    }

    /// <summary>
    /// Parts are read strictly in encoding order; tagged optional parts appear as Source objects
    /// and are consumed only when present.
    /// </summary>
    private ObjectRecord2(ElementSet seq)
    {
        int i = 0;
        header = (Header)seq[i++];

        object obj = seq[i++];

        // A Source in the second slot means the optional first part is present, so the next
        // element is pulled for the fill.
        if (obj is Source)
        {
            options = ContainerKey.apyk((Source)obj, false);
            obj = seq[i++];
        }

        fill = AttributeSet2.acko(obj);
        outline = Algorithm.cbac(seq[i++]);

        obj = seq[i++];

        if (obj is Source)
        {
            stroke = Algorithm.cbac((Source)obj, false);
            obj = seq[i++];
        }

        transform = AlgorithmIdentifier4.oyv(obj);

        obj = seq[i++];

        if (obj is Source)
        {
            clip = AttributeSet2.acko((Source)obj, false);
            obj = seq[i++];
        }

        effects = BlobValue.FromObject(obj);

        // The trailing set is optional and is the only element that may follow the raw value.
        if (seq.Count() > i)
        {
            extra = AttributeSet2.acko((Source)seq[i], false);
        }
    }

    public static ObjectRecord2 Deserialize(Source obj, bool isExplicit)
    {
        return FromObject(ElementSet.FromAsn1Object(obj, isExplicit));
    }

    /// <summary>
    /// Gets a <see cref="ObjectRecord2" /> instance from a target object.
    /// </summary>
    /// <param name="obj">The target object.</param>
    /// <returns>A <see cref="ObjectRecord2" />.</returns>
    public static ObjectRecord2 FromObject(object obj)
    {
        // Null passes through as null, and an existing instance is returned unchanged.
        if (obj == null || obj is ObjectRecord2)
            return (ObjectRecord2)obj;

        if (obj is ElementSet)
            return new ObjectRecord2((ElementSet)obj);

        throw new System.ArgumentException("Unknown object in CmGetInstance: " + StreamUtil.GetTypeName(obj));
    }

    /// <summary>
    /// Gets the version header.
    /// </summary>
    /// <returns>The version header.</returns>
    public Header GetHeader()
    {
        return this.header;
    }

    /// <summary>
    /// Gets the optional first part.
    /// </summary>
    /// <returns>The optional first part.</returns>
    public ContainerKey GetOptions()
    {
        return options;
    }

    /// <summary>
    /// Gets the first set of attributes.
    /// </summary>
    /// <returns>The first set of attributes.</returns>
    public AttributeSet2 GetFill()
    {
        return fill;
    }

    /// <summary>
    /// Gets the first algorithm.
    /// </summary>
    /// <returns>The first algorithm.</returns>
    public Algorithm GetOutline()
    {
        return outline;
    }

    /// <summary>
    /// Gets the optional second algorithm.
    /// </summary>
    /// <returns>The optional second algorithm.</returns>
    public Algorithm GetStroke()
    {
        return stroke;
    }

    /// <summary>
    /// Gets the content part.
    /// </summary>
    /// <returns>The content part.</returns>
    public AlgorithmIdentifier4 GetTransform()
    {
        return transform;
    }

    /// <summary>
    /// Gets the optional second set of attributes.
    /// </summary>
    /// <returns>The optional second set of attributes.</returns>
    public AttributeSet2 GetClip()
    {
        return clip;
    }

    /// <summary>
    /// Gets the raw value.
    /// </summary>
    /// <returns>The raw value.</returns>
    public BlobValue GetEffects()
    {
        return effects;
    }

    /// <summary>
    /// Gets the optional trailing set of attributes.
    /// </summary>
    /// <returns>The optional trailing set of attributes.</returns>
    public AttributeSet2 GetExtra()
    {
        return extra;
    }

    /// <summary>
    /// Produces an ASN.1 representation of the <see cref="ObjectRecord2" />.
    /// </summary>
    /// <returns>A <see cref="Asn1Object" /> object.</returns>
    public override Asn1Object GetIdentity()
    {
        // The write order and tag numbers 0 to 3 must mirror the parsing constructor, or a round
        // trip misreads the parts.
        ElementCollection result = new ElementCollection(header);

        result.xgz(false, 0, options);
        result.xgz(fill, outline);
        result.xgz(false, 1, stroke);
        result.xgz(transform);
        result.xgz(false, 2, clip);
        result.xgz(effects);
        result.xgz(false, 3, extra);

        return new NodeWrapper(result);
    }

    /// <summary>
    /// Returns 0 with no first part, 1 when only 2-count entries occur, and 3 when a 3-count entry
    /// or a 1-count entry in the second list is found.
    /// </summary>
    public static int GetOptionsFlags(ContainerKey original)
    {
        if (original == null)
        {
            return 0;
        }
        int result = 0;
        foreach (object o in original.apyk())
        {
            if (o is Source)
            {
                Source obj = (Source)o;

                if (obj.GetCount() == 2)
                {
                    result = 1;
                    // A later 3-count entry can still raise the result, so the scan continues.
                    continue;
                }

                if (obj.GetCount() == 3)
                {
                    result = 3;
                    break;
                }
            }
        }

        // This pass can raise the result to 3 even after the first pass settled on 0 or 1.
        foreach (object o in original.apyl())
        {
            if (o is Source)
            {
                Source obj = (Source)o;

                if (obj.GetCount() == 1)
                {
                    result = 3;
                    break;
                }
            }
        }

        return result;
    }

    private Header header;
    private ContainerKey options;
    private AttributeSet2 fill;
    private Algorithm outline;
    private Algorithm stroke;
    private AlgorithmIdentifier4 transform;
    private AttributeSet2 clip;
    private BlobValue effects;
    private AttributeSet2 extra;
}
