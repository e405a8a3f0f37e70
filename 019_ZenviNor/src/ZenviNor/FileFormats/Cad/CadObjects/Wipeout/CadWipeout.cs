using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.Wipeout
{
    /// <summary>
    /// Represents backround image(not used Windows Bitmap (BMP))
    /// </summary>
    [ComVisible(false)]
    public class CadWipeout : CadWipeoutBase
    {
        #region Cad properties

        /// <summary>
        /// CAD entity integer value. [90, Always 0]
        /// </summary>
        [CadInt(CadEntityAttribute.Cad090, CadParameterType.MustHave, "AcDbWipeout")]
        public override int ClassVersion
        {
            // Bound to group 90 as required. The getter and setter only pass through to the base
            // class.
            get { return base.ClassVersion; }
            set { base.ClassVersion = value; }
        }

        /// <summary>
        /// CAD entity point. [3]Insertion point.
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbWipeout", false)]
        public override Cad3DPoint InsertionPoint
        {
            get { return base.InsertionPoint; }
            set { base.InsertionPoint = value; }
        }


        /// <summary>
        /// CAD entity point. [3]U-vector of one pixel in WCS coordinates..
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadParameterType.MustHave, "AcDbWipeout", false)]
        public override Cad3DPoint VectorU
        {
            get { return base.VectorU; }
            set { base.VectorU = value; }
        }

        /// <summary>
        /// CAD entity point. [3]V-vector of one pixel in WCS coordinates.
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, CadParameterType.MustHave, "AcDbWipeout", false)]
        public override Cad3DPoint VectorV
        {
            get { return base.VectorV; }
            set { base.VectorV = value; }
        }

        /// <summary>
        /// CAD entity point. [2]Image size in pixels.
        /// </summary>
        [Cad2DPointAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadParameterType.MustHave, "AcDbWipeout")]
        public override Cad2DPoint ImageSizeInPixels
        {
            get { return base.ImageSizeInPixels; }
            set { base.ImageSizeInPixels = value; }
        }

        /// <summary>
        /// CAD entity string value. [340]Image definition reference(hard reference to IMAGEDEF object)
        /// </summary>
        [CadString(CadEntityAttribute.Cad340, CadParameterType.MustHave, "AcDbWipeout")]
        public override string ImageDefReference
        {
            get { return base.ImageDefReference; }
            set { base.ImageDefReference = value; }
        }

        /// <summary>
        /// Display image properties. Combination of: [1](1 = Show image, 2 = Display image when not aligned with screen, 4 = Use clipping boundary, 8 = Transparency is on).
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbWipeout")]
        public override short ImageDisplayProp
        {
            get { return base.ImageDisplayProp; }
            set { base.ImageDisplayProp = value; }
        }

        /// <summary>
        /// Clipping state on/off (0 = Off, 1 = On).
        /// </summary>
        [CadShort(CadEntityAttribute.Cad280, CadParameterType.MustHave, "AcDbWipeout")]
        public override short ClippingState
        {
            get { return base.ClippingState; }
            set { base.ClippingState = value; }
        }

        /// <summary>
        /// Clipping boundary type (1 = Rectangular, 2 = Polygonal).
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.MustHave, "AcDbWipeout")]
        public override short ClippingBoundaryType
        {
            get { return base.ClippingBoundaryType; }
            set { base.ClippingBoundaryType = value; }
        }
        /// <summary>
        /// Brightness value (0-100; default = 50)
        /// </summary>
        [CadShort(CadEntityAttribute.Cad281, CadParameterType.Optional, "AcDbWipeout", HasDefaultValue = true)]
        public override short WipeoutBrightness
        {
            get { return base.WipeoutBrightness; }
            set { base.WipeoutBrightness = value; }
        }
        /// <summary>
        /// Contrast value (0-100; default = 50)
        /// </summary>
        [CadShort(CadEntityAttribute.Cad282, CadParameterType.Optional, "AcDbWipeout", HasDefaultValue = true)]
        public override short WipeoutContrast
        {
            get { return base.WipeoutContrast; }
            set { base.WipeoutContrast = value; }
        }
        /// <summary>
        /// Fade value (0-100; default = 0)
        /// </summary>
        [CadShort(CadEntityAttribute.Cad283, CadParameterType.Optional, "AcDbWipeout", HasDefaultValue = true)]
        public override short Fade
        {
            get { return base.Fade; }
            set { base.Fade = value; }
        }
        /// <summary>
        /// CAD entity string value. [360]Image definition reactor reference
        /// </summary>
        [CadString(CadEntityAttribute.Cad360, CadParameterType.MustHave, "AcDbWipeout")]
        public override string ImageDefReactorReference
        {
            get { return base.ImageDefReactorReference; }
            set { base.ImageDefReactorReference = value; }
        }

        /// <summary>
        /// clipping mode
        /// </summary>
        public bool ClippingMode { get; set; }

        /// <summary>
        /// Number of clip boundary vertices to follow: If type is “Rectangular” then 2 corner points(given in pixels) follow, if type is “Polygonal” then 2+ points follow.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad091, CadParameterType.MustHave, "AcDbWipeout")]
        public override int ClipBoundariesCount
        {
            // The count is stored apart from ClipBoundaries, and nothing here keeps the two in
            // step. Code that changes the list must also set this count, for example 2 for a
            // rectangular boundary.
            get { return base.ClipBoundariesCount; }
            set { base.ClipBoundariesCount = value; }
        }

        #endregion

        /// <summary>
        /// Every CadWipeout reports WIPEOUT, whatever its clipping or display settings.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.WIPEOUT;
        }
        
        /// <summary>
        /// Each call builds a new ChunkReader over ProxyData with the given code page and returns a
        /// new list. Nothing is cached between calls.
        /// </summary>
        internal List<ByteStreamReader3> GetProxyEntities(CodePageSettings settings)
        {
            return new ChunkReader(ProxyData, settings).ReadChunks();
        }

        internal override void CopyFrom(CadObjectBase cadObjectBase)
        {
            // The cast reads no state, so it can come before the base copy. A source of another
            // type leaves only the base part copied.
            CadWipeout cadWipeout = cadObjectBase as CadWipeout;
            base.CopyFrom(cadObjectBase);
            if (cadWipeout != null)
            {
                // These assignments run after base.CopyFrom, so the values here win over anything
                // the base copy set for the same properties.
                ClassVersion = cadWipeout.ClassVersion;
                InsertionPoint = cadWipeout.InsertionPoint;
                VectorU = cadWipeout.VectorU;
                VectorV = cadWipeout.VectorV;
                ImageSizeInPixels = cadWipeout.ImageSizeInPixels;
                ImageDefReference = cadWipeout.ImageDefReference;
                ImageDisplayProp = cadWipeout.ImageDisplayProp;
                ClippingState = cadWipeout.ClippingState;
                // The raw fields are copied, not WipeoutBrightness and the related properties.
                // That way a value the source never set stays unset in the target and is not
                // frozen as an explicit 50, 50 or 0.
                BrightnessValue = cadWipeout.BrightnessValue;
                ContrastValue = cadWipeout.ContrastValue;
                FadeValue = cadWipeout.FadeValue;
                ImageDefReactorReference = cadWipeout.ImageDefReactorReference;
                ClippingBoundaryType = cadWipeout.ClippingBoundaryType;
                ClipBoundariesCount = cadWipeout.ClipBoundariesCount;
                // This assigns the list reference. Both wipeouts then share one list, and a point
                // added through either one shows in the other.
                ClipBoundaries = cadWipeout.ClipBoundaries;
            }
        }
    }
}
