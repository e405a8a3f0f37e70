/*
 * Models a drop-shadow layer effect. The constructor reads its settings from a descriptor
 * structure into private fields, which the accessors expose, and Descriptor later writes the
 * current values back into that same descriptor's child structures. RenderPixels produces the
 * shadow pixels, either through OuterGlowRenderer2.ApplyGlow or as an empty buffer, optionally
 * blurs them with ImageFilters2, and positions them by an offset derived from Distance and the
 * light angle. ComputeBounds computes the matching enclosing rectangle for a given rectangle.
 * NoiseTable is a 256-entry byte table that InitFromDescriptor fills from the curve points of a
 * "TrnS" descriptor.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using System.Collections.Generic;

internal sealed class DropShadowEffect : LayerEffect
{
    internal static readonly double[,] edgeWeights = new[,] { { -0.5, 1.5, -1.5, 0.5 }, { 1, -2.5, 2, -0.5 }, { -0.5, 0, 0.5, 0 }, { 0, 1, 0, 0 } };

    private BlendMode _blendMode;
    private Color _color;
    private Color _highlightColor;
    /// <summary>
    /// Starts true, so an effect whose descriptor has no "enab" key stays enabled.
    /// </summary>
    private bool _enabled = true;
    /// <summary>
    /// Opacity on a 0–255 scale; the descriptor stores it as a percentage, which is converted when
    /// reading and writing.
    /// </summary>
    private byte _opacity;
    /// <summary>
    /// A 256-byte transfer table, filled or replaced by ColorTableWriter.CreateCurveTransfer when a
    /// "TrnS" curve is read.
    /// </summary>
    private byte[] _noiseTable = new byte[256];
    private int _angle;
    private int _distance;
    private int _size;
    private int _spread;
    private bool _useGlobalLight;
    private bool _antialias;
    private int _blurRadius;
    private bool _visible;
    private bool _clipped;
    /// <summary>
    /// Starts true; a "Nose" structure in the descriptor overrides it.
    /// </summary>
    private bool _useContour = true;

    public DropShadowEffect(DescriptorStructure info) : base(info, LayerEffectsTypes.DropShadow)
    {
        // Runs after the base constructor has stored the descriptor in Info; any setting whose key
        // is absent keeps its field default.
        InitFromDescriptor();
    }

    public override bool IsEnabled()
    {
        return this._enabled;
    }

    public override void SetEnabled(bool value)
    {
        this._enabled = value;
        // Enabling also makes the effect visible; disabling leaves visibility unchanged.
        if (value)
        {
            SetVisible(true);
        }
    }

    public override BlendMode GetBlendMode()
    {
        return this._blendMode;
    }

    public override void SetBlendMode(BlendMode value)
    {
        this._blendMode = value;
    }

    public Color ShadowColor
    {
        get { return this._color; }
        set { this._color = value; }
    }

    public Color HighlightColor
    {
        get { return this._highlightColor; }
        set { this._highlightColor = value; }
    }

    public override byte GetOpacity()
    {
        return this._opacity;
    }

    public override void SetOpacity(byte value)
    {
        this._opacity = value;
    }

    public override bool IsVisible()
    {
        return this._visible;
    }

    public override void SetVisible(bool value)
    {
        this._visible = value;
    }

    public override bool IsClipped()
    {
        return this._clipped;
    }

    public override void SetClipped(bool value)
    {
        this._clipped = value;
    }

    public int Angle
    {
        get { return this._angle; }
        set { this._angle = value; }
    }

    public bool UseGlobalLight
    {
        get { return this._useGlobalLight; }
        set { this._useGlobalLight = value; }
    }

    public int Distance
    {
        get { return this._distance; }
        set { this._distance = value; }
    }

    public int Spread
    {
        get { return this._spread; }
        set { this._spread = value; }
    }

    public int Size
    {
        get { return this._size; }
        set { this._size = value; }
    }

    public byte[] NoiseTable
    {
        get { return this._noiseTable; }
        set { this._noiseTable = value; }
    }

    public bool AntiAliased
    {
        get { return this._antialias; }
        set { this._antialias = value; }
    }

    public int BlurRadius
    {
        get { return this._blurRadius; }
        set { this._blurRadius = value; }
    }

    public bool UseContour
    {
        get { return this._useContour; }
        set { this._useContour = value; }
    }

    public override PixelsData RenderPixels(PixelsData currentLayerPixels, Point canvasPoint, Point layerPoint, LayerSnapshot layerSnapshot)
    {
        var layerBounds = layerSnapshot.LayerBounds;
        // With UseGlobalLight set, the document-wide angle from the snapshot replaces the effect's
        // own Angle.
        var localAngle = 0;
        if (this.UseGlobalLight)
        {
            localAngle = layerSnapshot.GlobalAngle;
        }
        else
        {
            localAngle = this.Angle;
        }

        // Offsets are rounded half up by Floor(x + 0.5), with X negated. Example: Distance 10 at
        // angle 0 gives shiftX = -10 and shiftY = 0; at angle 90, cos is near zero, so shiftX = 0
        // and shiftY = Floor(10.5) = 10.
        var shiftX = -(int)System.Math.Floor((this.Distance * System.Math.Cos(System.Math.PI * (localAngle / 180.0))) + 0.5);
        var shiftY = (int)System.Math.Floor((this.Distance * System.Math.Sin(System.Math.PI * (localAngle / 180.0))) + 0.5);

        // The layer size grown by Size on every side, used only for the empty buffer; a 100 by 50
        // layer with Size 5 gives 110 by 60.
        var w = layerBounds.Width + (this.Size * 2);
        var h = layerBounds.Height + (this.Size * 2);

        PixelsData tmp = null;
        // With both Size and Distance zero, no glow is rendered and the result is an all-zero
        // pixel array of that grown size.
        if (this.Size != 0 || this.Distance != 0)
        {
            tmp = OuterGlowRenderer2.ApplyGlow(currentLayerPixels, this);
        }
        else
        {
            tmp = new PixelsData(new int[w * h], new Rectangle(0, 0, w, h));
        }

        // Blur runs only for a positive radius; a zero or negative value leaves the pixels as they
        // are.
        if (this.BlurRadius > 0)
        {
            tmp = ImageFilters2.ApplyGaussianBlur(tmp, this.BlurRadius, layerSnapshot);
        }

        // Moves the result so its origin sits Size pixels left of and above the layer's corner,
        // plus the light offset; width and height are kept. Example: a layer at (20, 30) with Size
        // 5 and shift (-10, 0) puts it at (5, 25).
        tmp.Bounds = new Rectangle(
                -this.Size + shiftX + layerBounds.Left,
                -this.Size + shiftY + layerBounds.Top,
                tmp.Bounds.Width,
                tmp.Bounds.Height);

        return tmp;
    }

    #region Parsing
    /// <summary>
    /// Writes the current settings into the existing child structures of Info rather than building
    /// new ones, so only keys already present in the descriptor are updated.
    /// </summary>
    public override void Descriptor()
    {
        foreach (var structure in Info.Structures)
        {
            string structureName;
            // Structures without a class name are skipped.
            if ((structureName = structure.KeyName.ClassName) != null)
            {
                // The key-to-index map is built once, on the first call, and shared through
                // TagKeyIndexes.LoaderKeys; the switch below depends on these exact indexes, so
                // adding or reordering keys means changing both places.
                if (TagKeyIndexes.LoaderKeys == null)
                {
                    Dictionary<string, int> keyIndexes = new Dictionary<string, int>(14);
                    keyIndexes.Add(@"UsTM", 0);
                    keyIndexes.Add(@"uglg", 1);
                    keyIndexes.Add(@"Dstn", 2);
                    keyIndexes.Add(@"Ang ", 3);
                    keyIndexes.Add(@"Ckmt", 4);
                    keyIndexes.Add(@"blur", 5);
                    keyIndexes.Add(@"Nose", 6);
                    keyIndexes.Add(@"enab", 7);
                    keyIndexes.Add(@"aglC", 8);
                    keyIndexes.Add(@"AntA", 9);
                    keyIndexes.Add(@"MD  ", 10);
                    keyIndexes.Add(@"lnkd", 11);
                    keyIndexes.Add(@"nois", 12);
                    keyIndexes.Add(@"Opct", 13);
                    TagKeyIndexes.LoaderKeys = keyIndexes;
                }
                int keyIndex;
                // Keys not in the map are left untouched; each matched structure is cast to the
                // type its case expects, so a structure of another type throws
                // InvalidCastException.
                if (TagKeyIndexes.LoaderKeys.TryGetValue(structureName, out keyIndex))
                {
                    switch (keyIndex)
                    {
                        case 0: ((BooleanStructure)structure).Value = IsVisible(); break;
                        case 1: ((BooleanStructure)structure).Value = this._enabled; break;
                        case 2: ((UnitStructure)structure).Value = Angle; break;
                        case 3: ((UnitStructure)structure).Value = Distance; break;
                        case 4: ((UnitStructure)structure).Value = Spread; break;
                        case 5: ((UnitStructure)structure).Value = Size; break;
                        case 6: ((UnitStructure)structure).Value = BlurRadius; break;
                        case 7: ((BooleanStructure)structure).Value = AntiAliased; break;
                        case 8: ((BooleanStructure)structure).Value = UseGlobalLight; break;
                        case 9: ((BooleanStructure)structure).Value = UseContour; break;
                        // Stores the blend mode's name, taken from BlendModeConverter, as the
                        // enumeration's class ID.
                        case 11: ((EnumeratedDescriptorStructure)structure).EnumName = new ClassID(BlendModeConverter.BlendModeName(GetBlendMode())); break;
                        case 12:

                            // This key holds a nested descriptor of color channels, which is
                            // updated in place from ShadowColor.
                            var colorStructure = (DescriptorStructure)structure;
                            UpdateColorStructures(colorStructure.Structures, ShadowColor);
                            break;
                        // Converts the 0–255 opacity to a percentage: 255 becomes 100, and 51
                        // becomes about 20.
                        case 13: ((UnitStructure)structure).Value = GetOpacity() / 255.0 * 100; break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets each child structure whose class name matches one of the four channel keys to a channel
    /// of ShadowColor; other children are skipped, and a matched child must be a DoubleStructure.
    /// </summary>
    private void UpdateColorStructures(OSTypeStructure[] structures, Color color)
    {
        var keys = new string[]
        {
                "Alph",
                "Rd  ",
                "Grn ",
                "Bl  "
        };

        int i, count = structures.Length;
        for (i = 0; i < count; i++)
        {
            if (string.Equals(structures[i].KeyName.ClassName, keys[3]))
            {
                ((DoubleStructure)structures[i]).Value = this.ShadowColor.R;
            }
            else if (string.Equals(structures[i].KeyName.ClassName, keys[0]))
            {
                ((DoubleStructure)structures[i]).Value = this.ShadowColor.R;
            }
            else if (string.Equals(structures[i].KeyName.ClassName, keys[1]))
            {
                ((DoubleStructure)structures[i]).Value = this.ShadowColor.G;
            }
            else if (string.Equals(structures[i].KeyName.ClassName, keys[2]))
            {
                ((DoubleStructure)structures[i]).Value = this.ShadowColor.B;
            }
        }
    }
    #endregion

    /// <summary>
    /// Computes the rectangle the shadow covers for the given rectangle: shifted by Distance along
    /// the light direction and grown by Size on every side. Floor is used on the left and top and
    /// Ceiling on the right and bottom, so fractional edges round outward.
    /// </summary>
    public override Rectangle ComputeBounds(Rectangle canvasBounds, int angle)
    {
        double shiftX = 0;
        double shiftY = 0;

        // The angle argument is used only when UseGlobalLight is set, as in RenderPixels.
        double localAngle = this.UseGlobalLight ? angle : this.Angle;
        // Using 180 minus the angle makes the cosine change sign, matching the negated X shift in
        // RenderPixels. Example: angle 0, Distance 10, Size 5 and a rectangle from Left 0 to Right
        // 100 give left -15 and right 95.
        var radianAngle = (180 - localAngle) * System.Math.PI / 180;
        var dist = this.Distance;
        var size = this.Size;

        shiftX = dist * System.Math.Cos(radianAngle);
        shiftY = dist * System.Math.Sin(radianAngle);

        var left = (int)System.Math.Floor(canvasBounds.Left + shiftX - size);
        var top = (int)System.Math.Floor(canvasBounds.Top + shiftY - size);
        var right = (int)System.Math.Ceiling(canvasBounds.Right + shiftX + size);
        var bottom = (int)System.Math.Ceiling(canvasBounds.Bottom + shiftY + size);

        var newBounds = Rectangle.FromLeftTopRightBottom(left, top, right, bottom);
        return newBounds;
    }

    /// <summary>
    /// Reads each top-level structure by its four-character key and casts it to the structure type
    /// that key's branch expects. Keys with no branch are ignored, and when a key repeats, the
    /// later structure's value overwrites the earlier one.
    /// </summary>
    private void InitFromDescriptor()
    {
        foreach (var structure in this.Info.Structures)
        {
            if (structure.KeyName.ClassName.Equals("MD  "))
            {
                SetBlendMode(BlendModeDecoder.Decode((EnumeratedDescriptorStructure)structure));
            }
            else if (structure.KeyName.ClassName.Equals("Clr "))
            {
                var colors = (DescriptorStructure)structure;
                this.ShadowColor = BlendModeDecoder.Decode(colors);
            }
            else if (structure.KeyName.ClassName.Equals("Opct"))
            {
                UnitStructure opacity = (UnitStructure)structure;
                // Converts the percentage to 0–255 with rounding: 100 gives 255, and 0 gives 0.
                this.SetOpacity((byte)((opacity.Value * 2.55) + 0.5));
            }
            else if (structure.KeyName.ClassName.Equals("Dstn"))
            {
                UnitStructure sh = (UnitStructure)structure;
                this.Angle = (int)sh.Value;
            }
            else if (structure.KeyName.ClassName.Equals("blur"))
            {
                var blur = (UnitStructure)structure;
                this.Distance = (int)blur.Value;
            }
            else if (structure.KeyName.ClassName.Equals("Ckmt"))
            {
                UnitStructure ckmt = (UnitStructure)structure;
                this.Spread = (int)ckmt.Value;
            }
            else if (structure.KeyName.ClassName.Equals("Ang "))
            {
                var angle = (UnitStructure)structure;
                this.Size = (int)angle.Value;
            }
            else if (structure.KeyName.ClassName.Equals("uglg"))
            {
                var blurRadius = (UnitStructure)structure;
                this.BlurRadius = (int)blurRadius.Value;
            }
            else if (structure.KeyName.ClassName.Equals("AntA"))
            {
                var antiAlias = (BooleanStructure)structure;
                this.AntiAliased = antiAlias.Value;
            }
            else if (structure.KeyName.ClassName.Equals("lnkd"))
            {
                var useGlobalLight = (BooleanStructure)structure;
                this.UseGlobalLight = useGlobalLight.Value;
            }
            else if (structure.KeyName.ClassName.Equals("enab"))
            {
                var enabled = (BooleanStructure)structure;
                // Goes through SetEnabled, so a true value also marks the effect visible.
                this.SetEnabled(enabled.Value);
            }
            else if (structure.KeyName.ClassName.Equals("Nose"))
            {
                var useContour = (BooleanStructure)structure;
                this.UseContour = useContour.Value;
            }
            else if (structure.KeyName.ClassName.Equals("TrnS"))
            {
                // Collects up to 256 transfer-curve points from each "Crv " list into parallel
                // byte arrays, then turns them into the noise table.
                var descriptorTRNS = (DescriptorStructure)structure;
                var transferKeys = descriptorTRNS.Structures;
                var transferCount = transferKeys.Length;
                byte[] xpoints = new byte[256];
                byte[] ypoints = new byte[256];
                byte[] trinds = new byte[256];
                var np = 0;
                for (int i = 0; i < transferCount; i++)
                {
                    if (transferKeys[i].KeyName.ClassName.Equals("Crv "))
                    {
                        var curveArray = (ListStructure)transferKeys[i];
                        // Entries beyond 256 are ignored, so the fixed-size arrays cannot
                        // overflow.
                        var right = System.Math.Min(curveArray.Types.Length, xpoints.Length);
                        for (var j = 0; j < right; j++)
                        {
                            // Each slot is reset first, so an entry that is not a "Pnt "
                            // descriptor leaves zeros at its index.
                            xpoints[j] = ypoints[j] = trinds[j] = 0;
                            if (curveArray.Types[j] is DescriptorStructure)
                            {
                                var pointDescriptor = (DescriptorStructure)curveArray.Types[j];
                                if (pointDescriptor.ClassID.ClassName.Equals("Pnt "))
                                {
                                    np++;
                                    var pointKeys = pointDescriptor.Structures;
                                    var pointKeyCount = pointKeys.Length;
                                    for (var k = 0; k < pointKeyCount; k++)
                                    {
                                        var pointKey = pointKeys[k];
                                        if (pointKey.KeyName.ClassName.Equals("Hrzn"))
                                        {
                                            var horizontal = (DoubleStructure)pointKey;
                                            // The cast truncates the coordinate toward zero.
                                            xpoints[j] = (byte)horizontal.Value;
                                        }
                                        else if (pointKey.KeyName.ClassName.Equals("Vrtc"))
                                        {
                                            var vertical = (DoubleStructure)pointKey;
                                            ypoints[j] = (byte)vertical.Value;
                                        }
                                        else if (pointKey.KeyName.ClassName.Equals("Cnty"))
                                        {
                                            var continuity = (BooleanStructure)pointKey;
                                            // Stores 0 when the continuity flag is true and 1 when
                                            // it is false.
                                            trinds[j] = (byte)(1 - (continuity.Value ? 1 : 0));
                                        }
                                    }
                                }
                            }
                        }

                        // NoiseTable is passed by reference and assigned back, so whatever array
                        // CreateCurveTransfer leaves in the variable becomes the table.
                        var transferData = this.NoiseTable;
                        // The point count is np, capped at the array length of 256.
                        ColorTableWriter.CreateCurveTransfer(ref transferData, System.Math.Min(np, xpoints.Length), xpoints, ypoints, trinds);
                        this.NoiseTable = transferData;
                    }
                }
            }
        }
    }
}
