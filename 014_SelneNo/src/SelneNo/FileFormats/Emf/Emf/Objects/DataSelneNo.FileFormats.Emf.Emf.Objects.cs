using System;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    public sealed class EmfColorAdjustment : EmfObject
    {
        private short size;

        #region Properties

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        public short Size
        {
            get { return size; }
            set { size = value; }
        }
        private EmfColorAdjustmentEnum values;

        /// <summary>
        /// Gets or sets the values.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        public EmfColorAdjustmentEnum Values
        {
            get { return values; }
            set { values = value; }
        }
        private EmfIlluminant illuminantIndex;

        /// <summary>
        /// Gets or sets the index of the illuminant.
        /// </summary>
        /// <value>
        /// The index of the illuminant.
        /// </value>
        public EmfIlluminant IlluminantIndex
        {
            get { return illuminantIndex; }
            set { illuminantIndex = value; }
        }
        private short redGamma;

        /// <summary>
        /// Gets or sets the red gamma.
        /// </summary>
        /// <value>
        /// The red gamma.
        /// </value>
        public short RedGamma
        {
            get { return redGamma; }
            set { redGamma = value; }
        }
        private short greenGamma;

        /// <summary>
        /// Gets or sets the green gamma.
        /// </summary>
        /// <value>
        /// The green gamma.
        /// </value>
        public short GreenGamma
        {
            get { return greenGamma; }
            set { greenGamma = value; }
        }
        private short blueGamma;

        /// <summary>
        /// Gets or sets the blue gamma.
        /// </summary>
        /// <value>
        /// The blue gamma.
        /// </value>
        public short BlueGamma
        {
            get { return blueGamma; }
            set { blueGamma = value; }
        }
        private short referenceBlack;

        /// <summary>
        /// Gets or sets the reference black.
        /// </summary>
        /// <value>
        /// The reference black.
        /// </value>
        public short ReferenceBlack
        {
            get { return referenceBlack; }
            set { referenceBlack = value; }
        }
        private short referenceWhite;

        /// <summary>
        /// Gets or sets the reference white.
        /// </summary>
        /// <value>
        /// The reference white.
        /// </value>
        public short ReferenceWhite
        {
            get { return referenceWhite; }
            set { referenceWhite = value; }
        }
        private short contrast;

        /// <summary>
        /// Gets or sets the contrast.
        /// </summary>
        /// <value>
        /// The contrast.
        /// </value>
        public short Contrast
        {
            get { return contrast; }
            set { contrast = value; }
        }
        private short brightness;

        /// <summary>
        /// Gets or sets the brightness.
        /// </summary>
        /// <value>
        /// The brightness.
        /// </value>
        public short Brightness
        {
            get { return brightness; }
            set { brightness = value; }
        }
        private short colorfullness;

        /// <summary>
        /// Gets or sets the colorfullness.
        /// </summary>
        /// <value>
        /// The colorfullness.
        /// </value>
        public short Colorfullness
        {
            get { return colorfullness; }
            set { colorfullness = value; }
        }
        private short redGreenTint;

        /// <summary>
        /// Gets or sets the red green tint.
        /// </summary>
        /// <value>
        /// The red green tint.
        /// </value>
        public short RedGreenTint
        {
            get { return redGreenTint; }
            set { redGreenTint = value; }
        }

        #endregion
    }

    public sealed class EmfFormat : EmfObject
    {

        #region Properties


        private EmfFormatSignature signature;

        /// <summary>
        /// Gets or sets the signature.
        /// </summary>
        /// <value>
        /// The signature.
        /// </value>
        public EmfFormatSignature Signature
        {
            get { return signature; }
            set { signature = value; }
        }
        private int version;

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public int Version
        {
            get { return version; }
            set { version = value; }
        }
        private int sizeData;

        /// <summary>
        /// Gets or sets the size data.
        /// </summary>
        /// <value>
        /// The size data.
        /// </value>
        public int SizeData
        {
            get { return sizeData; }
            set { sizeData = value; }
        }
        private int offData;

        /// <summary>
        /// Gets or sets the off data.
        /// </summary>
        /// <value>
        /// The off data.
        /// </value>
        public int OffData
        {
            get { return offData; }
            set { offData = value; }
        }

        #endregion
    }

    /// <summary>
    /// Both values are ints, not coordinates, so they refer to vertices stored elsewhere, not to
    /// positions.
    /// </summary>
    public sealed class EmfGradientRectangle : EmfObject
    {
        private int upperLeft;

        #region Properties

        /// <summary>
        /// Gets or sets the upper left.
        /// </summary>
        /// <value>
        /// The upper left.
        /// </value>
        public int UpperLeft
        {
            get { return upperLeft; }
            set { upperLeft = value; }
        }
        private int lowerRight;

        /// <summary>
        /// Gets or sets the lower right.
        /// </summary>
        /// <value>
        /// The lower right.
        /// </value>
        public int LowerRight
        {
            get { return lowerRight; }
            set { lowerRight = value; }
        }

        #endregion
    }

    /// <summary>
    /// Each vertex is an int, not a point, so it refers to a vertex stored elsewhere.
    /// </summary>
    public sealed class EmfGradientTriangle : EmfObject
    {
        private int vertex1;

        #region Properties

        /// <summary>
        /// Gets or sets the vertex1.
        /// </summary>
        /// <value>
        /// The vertex1.
        /// </value>
        public int Vertex1
        {
            get { return vertex1; }
            set { vertex1 = value; }
        }
        private int vertex2;

        /// <summary>
        /// Gets or sets the vertex2.
        /// </summary>
        /// <value>
        /// The vertex2.
        /// </value>
        public int Vertex2
        {
            get { return vertex2; }
            set { vertex2 = value; }
        }
        private int vertex3;

        /// <summary>
        /// Gets or sets the vertex3.
        /// </summary>
        /// <value>
        /// The vertex3.
        /// </value>
        public int Vertex3
        {
            get { return vertex3; }
            set { vertex3 = value; }
        }

        #endregion
    }

    [Configuration(FormatKind.Header)]
    public sealed class EmfHeaderExtension1 : EmfHeaderObject
    {
        /// <summary>
        /// Fields marked for serialization are read and written in the order they are declared
        /// here, so changing that order changes the byte layout of this header extension.
        /// </summary>
        [Serialized]
        private int cbPixelFormat;

        #region Properties

        public int CbPixelFormat
        {
            get { return cbPixelFormat; }
            set { cbPixelFormat = value; }
        }
        [Serialized]
        private int offPixelFormat;

        public int OffPixelFormat
        {
            get { return offPixelFormat; }
            set { offPixelFormat = value; }
        }
        [Serialized]
        private int bOpenGl;

        public int BOpenGl
        {
            get { return bOpenGl; }
            set { bOpenGl = value; }
        }

        #endregion
    }

    [Configuration(FormatKind.Header)]
    public sealed class EmfHeaderExtension2 : EmfHeaderObject
    {
        /// <summary>
        /// The serialized fields are laid out in declaration order, X before Y, so keep that order.
        /// </summary>
        [Serialized]
        private int micrometersX;

        #region Properties

        public int MicrometersX
        {
            get { return micrometersX; }
            set { micrometersX = value; }
        }
        [Serialized]
        private int micrometersY;

        public int MicrometersY
        {
            get { return micrometersY; }
            set { micrometersY = value; }
        }

        #endregion
    }

    public sealed class EmfLogBrushEx : EmfObject
    {
        #region Overrides of MetaObject

        internal override MetaObject ShallowCopy()
        {
            // The cast adds no copying of its own; the brush has only value-type fields, so the
            // base shallow copy already keeps the two objects apart.
            return (EmfLogBrushEx)base.ShallowCopy();
        }

        #endregion

        #region Properties

        private WmfBrushStyle brushStyle;

        /// <summary>
        /// Gets or sets the style of the brush.
        /// </summary>
        /// <value>
        /// The style of the brush.
        /// </value>
        public WmfBrushStyle BrushStyle
        {
            get { return brushStyle; }
            set { brushStyle = value; }
        }
        private int argb32ColorRef;

        /// <summary>
        /// Gets or sets the color ref.
        /// </summary>
        /// <value>
        /// The color ref.
        /// </value>
        public int Argb32ColorRef
        {
            get { return argb32ColorRef; }
            set { argb32ColorRef = value; }
        }
        private EmfHatchStyle brushHatch;

        /// <summary>
        /// Gets or sets the brush hatch.
        /// </summary>
        /// <value>
        /// The brush hatch.
        /// </value>
        public EmfHatchStyle BrushHatch
        {
            get { return brushHatch; }
            set { brushHatch = value; }
        }

        #endregion
    }

    public class EmfLogFont : EmfObject
    {
        #region Overrides of MetaObject

        internal override MetaObject ShallowCopy()
        {
            // Only the cast is added. Facename is a string, so sharing it between copies cannot
            // let one copy change the other.
            return (EmfLogFont)base.ShallowCopy();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Starts at 12, the same value the setter puts in place of zero.
        /// </summary>
        private int height = 12;

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int Height
        {
            get { return height; }
            // A zero height is replaced with 12, so Height never reads back as zero. A negative
            // value is stored as given.
            set { height = (value == 0) ? 12 : value; }
        }
        private int width;

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        private int escapement;

        /// <summary>
        /// Gets or sets the escapement.
        /// </summary>
        /// <value>
        /// The escapement.
        /// </value>
        public int Escapement
        {
            get { return escapement; }
            set { escapement = value; }
        }
        private int orientation;

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        /// <value>
        /// The orientation.
        /// </value>
        public int Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }
        private EmfLogFontWeight weight;

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        /// <value>
        /// The weight.
        /// </value>
        public EmfLogFontWeight Weight
        {
            get { return weight; }
            set { weight = value; }
        }
        private byte italic;

        /// <summary>
        /// Gets or sets the italic.
        /// </summary>
        /// <value>
        /// The italic.
        /// </value>
        public byte Italic
        {
            get { return italic; }
            set { italic = value; }
        }
        private byte underline;

        /// <summary>
        /// Gets or sets the underline.
        /// </summary>
        /// <value>
        /// The underline.
        /// </value>
        public byte Underline
        {
            get { return underline; }
            set { underline = value; }
        }
        private byte strikeout;

        /// <summary>
        /// Gets or sets the strikeout.
        /// </summary>
        /// <value>
        /// The strikeout.
        /// </value>
        public byte Strikeout
        {
            get { return strikeout; }
            set { strikeout = value; }
        }
        private WmfCharacterSet charSet;

        /// <summary>
        /// Gets or sets the character set.
        /// </summary>
        /// <value>
        /// The character set.
        /// </value>
        public WmfCharacterSet CharSet
        {
            get { return charSet; }
            set { charSet = value; }
        }
        private WmfOutPrecision outPrecision;

        /// <summary>
        /// Gets or sets the out precision.
        /// </summary>
        /// <value>
        /// The out precision.
        /// </value>
        public WmfOutPrecision OutPrecision
        {
            get { return outPrecision; }
            set { outPrecision = value; }
        }
        private WmfClipPrecisionFlags clipPrecision;

        /// <summary>
        /// Gets or sets the clip precision.
        /// </summary>
        /// <value>
        /// The clip precision.
        /// </value>
        public WmfClipPrecisionFlags ClipPrecision
        {
            get { return clipPrecision; }
            set { clipPrecision = value; }
        }
        private WmfFontQuality quality;

        /// <summary>
        /// Gets or sets the quality.
        /// </summary>
        /// <value>
        /// The quality.
        /// </value>
        public WmfFontQuality Quality
        {
            get { return quality; }
            set { quality = value; }
        }
        private WmfPitchAndFamily pitchAndFamily;

        /// <summary>
        /// Gets or sets the pitch and family.
        /// </summary>
        /// <value>
        /// The pitch and family.
        /// </value>
        public WmfPitchAndFamily PitchAndFamily
        {
            get { return pitchAndFamily; }
            set { pitchAndFamily = value; }
        }
        private string facename;

        /// <summary>
        /// Gets or sets the facename.
        /// </summary>
        /// <value>
        /// The facename.
        /// </value>
        public string Facename
        {
            get { return facename; }
            set { facename = value; }
        }

        #endregion
    }

    /// <summary>
    /// Extends the logical font with full name, style and script strings. Build it from an existing
    /// font, since the only constructor takes one and a null argument throws at the first field
    /// read.
    /// </summary>
    public class EmfLogFontEx : EmfLogFont
    {
        #region Constructors and Destructors

        /// <summary>
        /// Copies every plain font field through the property setters. Because Height passes
        /// through its setter, a source height of zero could not survive, but the getter never
        /// returns zero, so the height is copied as it is.
        /// </summary>
        public EmfLogFontEx(EmfLogFont emfLogFont)
        {
            Height = emfLogFont.Height;
            Width = emfLogFont.Width;
            Escapement = emfLogFont.Escapement;
            Orientation = emfLogFont.Orientation;
            Weight = emfLogFont.Weight;
            Italic = emfLogFont.Italic;
            Underline = emfLogFont.Underline;
            Strikeout = emfLogFont.Strikeout;
            CharSet = emfLogFont.CharSet;
            OutPrecision = emfLogFont.OutPrecision;
            ClipPrecision = emfLogFont.ClipPrecision;
            Quality = emfLogFont.Quality;
            PitchAndFamily = emfLogFont.PitchAndFamily;
            Facename = emfLogFont.Facename;
        }

        #endregion

        #region Overrides of MetaObject

        internal override MetaObject ShallowCopy()
        {
            // Only the cast is added; the extra name fields are strings and can be shared between
            // copies.
            return (EmfLogFontEx)base.ShallowCopy();
        }

        #endregion

        #region Properties

        private string fullName;

        /// <summary>
        /// Gets or sets the full name.
        /// </summary>
        /// <value>
        /// The full name.
        /// </value>
        public string FullName
        {
            get { return fullName; }
            set { fullName = value; }
        }
        private string style;

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        /// <value>
        /// The style.
        /// </value>
        public string Style
        {
            get { return style; }
            set { style = value; }
        }
        private string script;

        /// <summary>
        /// Gets or sets the script.
        /// </summary>
        /// <value>
        /// The script.
        /// </value>
        public string Script
        {
            get { return script; }
            set { script = value; }
        }

        #endregion
    }

    public sealed class EmfLogFontExDv : EmfLogFontEx
    {
        #region Constructors and Destructors

        /// <summary>
        /// The base constructor copies the plain font fields; the three name strings are copied
        /// here. The design vector is not taken from the argument and starts out null.
        /// </summary>
        public EmfLogFontExDv(EmfLogFontEx emfLogFontEx)
            : base(emfLogFontEx)
        {
            FullName = emfLogFontEx.FullName;
            Style = emfLogFontEx.Style;
            Script = emfLogFontEx.Script;
        }

        #endregion

        #region Overrides of MetaObject

        /// <summary>
        /// Extends the base shallow copy by giving the copy its own design vector.
        /// </summary>
        internal override MetaObject ShallowCopy()
        {
            var emfLogFontExDv = (EmfLogFontExDv)base.ShallowCopy();
            // The design vector is copied one level deeper so the copy does not share it with the
            // source; a null vector stays null.
            emfLogFontExDv.designVector = designVector != null ? (EmfDesignVector)designVector.ShallowCopy() : null;
            return emfLogFontExDv;
        }

        #endregion

        #region Properties

        private EmfDesignVector designVector;

        public EmfDesignVector DesignVector
        {
            get { return designVector; }
            set { designVector = value; }
        }

        #endregion
    }

    /// <summary>
    /// A logical pen that keeps its own style and color fields to back the base pen's abstract
    /// members.
    /// </summary>
    public sealed class EmfLogPen : EmfBasePen
    {
        #region Overrides of MetaObject

        /// <summary>
        /// The cast is to the base pen type, unlike the other overrides here, which cast to their
        /// own type. The object returned is the one the base method made.
        /// </summary>
        internal override MetaObject ShallowCopy()
        {
            return (EmfBasePen)base.ShallowCopy();
        }

        #endregion

        #region Overrides of EmfBasePen

        private EmfPenStyle penStyle;

        public override EmfPenStyle PenStyle
        {
            get { return penStyle; }
            set { penStyle = value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The width is stored as a point. Only its X part is reachable through AffectWidth; Y is
        /// set only through Width.
        /// </summary>
        private Point width;

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public Point Width
        {
            get { return width; }
            set { width = value; }
        }
        #endregion

        #region Overrides of EmfBasePen
        private int argb32ColorRef;

        /// <summary>
        /// Gets or sets the color ref.
        /// </summary>
        /// <value>
        /// The color ref.
        /// </value>
        public override int Argb32ColorRef
        {
            get { return argb32ColorRef; }
            set { argb32ColorRef = value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the affect width.
        /// </summary>
        /// <value>
        /// The affect width.
        /// </value>
        public int AffectWidth
        {
            // Reads and writes only the X part of the Width point, so setting AffectWidth changes
            // Width and the two can't be set apart. This in-place write works because the backing
            // field is used directly and not a copy returned by the property.
            get { return width.X; }
            set { width.X = value; }
        }
        #endregion
    }

    /// <summary>
    /// An extended logical pen that adds a brush style, a hatch, optional style entries and an
    /// optional pattern bitmap to the base pen fields.
    /// </summary>
    public sealed class EmfLogPenEx : EmfBasePen
    {
        #region Overrides of MetaObject

        /// <summary>
        /// Gives the copy its own style array and pattern bitmap on top of the base shallow copy,
        /// so mutable reference fields are not shared between copies.
        /// </summary>
        internal override MetaObject ShallowCopy()
        {
            var emfLogPenEx = (EmfLogPenEx)base.ShallowCopy();
            // The style array is cloned so that changing an entry in the copy does not change the
            // source pen. Its elements are ints, so this clone is a full copy.
            emfLogPenEx.StyleEntry = StyleEntry != null ? (int[])StyleEntry.Clone() : null;
            // The pattern bitmap is copied through its own ShallowCopy so the copy holds a
            // separate bitmap object; a null pattern stays null.
            emfLogPenEx.BrushDibPattern = BrushDibPattern != null ? (WmfDeviceIndependentBitmap)BrushDibPattern.ShallowCopy() : null;
            return emfLogPenEx;
        }

        #endregion

        #region Overrides of EmfBasePen

        private EmfPenStyle penStyle;

        public override EmfPenStyle PenStyle
        {
            get { return penStyle; }
            set { penStyle = value; }
        }

        #endregion

        #region Properties

        private int width;

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        private WmfBrushStyle brushStyle;

        /// <summary>
        /// Gets or sets the style of the brush.
        /// </summary>
        /// <value>
        /// The style of the brush.
        /// </value>
        public WmfBrushStyle BrushStyle
        {
            get { return brushStyle; }
            set { brushStyle = value; }
        }
        #endregion

        #region Overrides of EmfBasePen
        private int argb32ColorRef;

        /// <summary>
        /// Gets or sets the color ref.
        /// </summary>
        /// <value>
        /// The color ref.
        /// </value>
        public override int Argb32ColorRef
        {
            get { return argb32ColorRef; }
            set { argb32ColorRef = value; }
        }

        #endregion

        #region Properties

        private EmfHatchStyle brushHatch;

        /// <summary>
        /// Gets or sets the brush hatch.
        /// </summary>
        /// <value>
        /// The brush hatch.
        /// </value>
        public EmfHatchStyle BrushHatch
        {
            get { return brushHatch; }
            set { brushHatch = value; }
        }
        private int[] styleEntry;

        /// <summary>
        /// Gets the num style entities.
        /// </summary>
        /// <value>
        /// The num style entities.
        /// </value>
        public int NumStyleEntities
        {
            // Always derived from the style array, never stored, so it cannot drift from the
            // array; a null array counts as zero entries.
            get { return styleEntry == null ? 0 : styleEntry.Length; }
        }

        /// <summary>
        /// Gets or sets the style entry.
        /// </summary>
        /// <value>
        /// The style entry.
        /// </value>
        public int[] StyleEntry
        {
            get { return styleEntry; }
            set { styleEntry = value; }
        }
        private WmfDeviceIndependentBitmap brushDibPattern;

        /// <summary>
        /// Gets or sets the brush dib pattern.
        /// </summary>
        /// <value>
        /// The brush dib pattern.
        /// </value>
        public WmfDeviceIndependentBitmap BrushDibPattern
        {
            get { return brushDibPattern; }
            set { brushDibPattern = value; }
        }

        #endregion
    }

    /// <summary>
    /// Common base for the EMF data objects; it adds nothing to MetaObject, and shallow copying
    /// comes from there.
    /// </summary>
    public abstract class EmfObject : MetaObject
    {
    }

    public sealed class EmfPanose : EmfObject
    {
        private EmfFamilyType familyType;

        #region Properties

        /// <summary>
        /// Gets or sets the type of the family.
        /// </summary>
        /// <value>
        /// The type of the family.
        /// </value>
        public EmfFamilyType FamilyType
        {
            get { return familyType; }
            set { familyType = value; }
        }
        private EmfSerifStyle serifStyle;

        /// <summary>
        /// Gets or sets the serif style.
        /// </summary>
        /// <value>
        /// The serif style.
        /// </value>
        public EmfSerifStyle SerifStyle
        {
            get { return serifStyle; }
            set { serifStyle = value; }
        }
        private EmfWeight weight;

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        /// <value>
        /// The weight.
        /// </value>
        public EmfWeight Weight
        {
            get { return weight; }
            set { weight = value; }
        }
        private EmfProportion proportion;

        /// <summary>
        /// Gets or sets the proportion.
        /// </summary>
        /// <value>
        /// The proportion.
        /// </value>
        public EmfProportion Proportion
        {
            get { return proportion; }
            set { proportion = value; }
        }
        private EmfContrast contrast;

        /// <summary>
        /// Gets or sets the contrast.
        /// </summary>
        /// <value>
        /// The contrast.
        /// </value>
        public EmfContrast Contrast
        {
            get { return contrast; }
            set { contrast = value; }
        }
        private EmfStrokeVariation strokeVariation;

        /// <summary>
        /// Gets or sets the stroke variation.
        /// </summary>
        /// <value>
        /// The stroke variation.
        /// </value>
        public EmfStrokeVariation StrokeVariation
        {
            get { return strokeVariation; }
            set { strokeVariation = value; }
        }
        private EmfArmStyle armStyle;

        /// <summary>
        /// Gets or sets the arm style.
        /// </summary>
        /// <value>
        /// The arm style.
        /// </value>
        public EmfArmStyle ArmStyle
        {
            get { return armStyle; }
            set { armStyle = value; }
        }
        private EmfLetterform letterform;

        /// <summary>
        /// Gets or sets the letterform.
        /// </summary>
        /// <value>
        /// The letterform.
        /// </value>
        public EmfLetterform Letterform
        {
            get { return letterform; }
            set { letterform = value; }
        }
        private EmfMidLine midline;

        /// <summary>
        /// Gets or sets the midline.
        /// </summary>
        /// <value>
        /// The midline.
        /// </value>
        public EmfMidLine Midline
        {
            get { return midline; }
            set { midline = value; }
        }
        private EmfXHeight xHeight;

        /// <summary>
        /// Gets or sets the x height.
        /// </summary>
        /// <value>
        /// The x height.
        /// </value>
        public EmfXHeight XHeight
        {
            get { return xHeight; }
            set { xHeight = value; }
        }

        #endregion
    }

    /// <summary>
    /// A point whose two coordinates are fixed-point values of the 28.4 kind, with 28 integer bits
    /// and 4 fraction bits.
    /// </summary>
    public sealed class EmfPoint28To4 : EmfObject
    {
        private EmfBitFix28To4 x;

        #region Properties

        /// <summary>
        /// Gets or sets the X.
        /// </summary>
        /// <value>
        /// The X.
        /// </value>
        public EmfBitFix28To4 X
        {
            get { return x; }
            set { x = value; }
        }
        private EmfBitFix28To4 y;

        /// <summary>
        /// Gets or sets the Y.
        /// </summary>
        /// <value>
        /// The Y.
        /// </value>
        public EmfBitFix28To4 Y
        {
            get { return y; }
            set { y = value; }
        }

        #endregion
    }

    /// <summary>
    /// Region data: a header followed by an array of rectangles. The header's count and sizes are
    /// derived from the array by UpdateHeader, not kept in sync on assignment.
    /// </summary>
    public sealed class EmfRegionData : EmfObject
    {
        #region Constructors and Destructors

        /// <summary>
        /// Leaves both the header and the data null, so both must be assigned before UpdateHeader
        /// is called.
        /// </summary>
        public EmfRegionData()
        {
        }

        /// <summary>
        /// Builds a one-rectangle region whose bounds equal that rectangle, so the header and data
        /// agree from the start. Size, RgnSize and Type are left unset until UpdateHeader runs.
        /// </summary>
        public EmfRegionData(Rectangle rectangle)
        {
            regionDataHeader = new EmfRegionDataHeader()
            {
                Bounds = rectangle,
                CountRects = 1
            };
            data = new[] { rectangle };
        }

        #endregion

        #region Properties

        private EmfRegionDataHeader regionDataHeader;

        public EmfRegionDataHeader RegionDataHeader
        {
            get { return regionDataHeader; }
            set { regionDataHeader = value; }
        }

        private Rectangle[] data;

        public Rectangle[] Data
        {
            get { return data; }
            set { data = value; }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Rebuilds the header fields from the current rectangle array. Call it after changing Data
        /// or Bounds and before the header is written, or the count and size will describe the old
        /// data. It needs RegionDataHeader to be set first.
        /// </summary>
        internal void UpdateHeader()
        {
            // The count is forced to zero when Data is null or the header bounds are empty, even
            // if rectangles exist, so a region with empty bounds is written as holding no
            // rectangles. This reads RegionDataHeader, so a null header throws here rather than
            // being created.
            regionDataHeader.CountRects = (data != null && !RegionDataHeader.Bounds.IsEmpty) ? data.Length : 0;
            // The header size is fixed at 32 bytes no matter how many rectangles follow; only
            // RgnSize grows with the data.
            regionDataHeader.Size = 32; // sizeof(EmfRegionDataHeader);
            // When Data is null, RgnSize keeps whatever value it held before, while CountRects has
            // already been set to zero above.
            if (data != null)
            {
                // Each rectangle takes 16 bytes, four 32-bit edges, so three rectangles give a
                // RgnSize of 48. A very large array can overflow this int multiplication without
                // warning.
                regionDataHeader.RgnSize = data.Length * 16; // sizeof(Rectangle)
            }
            // The type is set last and always to the rectangle-list kind, since this object stores
            // its region only as an array of rectangles.
            regionDataHeader.Type = (int)RegionDataTypes.RdhRects;
        }

        #endregion
    }
}
