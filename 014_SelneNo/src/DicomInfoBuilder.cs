/*
 * Turns encoding options, image bounds, a TableEntry and a photometric interpretation number into
 * a list of DataElement tag/value pairs. Create checks the arguments, makes a fresh builder and
 * calls Build on it once. Build appends the meta, format and geometry elements to the elements
 * list and then sorts that list by tag, so the order of the AddElement calls does not change the
 * result. The caller receives the builder's own list.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class DicomInfoBuilder
{
    private readonly DicomOptions options;
    private readonly Rectangle bounds;
    private readonly TableEntry dataSet;
    private readonly int photometricInterpretation;
    private readonly List<DataElement> elements;

    private DicomInfoBuilder(DicomOptions options, Rectangle getBounds, TableEntry dataSet, int photometricInterpretation)
    {
        this.options = options;
        this.bounds = getBounds;
        this.dataSet = dataSet;
        this.photometricInterpretation = photometricInterpretation;
        this.elements = new List<DataElement>();
    }

    public static List<DataElement> Create(DicomOptions options, Rectangle getBounds, TableEntry dataSet, int photometricInterpretation)
    {
        // Options and dataSet must be non-null, and the photometric interpretation must be at
        // least 1; 0 or a negative value throws ArgumentOutOfRangeException.
        if (options == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312671154));

        if (dataSet == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312671049));

        if (photometricInterpretation <= 0)
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312671068), StringDecoder.DecodeString(312671059));

        var builder = new DicomInfoBuilder(options, getBounds, dataSet, photometricInterpretation);
        return builder.Build();
    }
    public List<DataElement> Build()
    {
        this.AddMetaInfo();
        this.AddImageFormat();
        this.AddImageGeometry();

        // Sorting uses the Tag's CompareTo, so the returned list is in ascending tag order
        // whatever order the groups were added in.
        this.elements.Sort((a, b) => a.Tag.CompareTo(b.Tag));

        return this.elements;
    }

    private void AddMetaInfo()
    {
        this.AddElement(DicomTags.qzw, StringDecoder.DecodeString(312670986));
        this.AddElement(DicomTags.qzv, StringDecoder.DecodeString(312671006));
        // The compression name is derived from the options passed to Create.
        this.AddElement(DicomTags.qzu, DicomCompressionNames.GetCompressionName(this.options));
        this.AddElement(DicomTags.qzr, BitConstants.BitPair);
    }

    private void AddImageFormat()
    {
        this.AddElement(DicomTags.rqh, this.dataSet.GetFirstValue());
        this.AddElement(DicomTags.rqi, this.dataSet.GetEntryName());
        // Entry type and owner are stored as ushort values rather than as whatever type their
        // getters return.
        this.AddElement(DicomTags.rqj, (ushort)this.dataSet.GetEntryType());
        this.AddElement(DicomTags.rqt, this.dataSet.GetSecondValue());
        this.AddElement(DicomTags.rqu, this.dataSet.GetThirdValue());
        this.AddElement(DicomTags.rqv, this.dataSet.GetFourthValue());
        this.AddElement(DicomTags.rqw, (ushort)this.dataSet.GetEntryOwner());
    }

    private void AddImageGeometry()
    {
        this.AddElement(DicomTags.qzy, StringDecoder.DecodeString(312671008));
        // Height and width are cast to ushort, so they keep their size only up to 65535.
        this.AddElement(DicomTags.rqm, (ushort)this.bounds.Height); // height
        this.AddElement(DicomTags.rqn, (ushort)this.bounds.Width); // width
        // Stored as a decimal string, so an interpretation of 2 becomes "2".
        this.AddElement(DicomTags.rqk, this.photometricInterpretation.ToString()); // photometric interpretation
    }

    /// <summary>
    /// The value is boxed as object, which lets strings, ushorts and other values share one list.
    /// </summary>
    private void AddElement(DicomTag tag, object text)
    {
        this.elements.Add(new DataElement(tag, text));
    }
}
