/*
 * Holds the result of a masking run as a list of per-object layers over one shared segment list.
 * Create builds the result, and each AddLayer call appends a layer numbered by its position. A
 * layer renders only when asked: GetImage either colours its object from the color map or takes it
 * from the original image, and GetMask builds a separate mask image.
 */
using SelneNo;
using SelneNo.Masking.Options;
using SelneNo.Masking.Result;
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class LayeredMaskingResult2 : MaskingResult
{
    /// <summary>
    /// Shared by every layer and released when the result is disposed, so layers are meant to be
    /// rendered before that.
    /// </summary>
    private readonly IList<int> segments;
    private readonly Dictionary<int, Color> colorMap;
    private readonly List<IMaskingLayer> layers;
    private LayeredMaskingResult2(MaskingOptions options, Rectangle maskingArea, RasterImage originImage,
        IList<int> markSegments, Dictionary<int, Color> colorMappings)
        : base(options, originImage, maskingArea)
    {
        segments = markSegments;
        colorMap = colorMappings;
        layers = new List<IMaskingLayer>();
    }

    public override IMaskingLayer[] Layers
    {
        get
        {
            // A fresh array is returned, so callers changing it do not alter the stored layers.
            return layers.ToArray();
        }
    }

    public static LayeredMaskingResult2 Create(MaskingOptions options, Rectangle maskingArea, RasterImage originImage, IList<int> markSegments, Dictionary<int, Color> colorMappings)
    {
        return new LayeredMaskingResult2(options, maskingArea, originImage, markSegments, colorMappings);
    }

    public void AddLayer()
    {
        // The object number is the count before adding, so the first layer is 0 and the third is
        // 2, matching each layer's index in Layers.
        layers.Add(new ObjectMaskLayer(this, layers.Count));
    }

    protected override void ReleaseManagedResources()
    {
        ArrayUtils.DisposeIfDisposable(segments);
    }

    private sealed class ObjectMaskLayer : IMaskingLayer
    {
        private readonly LayeredMaskingResult2 owner;
        private readonly int objectNumber;
        public ObjectMaskLayer(LayeredMaskingResult2 owner, int objectNumber)
        {
            this.owner = owner;
            this.objectNumber = objectNumber;
        }
        public int ObjectNumber
        {
            get
            {
                return objectNumber;
            }
        }
        public RasterImage GetImage()
        {
            // Object numbers present in the color map get an image drawn in their mapped colour;
            // any other number is cut from the original image.
            if (owner.colorMap.ContainsKey(ObjectNumber))
            {
                return MaskingHelper2.CreateMaskedImage(owner.MaskingOptions, owner.MaskingArea, owner.segments, ObjectNumber, owner.colorMap[ObjectNumber]);
            }
            return MaskingHelper2.ApplyMaskToImage(owner.MaskingOptions, owner.MaskingArea, owner.segments, ObjectNumber, owner.OriginImage);
        }
        public RasterImage GetMask()
        {
            var options = new MaskingOptions()
            {
                ExportOptions = MaskingHelper2.CreateTiffOptions(),
            };
            // Only the masking area and the export source come from the owner; every other option
            // keeps the defaults of the fresh options.
            options.MaskingArea = owner.MaskingArea;
            options.ExportOptions.Source = owner.MaskingOptions.ExportOptions.Source;
            return MaskingHelper2.CreateMaskImage(options, owner.segments, ObjectNumber);
        }
    }
}
