using ZenviNor.FileFormats.Cad.CadConsts;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using ZenviNor.Exceptions.IO;
using ZenviNor.Exceptions;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.Wipeout
{
    /// <summary>
    /// Represents proxy raster image.
    /// </summary>
    [ComVisible(false)]
    public class CadWipeoutRasterImage : CadWipeoutBase
    {
        /// <summary>
        /// Gets or sets the AcDbRasterImage class version.
        /// </summary>
        /// <value>The class version.</value>
        [CadInt(CadEntityAttribute.Cad090, CadParameterType.MustHave, "AcDbRasterImage")]
        public override int ClassVersion
        {
            get
            {
                // The override stores nothing itself. It only attaches the Cad090 mapping under
                // the AcDbRasterImage marker, and the value lives in the base class.
                return base.ClassVersion;
            }
            set
            {
                base.ClassVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets the insertion point.
        /// </summary>
        /// <value>The insertion point.</value>
        [Cad3DPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbRasterImage", false)]
        public override Cad3DPoint InsertionPoint
        {
            get
            {
                // The override only adds the Cad010/020/030 point mapping under AcDbRasterImage.
                // The value is stored in the base.
                return base.InsertionPoint;
            }
            set
            {
                base.InsertionPoint = value;
            }
        }

        /// <summary>
        /// Gets or sets the u to v vector of a single pixel.
        /// </summary>
        /// <value>The v vector.</value>
        [Cad3DPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadParameterType.MustHave, "AcDbRasterImage", false)]
        public override Cad3DPoint VectorU
        {
            get
            {
                // The override only adds the Cad011/021/031 mapping. Reads and writes go straight
                // to the base.
                return base.VectorU;
            }
            set
            {
                base.VectorU = value;
            }
        }

        /// <summary>
        /// Gets or sets the U to V vector of a single pixel.
        /// </summary>
        /// <value>The vector V.</value>
        [Cad3DPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, CadParameterType.MustHave, "AcDbRasterImage", false)]
        public override Cad3DPoint VectorV
        {
            get
            {
                return base.VectorV;
            }
            set
            {
                base.VectorV = value;
            }
        }

        /// <summary>
        /// Gets or sets the image size in pixels.
        /// </summary>
        /// <value>UV vector.</value>
        [Cad2DPoint(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadParameterType.MustHave, "AcDbRasterImage")]
        public override Cad2DPoint ImageSizeInPixels
        {
            get
            {
                // The override only adds the two-value Cad013/023 mapping. Unlike the 3D points
                // above, this is a 2D point.
                return base.ImageSizeInPixels;
            }
            set
            {
                base.ImageSizeInPixels = value;
            }
        }

        /// <summary>
        /// Gets or sets the image definition reference.
        /// </summary>
        /// <value>The image definition reference.</value>
        [CadString(CadEntityAttribute.Cad340, CadParameterType.MustHave, "AcDbRasterImage")]
        public override string ImageDefReference
        {
            get
            {
                // The override only adds the Cad340 string mapping. The reference is kept as the
                // string given.
                return base.ImageDefReference;
            }
            set
            {
                base.ImageDefReference = value;
            }
        }

        /// <summary>
        /// Gets or sets the image display prop.
        /// </summary>
        /// <value>The image display prop.</value>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbRasterImage")]
        public override short ImageDisplayProp
        {
            get
            {
                return base.ImageDisplayProp;
            }
            set
            {
                base.ImageDisplayProp = value;
            }
        }

        /// <summary>
        /// Gets or sets the clipping state.
        /// </summary>
        /// <value>The clipping state.</value>
        [CadShort(CadEntityAttribute.Cad280, CadParameterType.MustHave, "AcDbRasterImage")]
        public override short ClippingState
        {
            get
            {
                return base.ClippingState;
            }
            set
            {
                base.ClippingState = value;
            }
        }

        /// <summary>
        /// Gets or sets the wipeout brightness.
        /// </summary>
        /// <value>The wipeout brightness.</value>
        [CadShort(CadEntityAttribute.Cad281, CadParameterType.Optional, "AcDbRasterImage", HasDefaultValue = true)]
        public override short WipeoutBrightness
        {
            // Brightness, contrast and fade are the only Optional codes here, and all three have
            // HasDefaultValue set. Every other mapped property is MustHave.
            get
            {
                return base.WipeoutBrightness;
            }
            set
            {
                base.WipeoutBrightness = value;
            }
        }

        /// <summary>
        /// Gets or sets the wipeout contrast.
        /// </summary>
        /// <value>The wipeout contrast.</value>
        [CadShort(CadEntityAttribute.Cad282, CadParameterType.Optional, "AcDbRasterImage", HasDefaultValue = true)]
        public override short WipeoutContrast
        {
            get
            {
                return base.WipeoutContrast;
            }
            set
            {
                base.WipeoutContrast = value;
            }
        }

        /// <summary>
        /// Gets or sets the wipeout fade.
        /// </summary>
        /// <value>The wipeout fade.</value>
        [CadShort(CadEntityAttribute.Cad283, CadParameterType.Optional, "AcDbRasterImage", HasDefaultValue = true)]
        public override short Fade
        {
            get
            {
                return base.Fade;
            }
            set
            {
                base.Fade = value;
            }
        }

        /// <summary>
        /// Gets or sets the image definition reactor reference.
        /// </summary>
        /// <value>The image definition reactor reference.</value>
        [CadString(CadEntityAttribute.Cad360, CadParameterType.MustHave, "AcDbRasterImage")]
        public override string ImageDefReactorReference
        {
            get
            {
                // The override only adds the Cad360 string mapping. The value is stored in the
                // base.
                return base.ImageDefReactorReference;
            }
            set
            {
                base.ImageDefReactorReference = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the clipping boundary.
        /// </summary>
        /// <value>The type of the clipping boundary.</value>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.MustHave, "AcDbRasterImage")]
        public override short ClippingBoundaryType
        {
            get
            {
                return base.ClippingBoundaryType;
            }
            set
            {
                base.ClippingBoundaryType = value;
            }
        }

        /// <summary>
        /// Gets or sets the count of clip boundary vertices.
        /// </summary>
        /// <value>The count of clip boundary vertices.</value>
        [CadInt(CadEntityAttribute.Cad091, CadParameterType.MustHave, "AcDbRasterImage")]
        public override int ClipBoundariesCount
        {
            get
            {
                // The override only adds the Cad091 mapping. The value is not checked against the
                // actual number of clip boundaries.
                return base.ClipBoundariesCount;
            }
            set
            {
                base.ClipBoundariesCount = value;
            }
        }

        /// <summary>
        /// Copies the base state first, then the raster image fields. If obj is not a
        /// CadWipeoutRasterImage, only the base state is copied.
        /// </summary>
        internal override void CopyFrom(CadObjectBase obj)
        {
            base.CopyFrom(obj);
            // The "as" cast gives null for other types instead of throwing, so mixed object kinds
            // can be passed in.
            var wipeoutRasterImage = obj as CadWipeoutRasterImage;
            if (wipeoutRasterImage != null)
            {
                // These assignments go through the overridden setters, which only forward to the
                // base class, so the values are stored in the base.
                this.ClassVersion = wipeoutRasterImage.ClassVersion;
                this.InsertionPoint = wipeoutRasterImage.InsertionPoint;
                this.VectorU = wipeoutRasterImage.VectorU;
                this.VectorV = wipeoutRasterImage.VectorV;
                this.ImageSizeInPixels = wipeoutRasterImage.ImageSizeInPixels;
                this.ImageDefReference = wipeoutRasterImage.ImageDefReference;
                this.ImageDisplayProp = wipeoutRasterImage.ImageDisplayProp;
                this.ClippingState = wipeoutRasterImage.ClippingState;
                // Copies BrightnessValue, ContrastValue and FadeValue rather than the
                // WipeoutBrightness, WipeoutContrast and Fade properties.
                this.BrightnessValue = wipeoutRasterImage.BrightnessValue;
                this.ContrastValue = wipeoutRasterImage.ContrastValue;
                this.FadeValue = wipeoutRasterImage.FadeValue;
                this.ImageDefReactorReference = wipeoutRasterImage.ImageDefReactorReference;
                this.ClippingBoundaryType = wipeoutRasterImage.ClippingBoundaryType;
                this.ClipBoundariesCount = wipeoutRasterImage.ClipBoundariesCount;
                // ClipBoundaries is assigned after ClipBoundariesCount, so both come from the same
                // source object.
                this.ClipBoundaries = wipeoutRasterImage.ClipBoundaries;
            }
        }
    }
}
