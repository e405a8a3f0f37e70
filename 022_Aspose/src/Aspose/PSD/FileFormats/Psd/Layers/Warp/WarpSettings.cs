/*
 * Holds a layer's warp parameters and converts them to and from descriptor item arrays and a
 * PlacedResource. On the way in, FromOSTypeStructure reads style, rotation, value and bounds from
 * the items. Each constructor sets a 4x4 internal grid, then takes mesh points from the caller,
 * from the resource's horizontal and vertical arrays, or from its "warp" descriptor. On the way
 * out, UpdateWarpItems overwrites style, rotation and value in the existing items in place, and
 * WriteMeshPoints copies custom mesh coordinates into the resource's two double arrays. The
 * internal grid size n and the public GridSize g are related by n = 3g + 1.
 */
using System.Drawing;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Psd.Layers.Warp
{
    /// <summary>
    /// Represents warp settings.
    /// </summary>
    public class WarpSettings
    {
        #region Fields

        private WarpStyles _style;
        private WarpRotates _rotate;
        private double _value;
        private Rectangle _bounds;
        private PointF[] _meshPoints;
        /// <summary>
        /// Stores the internal grid size, which the constructors set to 4x4 and GetMeshPoints may
        /// replace. The public GridSize exposes it in the reduced form.
        /// </summary>
        private Size _size;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="WarpSettings"/> class.
        /// </summary>
        /// <param name="meshPoints">The mesh points.</param>
        /// <param name="bounds">The bounds.</param>
        public WarpSettings(PointF[] meshPoints, Rectangle bounds)
            :this(meshPoints, bounds, WarpStyles.Custom)
        {
        }
        /// <summary>
        /// The initializer runs before every constructor body, so render quality is Normal unless a
        /// caller changes it later.
        /// </summary>
        private RenderQuality _renderQuality = RenderQuality.Normal;
        /// <summary>
        /// Initializes a new instance of the <see cref="WarpSettings" /> class.
        /// </summary>
        /// <param name="meshPoints">The mesh points.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="style">The style.</param>
        public WarpSettings(PointF[] meshPoints, Rectangle bounds, WarpStyles style)
        {
            // The mesh array is stored as given, with no copy and no check against the 4x4 grid.
            Style = style;
            SetGridSize(new Size(4, 4));
            Bounds = bounds;
            MeshPoints = meshPoints;
        }

        public WarpSettings(OSTypeStructure[] warpItems, Rectangle bounds)
        {
            // Any Bounds read from a nested descriptor here is replaced two lines below by the
            // bounds argument.
            FromOSTypeStructure(warpItems);
            SetGridSize(new Size(4, 4));
            Bounds = bounds;
            MeshPoints = EmptyLayerMarker.FromSize(this);
        }
       
        /// <summary>
        /// Bounds is set only if the warp items contain a DescriptorStructure with nested
        /// structures; otherwise it keeps the default rectangle.
        /// </summary>
        public WarpSettings(PlacedResource placedResource)
        {
            _renderQuality = RenderQuality.Normal;
            FromOSTypeStructure(placedResource.GetWarpItems());
            SetGridSize(new Size(4, 4));
            // Mesh points are read only when the parsed style is Custom and the resource is also
            // flagged custom; every other case goes through FromSize.
            if (Style == WarpStyles.Custom && placedResource.IsCustom)
            {
                // The two separate coordinate arrays are tried first. Only if that result is null
                // or empty does GetMeshPoints read the warp descriptor, which can also replace the
                // 4x4 grid set just above.
                MeshPoints = EmptyLayerMarker.FromArrays(placedResource.HorizontalMeshPoints, placedResource.VerticalMeshPoints);
                if (EmptyLayerMarker.IsNullOrEmpty(MeshPoints))
                {
                    GetMeshPoints(placedResource);    
                }
            }
            else
            {
                MeshPoints = EmptyLayerMarker.FromSize(this);
            }
        }

        /// <summary>
        /// Gets or sets the style warps.
        /// </summary>
        /// <value>
        /// The warps.
        /// </value>
        public WarpStyles Style { get { return _style; } set { _style = value; } }

        /// <summary>
        /// Gets or sets the rotate.
        /// </summary>
        /// <value>
        /// The rotate.
        /// </value>
        public WarpRotates Rotate { get { return _rotate; } set { _rotate = value; } }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public double Value { get { return _value; } set { _value = value; } }
        /// <summary>
        /// Delegates to EmptyLayerMarker.HasPoints on the current mesh array.
        /// </summary>
        internal bool HasMeshPoints()
        {
            return EmptyLayerMarker.HasPoints(MeshPoints);
        }
        /// <summary>
        /// Gets or sets the render quality.
        /// </summary>
        /// <value>
        /// The render quality.
        /// </value>
        public RenderQuality RenderQuality { get { return _renderQuality; } set { _renderQuality = value; } }

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        /// <value>
        /// The bounds.
        /// </value>
        public Rectangle Bounds { get { return _bounds; } internal set { _bounds = value; } }

        /// <summary>
        /// Gets or sets the mesh points.
        /// </summary>
        /// <value>
        /// The mesh points.
        /// </value>
        public PointF[] MeshPoints { get { return _meshPoints; } set { _meshPoints = value; } }

        /// <summary>
        /// Gets or sets the size warp network.
        /// </summary>
        /// <value>
        /// The size warp network.
        /// </value>
        public Size GridSize
        {
            // Maps the internal size back with integer division. Internal 4 gives 1, internal 7
            // gives 2, and internal 5 truncates to 1.
            get { return new Size((GetGridSize().Width - 1)/3, (GetGridSize().Height - 1)/3); }
            // Stores 3g + 1, so setting 2x2 stores 7x7, and reading it back through the getter
            // gives 2x2 again.
            set { SetGridSize(new Size(value.Width*3 + 1, value.Height*3 + 1)); }
        }

        internal Size GetGridSize()
        {
            return _size;
        }

        internal void SetGridSize(Size a)
        {
            _size = a;
        }
        /// <summary>
        /// Mutates the resource's warp items in place. For any style other than Custom, the
        /// IsCustom flag and the mesh arrays are left as they were.
        /// </summary>
        internal PlacedResource ApplyToPlacedResource(PlacedResource a)
        {
            UpdateWarpItems(a.GetWarpItems());
            if (Style == WarpStyles.Custom)
            {
                a = WriteMeshPoints(a);
                a.IsCustom = true;
            }
            return a;
        }

        internal OSTypeStructure[] ApplyToWarpItems(OSTypeStructure[] a)
        {
            UpdateWarpItems(a);
            return a;
        }
        /// <summary>
        /// Sets the custom flag, then reuses each coordinate array only if its length already
        /// equals the point count; otherwise it allocates a new one. Point i's X goes to the
        /// horizontal array and its Y to the vertical array at the same index, so 16 points fill
        /// two arrays of 16 doubles.
        /// </summary>
        internal PlacedResource WriteMeshPoints(PlacedResource a)
        {
            a.IsCustom = true;
            if (a.HorizontalMeshPoints == null || (a.HorizontalMeshPoints != null
                                                   && a.HorizontalMeshPoints.Length != MeshPoints.Length))
            {
                a.HorizontalMeshPoints = new double[MeshPoints.Length];
            }
            if (a.VerticalMeshPoints == null || (a.VerticalMeshPoints != null
                                                 && a.VerticalMeshPoints.Length != MeshPoints.Length))
            {
                a.VerticalMeshPoints = new double[MeshPoints.Length];
            }
            for (int i = 0; i < MeshPoints.Length; i++)
            {
                a.HorizontalMeshPoints[i] = MeshPoints[i].X;
                a.VerticalMeshPoints[i] = MeshPoints[i].Y;
            }
            return a;
        }
        /// <summary>
        /// With more than 8 items, the resource's item array itself is treated as the warp list.
        /// Otherwise the first item keyed "warp" supplies its nested structures, and the result is
        /// null if there is none.
        /// </summary>
        static OSTypeStructure[] GetWarp(PlacedResource a)
        {
            OSTypeStructure[] result = null;
            if (a.Items.Length > 8)
            {
                result = a.Items;
            }
            else
            {
                foreach (OSTypeStructure t in a.Items)
                {
                    if (t.KeyName.ClassName == "warp")
                    {
                        // The cast requires the "warp" item to be a DescriptorStructure.
                        result = ((DescriptorStructure) t).Structures;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only DoubleStructure items with these four-character keys are used, each value truncated
        /// by the int cast (10.7 becomes 10). A key that is absent leaves its edge at the default.
        /// </summary>
        static Rectangle GetRect(OSTypeStructure[] a)
        {
            Rectangle result = new Rectangle();
            foreach (OSTypeStructure t in a)
            {
                if (t is DoubleStructure)
                {
                    DoubleStructure t1 = (DoubleStructure) t;
                    switch (t1.KeyName.ClassName)
                    {
                        case "Top ":
                            result.Top = (int) t1.Value;
                            break;
                        case "Left":
                            result.Left = (int) t1.Value;
                            break;
                        case "Btom":
                            result.Bottom = (int) t1.Value;
                            break;
                        case "Rght":
                            result.Right = (int) t1.Value;
                            break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Any name not listed, including "warpNone", maps to WarpStyles.None.
        /// </summary>
        static WarpStyles StyleFromString(string a)
        {
           switch (a)
           {
               case "warpCustom":
                    return WarpStyles.Custom;
               case "warpArc":
                   return WarpStyles.Arc;
               case "warpArch":
                   return WarpStyles.Arch;
               case "warpArcUpper":
                   return WarpStyles.ArcUpper;
               case "warpArcLower":
                   return WarpStyles.ArcLower;
               case "warpBulge":
                   return WarpStyles.Bulge;
               case "warpFlag":
                   return WarpStyles.Flag;
               case "warpFish":
                   return WarpStyles.Fish;
               case "warpRise":
                   return WarpStyles.Rise;
               case "warpWave":
                   return WarpStyles.Wave;
               case "warpTwist":
                   return WarpStyles.Twist;
               case "warpSqueeze":
                   return WarpStyles.Squeeze;
               case "warpInflate":
                   return WarpStyles.Inflate;
               default:
                   return WarpStyles.None;
            }
        }
        /// <summary>
        /// The inverse of StyleFromString for every listed style. None and any unlisted value are
        /// written as "warpNone".
        /// </summary>
        static string StyleToString(WarpStyles a)
        {
            switch (a)
            {
                case WarpStyles.Custom:
                    return "warpCustom";
                case WarpStyles.Arc:
                    return "warpArc";
                case WarpStyles.Arch:
                    return "warpArch";
                case WarpStyles.ArcUpper:
                    return "warpArcUpper";
                case WarpStyles.ArcLower:
                    return "warpArcLower";
                case WarpStyles.Bulge:
                    return "warpBulge";
                case WarpStyles.Flag:
                    return "warpFlag";
                case WarpStyles.Fish:
                    return "warpFish";
                case WarpStyles.Rise:
                    return "warpRise";
                case WarpStyles.Wave:
                    return "warpWave";
                case WarpStyles.Twist:
                    return "warpTwist";
                case WarpStyles.Squeeze:
                    return "warpSqueeze";
                case WarpStyles.Inflate:
                    return "warpInflate";
                default:
                    return "warpNone";
            }
        }

        /// <summary>
        /// The grid defaults to 4x4 unless warpGridSizeX or warpGridSizeY is present, and the grid
        /// is applied once after the loop. MeshPoints changes only if a customEnvelopeWarp entry is
        /// found inside warpDistortBounds.
        /// </summary>
        private void GetMeshPoints(PlacedResource a)
        {
            int gridW = 4;
            int gridH = 4;
            foreach (OSTypeStructure t in GetWarp(a))
            {
				if (t.KeyName.ClassName == "warpGridSizeX")
                {
                    // The cast requires this key to hold an IntegerStructure.
                    gridW = ((IntegerStructure) t).Value;
                }
                if (t.KeyName.ClassName == "warpGridSizeY")
                {
                    gridH = ((IntegerStructure) t).Value;
                }
				if (t.KeyName.ClassName == "warpDistortBounds")
				{
					foreach (OSTypeStructure r in ((DescriptorStructure) t).Structures)
					{
						if (r.KeyName.ClassName == "customEnvelopeWarp")
						{
							// If several customEnvelopeWarp entries exist, the last one read sets
							// the mesh.
							MeshPoints = EmptyLayerMarker.FromArrays(((ObjectArrayStructure) r).Structures);
						}
					}
				}
            }
            SetGridSize(new Size(gridW, gridH));
        }

        private void FromOSTypeStructure(OSTypeStructure[] ostype)
        {
            // A null or empty array leaves style, rotation, value and bounds at their current
            // values.
            if (ostype == null || ostype.Length == 0) return;
            foreach (OSTypeStructure t in ostype)
            {
                if (t is EnumeratedDescriptorStructure && t.KeyName.ClassName == "warpStyle")
                {
                    string value = ((EnumeratedDescriptorStructure) t).EnumName.ClassName;
                    Style = StyleFromString(value);
                }
                if (t is EnumeratedDescriptorStructure && t.KeyName.ClassName == "warpRotate")
                {
                    string value = ((EnumeratedDescriptorStructure) t).EnumName.ClassName;
                    // Any enum name other than "Vrtc" is read as Horizontal.
                    Rotate = value == "Vrtc" ? WarpRotates.Vertical : WarpRotates.Horizontal;
                }
                if (t is DoubleStructure && t.KeyName.ClassName == "warpValue")
                {
                    Value = ((DoubleStructure) t).Value;
                }
                // Every DescriptorStructure with nested structures passes through GetRect, so the
                // last such item in the array sets Bounds.
                if (t is DescriptorStructure && ((DescriptorStructure) t).Structures != null)
                {
                    Bounds = GetRect(((DescriptorStructure) t).Structures);
                }
            }
        }

        /// <summary>
        /// Only items already present are updated and none are added, so a key missing from the
        /// array stays missing after writing.
        /// </summary>
        private void UpdateWarpItems(OSTypeStructure[] ostype)
        {
            foreach (OSTypeStructure t in ostype)
            {
                if (t is EnumeratedDescriptorStructure && t.KeyName.ClassName == "warpStyle")
                {
                    ((EnumeratedDescriptorStructure) t).EnumName = new ClassID(StyleToString(Style));
                }
                // Writes "Vrtc" or "Hrzn", matching what FromOSTypeStructure parses, so rotation
                // survives a round trip.
                if (t is EnumeratedDescriptorStructure && t.KeyName.ClassName == "warpRotate")
                {
                    ((EnumeratedDescriptorStructure) t).EnumName = new ClassID(Rotate == WarpRotates.Vertical ? "Vrtc" : "Hrzn");
                }
                if (t is DoubleStructure && t.KeyName.ClassName == "warpValue")
                {
                    ((DoubleStructure) t).Value = Value;
                }
            }
        }
    }
}
