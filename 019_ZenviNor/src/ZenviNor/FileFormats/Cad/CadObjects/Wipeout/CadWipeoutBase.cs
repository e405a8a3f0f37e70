using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;

namespace ZenviNor.FileFormats.Cad.CadObjects.Wipeout
{
    /// <summary>
    /// Define a base class for WIPEOUT CAD objects.
    /// </summary>
    [ComVisible(false)]
    public class CadWipeoutBase : CadEntityBase
    {

        #region Constants

        /// <summary>
        /// These are the values the getters return while a field still holds the short.MinValue
        /// marker. For example, a wipeout whose brightness was never set reads 50.
        /// </summary>
        private const short brightSearchLevel = 50;
        private const short contrastSearchLevel = 50;
        private const short fadeSearchLevel = 0;

        #endregion

        #region Private variables
        private short clippingBoundaryType;

        private int classVersion;
        /// <summary>
        /// short.MinValue means "not set". The fields are internal so CopyFrom can carry that state
        /// across unchanged. Assigning short.MinValue through a property makes it read as the
        /// default again.
        /// </summary>
        internal short BrightnessValue = short.MinValue;
        internal short ContrastValue = short.MinValue;
        internal short FadeValue = short.MinValue;
        private List<Cad2DPoint> clipBoundaries;

        private int clipBoundariesCount;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public CadWipeoutBase()
        {
            // The list starts empty and non-null, so points can be added at once. The setter still
            // accepts null.
            ClipBoundaries = new List<Cad2DPoint>();
        }
        /// <summary>
        /// Get type of entity
        /// </summary>
        public override ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName TypeName
        {
            get { return CadEntityTypeName.WIPEOUT; }
        }

        #region Cad properties  
        /// <summary>
        /// Clipping boundary type (1 = Rectangular, 2 = Polygonal).
        /// </summary>
        public virtual short ClippingBoundaryType
        {
            get { return clippingBoundaryType; }
            set { clippingBoundaryType = value; }
        }
        /// <summary>
        /// Brightness value (0-100; default = 50)
        /// </summary>
        public virtual short WipeoutBrightness
        {
            // Unset returns 50. An explicitly stored 0 returns 0, because only the marker value
            // falls back to the default.
            get { return BrightnessValue == short.MinValue ? brightSearchLevel : BrightnessValue; }
            set { BrightnessValue = value; }
        }

        /// <summary>
        /// Class version.
        /// </summary>
        public virtual int ClassVersion
        {
            get { return classVersion; }
            set { classVersion = value; }
        }

        /// <summary>
        /// Clipping boundary vertex coordinates, given in pixels
        /// </summary>
        public List<Cad2DPoint> ClipBoundaries
        {
            get { return clipBoundaries; }
            set { clipBoundaries = value; }
        }

        /// <summary>
        /// Number of clip boundary vertices to follow: If type is “Rectangular” then 2 corner points(given in pixels) follow, if type is “Polygonal” then 2+ points follow.
        /// </summary>
        public virtual int ClipBoundariesCount
        {
            get { return clipBoundariesCount; }
            set { clipBoundariesCount = value; }
        }

        /// <summary>
        ///Clipping state on/off (0 = Off, 1 = On).
        /// </summary>
        public virtual short ClippingState
        {
            get { return clippingState; }
            set { clippingState = value; }
        }
        private short clippingState;

        /// <summary>
        /// Contrast value(0-100; default = 50)
        /// </summary>
        public virtual short WipeoutContrast
        {
            // Same fallback as brightness: an unset contrast reads 50.
            get { return ContrastValue == short.MinValue ? contrastSearchLevel : ContrastValue; }
            set { ContrastValue = value; }
        }
        /// <summary>
        /// Fade value (0-100; default = 0)
        /// </summary>
        public virtual short Fade
        {
            // An unset fade reads 0, the same as an explicit 0. Only the raw field tells the two
            // apart.
            get { return FadeValue == short.MinValue ? fadeSearchLevel : FadeValue; }
            set { FadeValue = value; }
        }

        /// <summary>
        /// Image definition reactor reference
        /// </summary>
        public virtual string ImageDefReactorReference
        {
            get { return imageDefReactorReference; }
            set { imageDefReactorReference = value; }
        }
        private string imageDefReactorReference;


        /// <summary>
        /// Image definition reference(hard reference to IMAGEDEF object)
        /// </summary>
        public virtual string ImageDefReference
        {
            get { return imageDefReference; }
            set { imageDefReference = value; }
        }
        private string imageDefReference;

        /// <summary>
        /// Display image properties. Combination of: (1 = Show image, 2 = Display image when not aligned with screen, 4 = Use clipping boundary, 8 = Transparency is on).
        /// </summary>
        public virtual short ImageDisplayProp
        {
            get { return imageDisplayProp; }
            set { imageDisplayProp = value; }
        }
        private short imageDisplayProp;

        /// <summary>
        /// Image size in pixels
        /// </summary>
        public virtual Cad2DPoint ImageSizeInPixels
        {
            get { return imageSizeInPixels; }
            set { imageSizeInPixels = value; }
        }
        private Cad2DPoint imageSizeInPixels;


        /// <summary>
        /// CAD entity point. Insertion point.
        /// </summary>
        public virtual Cad3DPoint InsertionPoint
        {
            get { return insertionPoint; }
            set { insertionPoint = value; }
        }
        private Cad3DPoint insertionPoint;

        /// <summary>
        /// CAD entity point. U-vector of one pixel in WCS coordinates.
        /// </summary>
        public virtual Cad3DPoint VectorU
        {
            get { return vectorU; }
            set { vectorU = value; }
        }
        private Cad3DPoint vectorU;

        /// <summary>
        /// CAD entity point. V-vector of one pixel in WCS coordinates.
        /// </summary>
        public virtual Cad3DPoint VectorV
        {
            get { return vectorV; }
            set { vectorV = value; }
        }
        private Cad3DPoint vectorV;

        #endregion

        /// <summary>
        /// Held apart from the ClipBoundaries list. Setting one does not change the other.
        /// </summary>
        private Cad2DPoint clipBoundaryPoint;
        internal Cad2DPoint GetClipBoundaryPoint()
        {
            return clipBoundaryPoint;
        }
        internal void SetClipBoundaryPoint(Cad2DPoint value)
        {
            clipBoundaryPoint = value;
        }

        /// <summary>
        /// CadWipeout does not override this method, so a wipeout reaches the visitor through this
        /// same call.
        /// </summary>
        internal override void Accept(ICadEntityVisitor visitor)
        {
            visitor.__n7106b3ef3bfedf90ba7a383d(this);
        }
    }
}
