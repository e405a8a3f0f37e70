/*
 * Models a wipeout entity as a set of coded parameters and points that the constructor creates up
 * front, each tied to this entity and its DefaultValue. Most scalar properties read and write the
 * Value of the matching parameter object. The points and the boundary list are exposed as objects
 * that a setter replaces outright. The clip origin is kept apart and reached only through internal
 * get and set methods, and Accept hands the entity to the visitor's VisitCadWipeout.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using System.Collections.Generic;
    using ZenviNor.FileFormats.Cad.CadConsts;
    using ZenviNor.FileFormats.Cad.CadParameters;

    /// <summary>
    /// Represents wipeout
    /// </summary>
    public class CadWipeout : CadBaseEntity
    {
        private CadShortParameter clippingBoundaryType;
        private CadIntParameter classVersion;
        /// <summary>
        /// The boundary points and clipBoundariesCount are stored separately; nothing in this class
        /// keeps the count equal to the list length.
        /// </summary>
        private List<Cad2DPoint> clipBoundaries;
        private CadIntParameter clipBoundariesCount;
        private CadShortParameter clippingState;
        private CadShortParameter brightness;
        private CadShortParameter contrast;
        private CadShortParameter fade;
        private CadStringParameter imageDefReactorReference;
        private CadStringParameter imageDefReference;
        private CadShortParameter imageDisplayProp;
        private Cad2DPoint imageSizeInPixels;
        private Cad3DPoint insertionPoint;
        /// <summary>
        /// The constructor does not set this field, so it stays null until SetClipOrigin is called.
        /// </summary>
        private Cad2DPoint clipOrigin;
        private Cad3DPoint vectorU;
        private Cad3DPoint vectorV;

        /// <summary>
        /// Order matters here: each parameter must exist before a property that writes through it
        /// runs, which is why the brightness and contrast defaults come after their Create calls.
        /// </summary>
        public CadWipeout() : base()
        {
            this.classVersion = (CadIntParameter)ParameterFactory.Create(CadEntityAttribute.Cad090, this, this.DefaultValue);

            this.insertionPoint = new Cad3DPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
            // Each point carries its own attribute codes, for example 10, 20 and 30 for the
            // insertion point. SetyDefaultValue receives this entity's DefaultValue and the entity
            // itself, as the scalar parameters do through ParameterFactory.
            this.insertionPoint.SetyDefaultValue(this.DefaultValue, this);

            this.vectorU = new Cad3DPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
            this.vectorU.SetyDefaultValue(this.DefaultValue, this);

            this.vectorV = new Cad3DPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032);
            this.vectorV.SetyDefaultValue(this.DefaultValue, this);

            this.imageSizeInPixels = new Cad2DPoint(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023);
            this.imageSizeInPixels.SetyDefaultValue(this.DefaultValue, this);

            this.imageDefReference = (CadStringParameter)ParameterFactory.Create(CadEntityAttribute.Cad340, this, this.DefaultValue);

            this.imageDisplayProp = (CadShortParameter)ParameterFactory.Create(CadEntityAttribute.Cad070, this, this.DefaultValue);

            this.clippingState = (CadShortParameter)ParameterFactory.Create(CadEntityAttribute.Cad280, this, this.DefaultValue);

            this.brightness = (CadShortParameter)ParameterFactory.Create(CadEntityAttribute.Cad281, this, this.DefaultValue);
            // Writes 50 into brightness.Value through the property; run before the Create call
            // above, this would dereference a null field.
            this.WipeoutBrightness = 50;

            this.contrast = (CadShortParameter)ParameterFactory.Create(CadEntityAttribute.Cad282, this, this.DefaultValue);
            // Follows the same ordering as brightness: the contrast of 50 is written only after
            // its parameter exists.
            this.WipeoutContrast = 50;

            this.fade = (CadShortParameter)ParameterFactory.Create(CadEntityAttribute.Cad283, this, this.DefaultValue);

            this.imageDefReactorReference = (CadStringParameter)ParameterFactory.Create(CadEntityAttribute.Cad360, this, this.DefaultValue);

            this.clippingBoundaryType = (CadShortParameter)ParameterFactory.Create(CadEntityAttribute.Cad071, this, this.DefaultValue);

            this.clipBoundariesCount = (CadIntParameter)ParameterFactory.Create(CadEntityAttribute.Cad091, this, this.DefaultValue);

            // Starts empty, so ClipBoundaries is not null after construction unless a caller later
            // assigns null.
            this.clipBoundaries = new List<Cad2DPoint>();
        }

        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad071
        /// </summary>
        public short ClippingBoundaryType { get => clippingBoundaryType.Value; set => clippingBoundaryType.Value = value; }
        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad281
        /// </summary>
        public short WipeoutBrightness { get => brightness.Value; set => brightness.Value = value; }

        /// <summary>
        /// Reads and writes classVersion.Value, the Cad090 parameter; the parameter object itself
        /// stays the one the constructor created.
        /// </summary>
        public int ClassVersion { get => classVersion.Value; set => classVersion.Value = value; }
        /// <summary>
        /// Gets or sets the list of Cad2DPoints
        /// </summary>
        public List<Cad2DPoint> ClipBoundaries { get => clipBoundaries; set => clipBoundaries = value; }
        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad091
        /// </summary>
        public int ClipBoundariesCount { get => clipBoundariesCount.Value; set => clipBoundariesCount.Value = value; }
        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad280
        /// </summary>
        public short ClippingState { get => clippingState.Value; set => clippingState.Value = value; }
        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad282
        /// </summary>
        public short WipeoutContrast { get => contrast.Value; set => contrast.Value = value; }
        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad283
        /// </summary>
        public short Fade { get => fade.Value; set => fade.Value = value; }
        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad360
        /// </summary>
        public string ImageDefReactorReference { get => imageDefReactorReference.Value; set => imageDefReactorReference.Value = value; }
        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad340
        /// </summary>
        public string ImageDefReference { get => imageDefReference.Value; set => imageDefReference.Value = value; }
        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad070
        /// </summary>
        public short ImageDisplayProp { get => imageDisplayProp.Value; set => imageDisplayProp.Value = value; }
        /// <summary>
        /// Assigning replaces the point object. The new point keeps whatever codes it was built
        /// with, because the constructor's SetyDefaultValue call applied only to the original.
        /// </summary>
        public Cad2DPoint ImageSizeInPixels { get => imageSizeInPixels; set => imageSizeInPixels = value; }
        public Cad3DPoint InsertionPoint { get => insertionPoint; set => insertionPoint = value; }
        public Cad3DPoint VectorU { get => vectorU; set => vectorU = value; }
        public Cad3DPoint VectorV { get => vectorV; set => vectorV = value; }

        /// <summary>
        /// Returns null until SetClipOrigin has stored a point.
        /// </summary>
        internal Cad2DPoint GetClipOrigin()
        {
            return this.clipOrigin;
        }

        internal void SetClipOrigin(Cad2DPoint value)
        {
            this.clipOrigin = value;
        }

        /// <summary>
        /// Double dispatch: the visitor receives this entity typed as CadWipeout, so
        /// VisitCadWipeout can use its wipeout-specific members.
        /// </summary>
        internal override void Accept(CadObjectVisitor visitor)
        {
            visitor.VisitCadWipeout(this);
        }
    }
}
