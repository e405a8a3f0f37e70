/*
 * Holds one object-masking outcome: a label list, optional per-object colors and a growing set of
 * layers, each layer naming one object by number. Layers build their image or mask only when
 * GetImage or GetMask is called, reading the owner's labels, area and options at that time.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.Masking.Options;
using SelneNo.Masking.Result;

internal sealed class ObjectMaskingResult : MaskingResult
{
    private readonly IList<int> objectLabels;

    private readonly Dictionary<int, Color> objectColors;

    private readonly List<IMaskingLayer> layers;

    private ObjectMaskingResult(MaskingOptions a, Rectangle b, RasterImage c, IList<int> g, Dictionary<int, Color> l)
        : base(a, c, b)
    {
        objectLabels = g;
        objectColors = l;
        layers = new List<IMaskingLayer>();
    }

    /// <summary>
    /// Returns a new array each time, so callers cannot change the internal list through it.
    /// </summary>
    public override IMaskingLayer[] Layers => layers.ToArray();

    public static ObjectMaskingResult Create(MaskingOptions a, Rectangle b, RasterImage c, IList<int> g, Dictionary<int, Color> l) => new ObjectMaskingResult(a, b, c, g, l);

    /// <summary>
    /// Numbers layers by the current count: the first call gives object 0, the next 1.
    /// </summary>
    public void AddLayer() => layers.Add(new MaskingLayer(this, layers.Count));

    protected override void ReleaseManagedResources()
    {
        ArrayCopier.DisposeIfPossible(objectLabels);
    }

    private sealed class MaskingLayer : IMaskingLayer
    {
        private readonly ObjectMaskingResult owner;

        private readonly int objectNumber;

        public MaskingLayer(ObjectMaskingResult a, int b)
        {
            owner = a;
            objectNumber = b;
        }

        public int ObjectNumber => objectNumber;

        public RasterImage GetImage()
        {
            // A color registered for this object number is used; otherwise the original image
            // supplies the content.
            if (owner.objectColors.ContainsKey(ObjectNumber))
            {
                return MaskingHelper.BuildMaskedImage(owner.MaskingOptions, owner.MaskingArea, owner.objectLabels, ObjectNumber, owner.objectColors[ObjectNumber]);
            }
            return MaskingHelper.BuildMaskedImage(owner.MaskingOptions, owner.MaskingArea, owner.objectLabels, ObjectNumber, owner.OriginImage);
        }

        public RasterImage GetMask()
        {
            // Builds fresh options with the fax TIFF export settings, copying only the area and
            // the export source from the owner.
            MaskingOptions options = new MaskingOptions();
            options.ExportOptions = MaskingHelper.CreateFaxTiffOptions();
            options.MaskingArea = owner.MaskingArea;
            options.ExportOptions.Source = owner.MaskingOptions.ExportOptions.Source;
            return MaskingHelper.RenderMaskImage(options, owner.objectLabels, ObjectNumber);
        }
    }
}
