/*
 * Masking result that keeps a list of layers, each built from a graphics path and a flag and
 * numbered by the order it was added. Adding a layer renders nothing. GetImage and GetMask call
 * MaskingHelper with the owner's options, area and source image each time they are called.
 */
using System.Collections.Generic;

internal sealed class LayeredMaskingResult : SelneNo.Masking.Result.MaskingResult
{
    private readonly List<SelneNo.Masking.Result.IMaskingLayer> layers;

    private LayeredMaskingResult(SelneNo.Masking.Options.MaskingOptions options, SelneNo.RasterImage image,
        SelneNo.Rectangle area) : base(options, image, area)
    {
        this.layers = new List<SelneNo.Masking.Result.IMaskingLayer>();
    }

    /// <summary>
    /// Returns a new array on each call, so callers cannot change the list through it.
    /// </summary>
    public override SelneNo.Masking.Result.IMaskingLayer[] Layers
    {
        get { return this.layers.ToArray(); }
    }

    public static LayeredMaskingResult Create(SelneNo.Masking.Options.MaskingOptions options, SelneNo.RasterImage image,
        SelneNo.Rectangle area)
    {
        return new LayeredMaskingResult(options, image, area);
    }

    public void AddLayer(SelneNo.GraphicsPath path, bool flag)
    {
        // The number is the count before adding, so layers are numbered 0, 1, 2 in order.
        this.layers.Add(new MaskingLayer(this, this.layers.Count, path, flag));
    }

    private sealed class MaskingLayer : SelneNo.Masking.Result.IMaskingLayer
    {
        private readonly LayeredMaskingResult owner;
        private readonly int objectNumber;
        private readonly SelneNo.GraphicsPath path;
        private readonly bool flag;

        public MaskingLayer(LayeredMaskingResult owner, int objectNumber, SelneNo.GraphicsPath path, bool flag)
        {
            this.owner = owner;
            this.objectNumber = objectNumber;
            this.path = path;
            this.flag = flag;
        }

        public int ObjectNumber
        {
            get { return this.objectNumber; }
        }

        public SelneNo.RasterImage GetImage()
        {
            return (SelneNo.RasterImage)MaskingHelper.BuildMaskedImage(this.owner.MaskingOptions, this.owner.MaskingArea,
                this.owner.OriginImage, this.path, this.flag);
        }

        /// <summary>
        /// Builds separate options from CreateFaxTiffOptions and the owner's area, and copies only
        /// the export Source from the owner's options.
        /// </summary>
        public SelneNo.RasterImage GetMask()
        {
            SelneNo.Masking.Options.MaskingOptions maskOptions = new SelneNo.Masking.Options.MaskingOptions
            {
                ExportOptions = MaskingHelper.CreateFaxTiffOptions(),
                MaskingArea = this.owner.MaskingArea
            };
            maskOptions.ExportOptions.Source = this.owner.MaskingOptions.ExportOptions.Source;
            return (SelneNo.RasterImage)MaskingHelper.RenderMaskImage(maskOptions, this.path, this.flag);
        }
    }
}
