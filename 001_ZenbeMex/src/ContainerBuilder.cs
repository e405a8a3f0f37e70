/*
 * Collects the parts of a request fluently, then builds a signature result from them. Most setters
 * forward straight to a RequestCore made in the constructor, while attributes, extra signatures
 * and the key stay here until Build. Build needs a key and a source whose state or value is a
 * Binding; it adds the binding and any attributes to the request, takes the finished container
 * data, derives a filter from the source and wraps everything in the result. Each setter returns
 * this so calls can chain.
 */
using System;
using System.Collections.Generic;
internal sealed class ContainerBuilder
{
    private readonly RequestCore request;

    private readonly List<CompositeWrapper> attributes = new System.Collections.Generic.List<CompositeWrapper>();

    private readonly List<DigitalSignature2> signatures = new System.Collections.Generic.List<DigitalSignature2>();

    private KeyInfo keyInfo;

    /// <summary>
    /// Uses the default version ContainerData.akmn.
    /// </summary>
    public ContainerBuilder(GeneralName issuer, GeneralName subject)
        : this(ContainerData.akmn, issuer, subject)
    {
    }

    public ContainerBuilder(int version, GeneralName issuer, GeneralName subject)
    {
        request = new RequestCore(version, issuer, subject);
    }

    public ContainerBuilder AddData(byte[] data)
    {
        request.dklx(data);
        return this;
    }

    public ContainerBuilder AddValue(DataItem item)
    {
        request.dklv(item);
        return this;
    }

    public ContainerBuilder AddAttribute(CompositeWrapper attribute)
    {
        attributes.Add(attribute);
        return this;
    }

    public ContainerBuilder AddTime(DateTime time)
    {
        request.dklv(new Catalog(time));
        return this;
    }

    public ContainerBuilder AddTime(Catalog time)
    {
        request.dklv(time);
        return this;
    }

    public ContainerBuilder SetPrefix(byte[] data)
    {
        request.dklw(data);
        return this;
    }

    public ContainerBuilder SetSuffix(byte[] data)
    {
        request.dklz(data);
        return this;
    }

    public ContainerBuilder AddRaw(byte[] data)
    {
        request.dklv(data);
        return this;
    }

    public ContainerBuilder AddTag(byte[] data)
    {
        request.dkly(data);
        return this;
    }

    public ContainerBuilder SetKey(KeyInfo key)
    {
        keyInfo = key;
        return this;
    }

    /// <summary>
    /// Each SetKey overload checks that its source supports the kind before wrapping it, throwing
    /// ArgumentException that names the kind otherwise; any later SetKey replaces the earlier key.
    /// </summary>
    public ContainerBuilder SetKey(int kind, ItemCollection4 items)
    {
        if (!ItemCollection4.IsSupportedKind(kind))
        {
            throw new ArgumentException(StringTable.cgza(1246070421) + kind + StringTable.cgza(1246070404));
        }
        keyInfo = new KeyInfo(kind, (DocumentHandleBase)items.ToBlockSet());
        return this;
    }

    public ContainerBuilder SetKey(int kind, EntryCollection2 entries)
    {
        if (!EntryCollection2.IsSupportedCode(kind))
        {
            throw new ArgumentException(StringTable.cgza(1246070421) + kind + StringTable.cgza(1246070357));
        }
        keyInfo = new KeyInfo(kind, (DocumentHandleBase)entries.ToConfig());
        return this;
    }

    public ContainerBuilder SetKey(int kind, KeyProviderC provider)
    {
        if (!KeyProviderC.brnc(kind))
        {
            throw new ArgumentException(StringTable.cgza(1246070421) + kind + StringTable.cgza(1246070311));
        }
        keyInfo = new KeyInfo(kind, (DocumentHandleBase)provider.brnc());
        return this;
    }

    public ContainerBuilder AddSource(DigitalSignature2 signature)
    {
        signatures.Add(signature);
        return this;
    }

    /// <summary>
    /// Fails with InvalidOperationException before any SetKey call and with ArgumentException when
    /// the state is not a Binding; both checks run before the request is touched.
    /// </summary>
    public SignatureResult Build(ISourceHolder source)
    {
        if (keyInfo == null)
        {
            throw new InvalidOperationException(StringTable.cgza(1246070261));
        }
        if (!(source.GetState() is Binding binding))
        {
            throw new ArgumentException(StringTable.cgza(1246070222));
        }
        // The binding and attributes are added to the request on every Build, so building twice
        // from one builder adds them twice.
        AddBinding(binding);
        ContainerData data = request.dklv();
        CategoryFilter filter = LookupHelpers.ToDescriptorFromIgo(source, new ItemList2(data, keyInfo));
        return CreateResult(data, filter);
    }

    public SignatureResult Build(IValueSource source)
    {
        if (keyInfo == null)
        {
            throw new InvalidOperationException(StringTable.cgza(1246070261));
        }
        if (!(source.GetValue() is Binding binding))
        {
            throw new ArgumentException(StringTable.cgza(1246070222));
        }
        AddBinding(binding);
        ContainerData data = request.dklv();
        CategoryFilter filter = LookupHelpers.ToDescriptorFromHyy(source, new ItemList2(data, keyInfo));
        return CreateResult(data, filter);
    }

    /// <summary>
    /// Attributes go in as one array, and only when at least one was added.
    /// </summary>
    private void AddBinding(Binding binding)
    {
        request.dklv(binding);
        if (attributes.Count > 0)
        {
            request.dklv(attributes.ToArray());
        }
    }

    private SignatureResult CreateResult(ContainerData data, CategoryFilter filter)
    {
        // With no added signatures the identifier gets no fallback array; otherwise each
        // signature's signed data becomes one fallback, in the order added.
        if (signatures.Count < 1)
        {
            return new SignatureResult(new AlgorithmIdentifier2(data, keyInfo, filter));
        }
        FallbackResult[] array = new FallbackResult[signatures.Count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = new FallbackResult(signatures[i].GetSignedData());
        }
        return new SignatureResult(new AlgorithmIdentifier2(data, keyInfo, filter, array));
    }
}
