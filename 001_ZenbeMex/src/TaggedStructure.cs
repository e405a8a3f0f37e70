/*
 * Represents up to three optional leading elements (a ResourceKey2 tag, a HeaderBlock label and an
 * ObjectSetWrapper body), followed by an encoding kind from 0 to 2 and content read or wrapped
 * according to that kind. Instances come from parsing an element list, from parts, from a tag
 * number plus content, or through static converters backed by TemplateHolder.Instance.
 * BuildSequence turns the parts back into a list, which the encode overrides pass to achj. Hashing
 * and equality cover all five fields.
 */
using System;
using System.IO;

internal class TaggedStructure : AsnObject
{
    internal readonly ResourceKey2 Tag;
    internal readonly HeaderBlock Label;
    internal readonly ObjectSetWrapper Body;
    internal readonly int Kind;
    internal readonly AsnObject Trailer;

    public TaggedStructure(ItemList5 seq)
        : this((ArgumentList)new NodeCollection2(seq))
    {
    }

    public TaggedStructure(ArgumentList seq)
    {
        // Parsing goes left to right and consumes an optional element only when its type matches,
        // advancing index. For [ResourceKey2, SourceStream] the tag is set, index ends at 1, and
        // the count must be 2.
        int index = 0;
        AsnObject object1 = GetElement(seq, index);

        if (object1 is ResourceKey2)
        {
            Tag = (ResourceKey2)object1;
            object1 = GetElement(seq, ++index);
        }

        if (object1 is HeaderBlock)
        {
            Label = (HeaderBlock)object1;
            object1 = GetElement(seq, ++index);
        }

        // Anything that is not a SourceStream is taken as the body; a value of some other type
        // fails the cast with InvalidCastException.
        if ((object1 is SourceStream) == false)
        {
            Body = (ObjectSetWrapper)object1;
            object1 = GetElement(seq, ++index);
        }

        // Elements after the one at index are rejected, so the SourceStream must come last.
        if (seq.Count != (index + 1))
            throw new ArgumentException(StringTable2.Lookup(-2077920752), StringTable2.Lookup(-2077920719));

        if ((object1 is SourceStream) == false)
            throw new ArgumentException(StringTable2.Lookup(-2077920722), StringTable2.Lookup(-2077920618));

        SourceStream object2 = (SourceStream)object1;

        // Kind is validated before ReadContent switches on the same value.
        this.Kind = CheckEncoding(object2.acfc());
        this.Trailer = ReadContent(object2);
    }

    /// <summary>
    /// The CurveFactory is cast to SourceStream and then handled like the next constructor.
    /// </summary>
    [Obsolete("Pass 'externalData' at type Asn1TaggedObject")]
    public TaggedStructure(ResourceKey2 directRef, HeaderBlock indirectRef,
        ObjectSetWrapper dataValueDescriptor, CurveFactory externalData)
        : this(directRef, indirectRef, dataValueDescriptor, (SourceStream)externalData)
    {
    }

    public TaggedStructure(ResourceKey2 directRef, HeaderBlock indirectRef,
        ObjectSetWrapper dataValueDescriptor, SourceStream externalData)
    {
        this.Tag = directRef;
        this.Label = indirectRef;
        this.Body = dataValueDescriptor;
        this.Kind = CheckEncoding(externalData.acfc());
        this.Trailer = ReadContent(externalData);
    }

    public TaggedStructure(ResourceKey2 directRef, HeaderBlock indirectRef,
        ObjectSetWrapper dataValueDescriptor, int tagNo, AsnObject content)
    {
        this.Tag = directRef;
        this.Label = indirectRef;
        this.Body = dataValueDescriptor;
        this.Kind = CheckEncoding(tagNo);
        // Tag number 1 or 2 wraps the content through the matching EnsureInstance; 0 keeps the
        // content as given.
        this.Trailer = WrapContent(tagNo, content);
    }

    public static TaggedStructure FromObject(object obj)
    {
        // Null maps to null, and a byte array is parsed by TemplateHolder, with any IOException
        // rethrown as ArgumentException carrying its message. An IArchiveHolder that is itself an
        // AsnObject, or whose archive is not a TaggedStructure, falls through to the final throw,
        // as does any other type.
        if (obj == null)
            return null;

        if (obj is TaggedStructure)
            return (TaggedStructure)obj;

        IArchiveHolder holder = obj as IArchiveHolder;
        if (holder != null)
        {
            if ((obj is AsnObject) == false)
            {
                TaggedStructure ext = holder.Archive() as TaggedStructure;

                if (ext != null)
                    return ext;
            }
        }
        else
        {
            byte[] data = obj as byte[];

            if (data != null)
            {
                try
                {
                    return (TaggedStructure)TemplateHolder.Instance.EnsureFromBytes(data);
                }
                catch (IOException e)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077920637) + e.Message);
                }
            }
        }

        throw new ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.akeo(obj), StringTable2.Lookup(-2077920558));
    }

    public static TaggedStructure ReadFromSequence(SourceStream obj, Boolean isExplicit)
    {
        return (TaggedStructure)TemplateHolder.Instance.EnsureFromSource(obj, isExplicit);
    }

    public static TaggedStructure FromTagged(NodeBase2 obj)
    {
        // Unlike FromObject, null throws here, while a node of another type returns null.
        if (obj == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077920561));

        TaggedStructure ext = obj as TaggedStructure;
        if (ext != null)
            return ext;

        return null;
    }

    public static TaggedStructure FromSequenceOptional(SourceStream taggedObject, Boolean explicitly)
    {
        return (TaggedStructure)TemplateHolder.Instance.ConvertFromSource(taggedObject, explicitly);
    }

    internal virtual ArgumentList BuildSequence()
    {
        ItemList5 v = new ItemList5(4);

        // Tag, label and body go in first, then a CurveFactory carrying whether Kind is 0, Kind
        // itself and the trailer.
        v.eivt(new NodeBase2[] { Tag, Label, Body });
        v.eivr(new CurveFactory(Kind == 0, Kind, Trailer));

        return new ValueCollection2(v);
    }

    internal sealed override IFrameSink EncodeTagged(int tagNo)
    {
        // Uses class 0 and length 8; tagNo is passed on, but this class's EncodeTaggedRange builds
        // with tag 3 regardless.
        return this.EncodeTaggedRange(tagNo, 0, 8);
    }

    internal override IFrameSink EncodeTaggedRange(int tagNo, int tagClass, int length)
    {
        return this.BuildSequence().achj(3, tagClass, length);
    }

    internal sealed override OrderedItem EncodeDefault()
    {
        return this.EncodeSpan(0, 8);
    }

    internal sealed override OrderedItem EncodeSpan(int tagNo, int tagClass)
    {
        return this.BuildSequence().achj(tagNo, tagClass);
    }

    protected override int ComputeHash()
    {
        int result = LazyHelper.HashOrZero(this.Tag);
        result ^= LazyHelper.HashOrZero(this.Label);
        result ^= LazyHelper.HashOrZero(this.Body);
        result ^= this.Kind;
        // Trailer is hashed without a null check, so each instance needs content; the three
        // optional fields go through HashOrZero.
        result ^= this.Trailer.GetHashCode();
        return result;
    }

    protected override Boolean IsEqualTo(AsnObject o)
    {
        TaggedStructure that = o as TaggedStructure;
        if (that == null)
            return false;

        // Object.Equals tolerates null optional fields on either side, while the trailers are
        // compared through aszc.
        return Object.Equals(this.Tag, that.Tag)
            && Object.Equals(this.Label, that.Label)
            && Object.Equals(this.Body, that.Body)
            && this.Kind == that.Kind
            && this.Trailer.aszc(that.Trailer);
    }

    public ObjectSetWrapper GetBody()
    {
        return this.Body;
    }

    public ResourceKey2 GetTag()
    {
        return this.Tag;
    }

    public int GetKind()
    {
        return this.Kind;
    }

    public AsnObject GetTrailer()
    {
        return this.Trailer;
    }

    public HeaderBlock GetLabel()
    {
        return this.Label;
    }

    private static int CheckEncoding(int encoding)
    {
        // Only 0, 1 and 2 pass; 3 or -1 throws InvalidOperationException with the value appended.
        if (encoding < 0 || encoding > 2)
            throw new InvalidOperationException(StringTable2.Lookup(-2077919993) + encoding.ToString());

        return encoding;
    }

    private static AsnObject WrapContent(int baseTagNo, AsnObject obj)
    {
        switch (baseTagNo)
        {
            case 1:
                return ByteSource2.lnv.cqyy.EnsureInstance(obj);

            case 2:
                return ContextRef2.iuj.ccmd.EnsureInstance(obj);

            default:
                return obj;
        }
    }

    private static AsnObject ReadContent(SourceStream obj)
    {
        StructureFactory.awwv(obj);

        switch (obj.acfc())
        {
            case 0:
                return obj.acff().Archive();

            case 1:
                return ByteSource2.cqyu(obj, false);

            case 2:
                return ContextRef2.ccls(obj, false);

            default:
                throw new ArgumentException(StringTable2.Lookup(-2077919968) + StructureFactory.awwz(obj), StringTable2.Lookup(-2077919916));
        }
    }

    private static AsnObject GetElement(ArgumentList seq, int index)
    {
        // A list that runs out before a SourceStream is reached fails here rather than at the
        // count check.
        if (seq.Count <= index)
            throw new ArgumentException(StringTable2.Lookup(-2077919935), StringTable2.Lookup(-2077919847));

        return seq[index].Archive();
    }

    internal sealed class TemplateHolder : ValueConverter5
    {
        /// <summary>
        /// The constructor is private, so Instance is the only converter; it is built with the
        /// TaggedStructure type and 8.
        /// </summary>
        private TemplateHolder()
            : base(typeof(TaggedStructure), 8)
        {
        }

        internal static readonly ValueConverter5 Instance = new TemplateHolder();
    }
}
