internal sealed partial class ArrayPair : NodeBase2
{
    private readonly ArgumentList converterList;
    private readonly ArgumentList decoderList;
    private readonly Metadata2 metadata;

    public ArrayPair(ObjectConverter[] converters, ContentDecoder2[] decoders, Metadata2 metadata)
    {
        // The array overload passes both arrays, null or not, to FromNullableDescriptors, while
        // the other two overloads skip a null argument and leave that list field null.
        converterList = ValueCollection2.FromNullableDescriptors(converters);
        decoderList = ValueCollection2.FromNullableDescriptors(decoders);
        this.metadata = metadata;
    }

    public ArrayPair(System.Collections.Generic.IEnumerable<ObjectConverter> converters, System.Collections.Generic.IEnumerable<ContentDecoder2> decoders, Metadata2 metadata)
    {
        // Each enumerable is first gathered through ItemList5.eivr and then turned into a
        // sequence.
        if (converters != null)
            converterList = ValueCollection2.FromSequence(ItemList5.eivr(converters));
        if (decoders != null)
            decoderList = ValueCollection2.FromSequence(ItemList5.eivr(decoders));
        this.metadata = metadata;
    }

    public ArrayPair(System.Collections.Generic.IReadOnlyCollection<ObjectConverter> converters, System.Collections.Generic.IReadOnlyCollection<ContentDecoder2> decoders, Metadata2 metadata)
    {
        if (converters != null)
            converterList = ValueCollection2.FromCollection(converters);
        if (decoders != null)
            decoderList = ValueCollection2.FromCollection(decoders);
        this.metadata = metadata;
    }

    /// <summary>
    /// Null gives null and an existing ArrayPair is returned as is; any other object is converted
    /// by ArgumentList.amml before construction.
    /// </summary>
    public static ArrayPair Wrap(object source)
    {
        if (source == null)
            return null;

        ArrayPair pair = source as ArrayPair;
        if (pair != null)
            return pair;

        return new ArrayPair(ArgumentList.amml(source));
    }

    public static ArrayPair FromSource(SourceStream source, bool isExplicit)
    {
        return new ArrayPair(ArgumentList.amml(source, isExplicit));
    }

    public static ArrayPair FromSourceRaw(SourceStream source, bool isExplicit)
    {
        return new ArrayPair(ArgumentList.ammm(source, isExplicit));
    }

    public Metadata2 GetMetadata()
    {
        return metadata;
    }

    public override AsnObject ToPrimitive()
    {
        // Slots are fixed by index: 0 holds the converter list, 1 the decoder list and 2 the
        // metadata, so readers of the sequence depend on this order; a field left null is still
        // passed to its slot.
        ItemList5 items = new ItemList5(3);
        items.eivr(true, 0, converterList);
        items.eivr(true, 1, decoderList);
        items.eivr(true, 2, metadata);
        return ValueCollection2.FromSequence(items);
    }
}
