/*
 * Builds a CertificateSource for a key or data object by testing its runtime type against a fixed
 * list of classes and taking the first match. Each branch picks an algorithm wrapper, either from
 * CertificateAlgorithmIds.KeyAlgorithm or from TypeCatalog.Lookup of the item's type id, then
 * wraps the item's encoded bytes. Some branches also pass a fourth, secondary value. Any other
 * type raises ArgumentException.
 */
using System;

internal static class DescriptorFactory
{
    /// <summary>
    /// Same as the two-argument overload with a null name, so every branch receives null for its
    /// name argument.
    /// </summary>
    public static CertificateSource CreateDescriptor(ItemResult item)
    {
        return CreateDescriptor(item, null);
    }

    public static CertificateSource CreateDescriptor(ItemResult item, CertificateName name)
    {
        // The type tests run in order and the first match returns. If a type derives from a class
        // tested further down, the earlier branch decides.
        if (item is ImageShape)
        {
            ImageShape image = (ImageShape)item;
            // Two encodings are built, each led by the integer 1: one of the whole image and one
            // of its base part only. The base-only bytes become the CertificateSource's fourth
            // argument.
            byte[] fullBytes = BinaryEncoder.Create()
                              .Write(1)
                              .Write(image)
                              .ToArray();
            byte[] baseBytes = BinaryEncoder.Create()
                               .Write(1)
                               .Write(image.GetBasePart())
                               .ToArray();
            return new CertificateSource(new PairedWrapper(CertificateAlgorithmIds.KeyAlgorithm), new ByteSourceBase(fullBytes), name, baseBytes);
        }

        if (item is ShapeBase3)
        {
            // The format id taken from the shape replaces the constant 1 used in the image branch,
            // so both encodings begin with that id.
            int formatId = ((ShapeBase3)item).GetFormatId();
            byte[] fullBytes = BinaryEncoder.Create()
                               .Write(formatId)
                               .Write((ShapeBase3)item)
                               .ToArray();
            byte[] baseBytes = BinaryEncoder.Create()
                               .Write(formatId)
                               .Write(((ShapeBase3)item).GetParameters().GetBasePart())
                               .ToArray();
            return new CertificateSource(new PairedWrapper(CertificateAlgorithmIds.KeyAlgorithm), new ByteSourceBase(fullBytes), name, baseBytes);
        }

        if (item is MediaNode)
        {
            MediaNode media = (MediaNode)item;
            return new CertificateSource(new PairedWrapper(TypeCatalog.Lookup(media.GetTypeId())), new ByteSourceBase(media.GetData()), name);
        }

        if (item is ChartNode)
        {
            ChartNode chart = (ChartNode)item;
            // Prepare runs before any getter below is read, so the five values and the source come
            // from the prepared chart.
            chart.Prepare();
            PairedWrapper wrapper = new PairedWrapper(TypeCatalog.Lookup(chart.GetTypeId()));
            EncodedSequence sequence = new EncodedSequence(chart.GetSource());
            // The record starts with a literal 0, followed by the chart's five values and its
            // source wrapped as an EncodedSequence.
            StyleRecord record = new StyleRecord(0, chart.GetFirst(), chart.GetSecond(), chart.GetThird(), chart.GetFourth(), chart.GetFifth(), sequence);
            return new CertificateSource(wrapper, record, name);
        }

        if (item is ByteBlock2)
        {
            ByteBlock2 block = (ByteBlock2)item;
            byte[] data = block.GetCopy();
            return new CertificateSource(new PairedWrapper(TypeCatalog.Lookup(block.GetTypeId())), new ByteSourceBase(data), name);
        }

        if (item is HashNode)
        {
            HashNode hash = (HashNode)item;
            byte[] data = hash.GetData();
            return new CertificateSource(new PairedWrapper(TypeCatalog.Lookup(hash.GetTypeId())), new ByteSourceBase(data), name);
        }

        if (item is ChecksumNode)
        {
            ChecksumNode checksum = (ChecksumNode)item;
            byte[] data = checksum.GetData();
            return new CertificateSource(new PairedWrapper(TypeCatalog.Lookup(checksum.GetTypeId())), new ByteSourceBase(data), name);
        }

        if (item is EncryptionInfo)
        {
            EncryptionInfo info = (EncryptionInfo)item;
            // The vector holds exactly four entries: the default algorithm id, then the head,
            // middle and footer each wrapped as bytes. The tail is not in the sequence and is
            // passed on its own as the fourth argument.
            Asn1Vector vector = new Asn1Vector(4);
            vector.Add(AlgorithmId.Default);
            vector.Add(new ByteSourceBase(info.GetHead()));
            vector.Add(new ByteSourceBase(info.GetMiddle()));
            vector.Add(new ByteSourceBase(info.GetFooter()));
            return new CertificateSource(new PairedWrapper(TypeCatalog.Lookup(info.GetTypeId())), new DerSequence(vector), name, info.GetTail());
        }

        if (item is ControlNode)
        {
            ControlNode control = (ControlNode)item;
            PairedWrapper wrapper = new PairedWrapper(TypeCatalog.Lookup(control.GetTypeId()));
            SplitKey key = control.GetSplitKey();
            // The control's data becomes the main bytes, and its split key, merged through
            // CombineParts, becomes the secondary value.
            return new CertificateSource(wrapper, new ByteSourceBase(control.GetData()), name, key.CombineParts());
        }

        if (item is DataNode)
        {
            DataNode dataNode = (DataNode)item;
            byte[] data = dataNode.GetData();
            return new CertificateSource(new PairedWrapper(TypeCatalog.Lookup(dataNode.GetTypeId())), new ByteSourceBase(data), name);
        }

        if (item is ResourceNode)
        {
            ResourceNode resource = (ResourceNode)item;
            PairedWrapper wrapper = new PairedWrapper(TypeCatalog.Lookup(resource.GetTypeId()));
            byte[] data = resource.GetData();
            return new CertificateSource(wrapper, new ByteSourceBase(data), name);
        }

        if (item is StreamNode)
        {
            StreamNode stream = (StreamNode)item;
            PairedWrapper wrapper = new PairedWrapper(TypeCatalog.Lookup(stream.GetTypeId()));
            byte[] data = stream.GetData();
            return new CertificateSource(wrapper, new ByteSourceBase(data), name);
        }

        // The message is a table string followed by the item's type name. A null item matches no
        // branch and also ends up here.
        throw new ArgumentException(StringTable.Get(1246127011) + TypeNamer.GetName(item));
    }
}
