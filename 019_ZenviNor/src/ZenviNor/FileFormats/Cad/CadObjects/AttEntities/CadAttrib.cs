using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.Primitives;

namespace ZenviNor.FileFormats.Cad.CadObjects.AttEntities
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Provides implementation for same cad entity
    /// </summary>
    [ComVisible(false)]
    public class CadAttrib : CadXrecordObject
    {
        /// <summary>
        /// Multi text property
        /// </summary>
        CadMText mMultiText;

        /// <summary>
        /// Default text style
        /// </summary>
        internal string textStyleName;
        /// <summary>
        /// Default Text
        /// </summary>
        internal string defaultText;

        /// <summary>
        /// Attribute text style name
        /// </summary>
        internal string attributeTextStyleName;

        /// <summary>
        /// Length of text string in the range 1 to 256
        /// </summary>
        internal short fieldLength = short.MinValue;
        /// <summary>
        /// Attribute text flags
        /// </summary>
        internal short textFlags = short.MinValue;
        /// <summary>
        /// "Justification, horizontal
        /// </summary>
        internal short textJustH = short.MinValue;
        /// <summary>
        /// "Justification,vertical
        /// </summary>
        internal short textJustV = short.MinValue;
        /// <summary>
        /// Text subclass value with group code 51
        /// </summary>
        private double mTextSubClassAttribute51 = double.NaN;
        /// <summary>
        /// Text rotation
        /// </summary>
        internal double textRotation = double.NaN;

        /// <summary>
        /// Attribute text rotation
        /// </summary>
        internal double attributeTextRotation = double.NaN;

        /// <summary>
        /// Default text thickness
        /// </summary>
        internal double thickness = double.NaN;
        /// <summary>
        /// Default oblique angle
        /// </summary>
        internal double obliqueAngle = double.NaN;
        /// <summary>
        /// Default relative scale of text
        /// </summary>
        internal double relativeScale = double.NaN;

        /// <summary>
        /// Attribute relative scale with default attendance
        /// </summary>
        internal double attributeRelativeScale = double.NaN;

        /// <summary>
        /// Gets or sets the lock position flag
        /// </summary>
        private short mLockPositionFlag = short.MinValue;

        /// <summary>
        /// AttribAlignmentPoint
        /// </summary>
        Cad3DPoint mAttribAlignmentPoint;
        /// <summary>
        /// Attribute flags
        /// </summary>
        short mAttributeFlags;

        /// <summary>
        /// Default text height
        /// </summary>
        double mDefalutTextHeight;

        /// <summary>
        ///Start text point
        /// </summary>
        Cad3DPoint mStartTextPoint;

        /// <summary>
        /// Version
        /// </summary>
        private short mVersion = short.MinValue;

        /// <summary>
        /// Gets or sets the attribute string
        /// </summary>
        string mAttributeString;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAttrib" /> class.
        /// </summary>
        public CadAttrib()
        {
            // Both points start as default points rather than null, because the DefaultText setter
            // and TransformAlignmentPoint read AttribAlignmentPoint and may replace
            // TextStartPoint.
            TextStartPoint = new Cad3DPoint();
            AttribAlignmentPoint = new Cad3DPoint();
        }

        public override CadEntityTypeName TypeName { get { return CadEntityTypeName.ATTRIB; } }
        /// <summary>
        /// Gets or sets the extrusion direction.
        /// Optional
        /// </summary>
        /// <value>The extrusion direction.</value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad210,
            CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, CadParameterType.Optional, "AcDbText", false)]
        public override Cad3DPoint ExtrusionDirection { get => base.ExtrusionDirection; set => base.ExtrusionDirection = value; }

        /// <summary>
        /// Overridden only to map group code 2 to the AcDbAttribute subclass instead of the
        /// AcDbXrecord mapping in the base.
        /// </summary>
        [CadString(CadEntityAttribute.Cad002, CadParameterType.Optional, "AcDbAttribute")]
        public override string DefinitionTagString { get => base.DefinitionTagString; set => base.DefinitionTagString = value; }

        /// <summary>
        /// Gets or sets the text sub class attribute51
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad051, CadParameterType.Optional, "AcDbText")]
        public double? TextSubClassAttribute51
        {
            // NaN marks "not present", so an explicitly stored NaN also reads back as null.
            get { return double.IsNaN(mTextSubClassAttribute51) ? (double?)null : mTextSubClassAttribute51; }
            // A null value is stored as NaN, the same marker the getter tests for.
            set { mTextSubClassAttribute51 = value.GetValueOrDefault(double.NaN); }
        }
        /// <summary>
        /// Gets or sets the length.
        /// Optional
        /// </summary>
        /// <value>The length.</value>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.Optional, "AcDbAttribute", HasDefaultValue = true)]
        public short FieldLength { get => fieldLength == short.MinValue ? (short)0 : fieldLength; set => fieldLength = value; }
        /// <summary>
        /// Gets or sets the lock position flag.
        /// Optional
        /// </summary>
        /// <value>The lock position flag.</value>
        [CadShort(CadEntityAttribute.Cad280, CadParameterType.Optional, "AcDbAttribute")]
        public short? LockPositionFlag
        {
            // short.MinValue marks "not present"; storing that value reads back as null.
            get { return mLockPositionFlag == short.MinValue ? (short?)null : mLockPositionFlag; }
            set { mLockPositionFlag = value.GetValueOrDefault(short.MinValue); }
        }

        /// <summary>
        /// Get or set align point for MText in DXF
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad011,
            CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadParameterType.Optional, "AcDbText", false)]
        public Cad3DPoint AttribAlignmentPoint
        {
            get { return mAttribAlignmentPoint; }
            set { mAttribAlignmentPoint = value; }
        }

        /// <summary>
        /// Gets or sets the attribute flags.
        /// </summary>
        /// <value>The attribute flags.</value>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbAttribute")]
        public short AttributeFlags
        {
            get { return mAttributeFlags; }
            set { mAttributeFlags = value; }
        }

        /// <summary>
        /// Gets or sets the type of the style.
        /// </summary>
        /// <value>The type the style.</value>
        [CadString(CadEntityAttribute.Cad007, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public string StyleType
        {
            // Only null falls back to the standard style; an empty name is returned as it is.
            get { return textStyleName ?? CadCommon.STANDARD_STYLE; }
            set { textStyleName = value; }
        }

        /// <summary>
        /// Gets or sets attribute text style name
        /// </summary>
        [CadString(CadEntityAttribute.Cad007, CadParameterType.Optional, "AcDbAttribute", HasDefaultValue = true)]
        public string AttributeTextStyleName
        {
            get { return attributeTextStyleName ?? CadCommon.STANDARD_STYLE; }
            set { attributeTextStyleName = value; }
        }
        /// <summary>
        /// Gets or sets attribute text rotation
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad050, CadParameterType.MustHave, "AcDbAttribute")]
        public double AttributeTextRotation
        {
            // Unset (NaN) reads as 0. This is the AcDbAttribute rotation, separate from
            // TextRotation; only TextRotation feeds the text position.
            get { return double.IsNaN(attributeTextRotation) ? (double)0 : attributeTextRotation; }
            set { attributeTextRotation = value; }
        }

        /// <summary>
        /// Gets or sets the text rotation.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad050, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public double TextRotation
        {
            get { return double.IsNaN(textRotation) ? (double)0 : textRotation; }
            set { textRotation = value; }
        }

        /// <summary>
        /// Gets or sets the default text.
        /// </summary>
        /// <value>The default text.</value>
        [CadString(CadEntityAttribute.Cad001, CadParameterType.MustHave, "AcDbText")]
        public string DefaultText
        {
            get { return defaultText; }
            set
            {
                // The start point is computed once, here, from the current justification, style,
                // height, rotation and alignment point, so set those first. Changing them
                // afterwards does not move TextStartPoint. Null or empty text stores without
                // touching the position.
                if (!string.IsNullOrEmpty(value))
                    CalculateTextPosition(value);
                defaultText = value;
            }
        }

        /// <summary>
        /// Derives TextStartPoint from AttribAlignmentPoint by shifting it by fractions of the
        /// measured text width and the scaled text height, rotated by TextRotation. Aligned and fit
        /// modes, and the both-zero case, keep the stored start point.
        /// </summary>
        private void CalculateTextPosition(string text)
        {
            //Skip calculation if attribute already contains text start position
            if (TextJustH == 0 && textJustV == 0)
                return;

            //Skip calculation if aligned or fit text justification mode is set
            if (textJustH == 3 || textJustH == 5)
                return;

            //Calculate text offset depending on h,v text align mode
            double textOffsetY = 0;
            // Horizontal mode 4 is handled by the X offset alone, so its vertical offset stays 0
            // whatever textJustV holds.
            if (textJustH != 4)
            {
                switch (textJustV)
                {
                    case 1: //bottom
                        // The vertical offsets are fractions of the scaled text height; an
                        // unrecognised vertical value gives 0.
                        textOffsetY = 1.0 / 3;
                        break;
                    case 2: //middle
                        textOffsetY = -1.0 / 3;
                        break;
                    case 3: //top
                        textOffsetY = -1;
                        break;
                    default:
                        break;
                }
            }

            // The horizontal offset is a fraction of the measured text width: half for center and
            // middle, the full width for right, 0 otherwise.
            double textOffsetX = 0;
            switch (textJustH)
            {
                case 1: //center
                case 4: //middle
                    textOffsetX = -0.5;
                    break;
                case 2: //right
                    textOffsetX = -1;
                    break;
                default:
                    break;
            }

            // If both offsets are 0, no font is measured and TextStartPoint keeps its current
            // value.
            if (textOffsetX != 0 || textOffsetY != 0)
            {
                float textHeightf;

                // The font layout is looked up by the StyleType name. Width and height come from
                // the same scaled font, so they share units.
                TextLayout5 textLayout = FontRegistry2.GetInstance().GetLayout(StyleType, FontStyle3.Regular, null);
                textHeightf = FontScaling.ScaleFontSize(textLayout, TextHeight, true);
                TextFont2 font = new TextFont2(textHeightf, FontStyle3.Regular, textLayout);

                float textWidthf = font.MeasureWidth(text);

                // System.Math takes radians; unset rotation reads as 0.
                double textRotation = AngleConverter.DegreesToRadians(TextRotation);
                double cosRotation = System.Math.Cos(textRotation);
                double sinRotation = System.Math.Sin(textRotation);
                double sinRotationNeg = -System.Math.Sin(textRotation);
                double cosRotationNeg = System.Math.Cos(textRotation);

                // Rotates the offset vector (ox*width, oy*height) by the rotation angle. For
                // example, center (-0.5) with top (-1), width 8, height 3 and rotation 0 gives
                // xOffset -4 and yOffset -3.
                double xOffset = textOffsetX * textWidthf * cosRotation + textHeightf * textOffsetY * sinRotationNeg;
                double yOffset = textOffsetX * textWidthf * sinRotation + textHeightf * textOffsetY * cosRotationNeg;

                double x = AttribAlignmentPoint.X + xOffset;
                double y = AttribAlignmentPoint.Y + yOffset;

                // Z is taken unchanged from the alignment point, and a new point replaces the
                // previous start point.
                TextStartPoint = new Cad3DPoint(x, y, AttribAlignmentPoint.Z);
            }
        }

        /// <summary>
        /// Get MText entity
        /// </summary>
        public CadMText MultiText
        {
            get { return mMultiText; }
            set { mMultiText = value; }
        }

        /// <summary>
        /// Gets or sets the default text height.
        /// </summary>
        /// <value>The default text height.</value>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.MustHave, "AcDbText")]
        public double TextHeight
        {
            // Feeds the font scaling in CalculateTextPosition, so it must be set before
            // DefaultText to take effect there.
            get { return mDefalutTextHeight; }
            set { mDefalutTextHeight = value; }
        }
        /// <summary>
        /// Get insertion point for default text in DXF
        /// </summary>        
        [Cad3DPointAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbText", false)]
        public Cad3DPoint TextStartPoint
        {
            get { return mStartTextPoint; }
            set { mStartTextPoint = value; }
        }

        /// <summary>
        /// Gets or sets the thickness.
        /// </summary>
        /// <value>Thickness.</value>
        [CadDouble(CadEntityAttribute.Cad039, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public double Thickness
        {
            get { return double.IsNaN(thickness) ? (double)0 : thickness; }
            set { thickness = value; }
        }
        /// <summary>
        /// Gets or sets the oblique angle.
        /// </summary>
        /// <value>The oblique angle default value zero.</value>
        [CadDouble(CadEntityAttribute.Cad051, CadParameterType.Optional, "AcDbAttribute", HasDefaultValue = true)]
        public double ObliqueAngle
        {
            get { return double.IsNaN(obliqueAngle) ? (double)0 : obliqueAngle; }
            set { obliqueAngle = value; }
        }

        /// <summary>
        /// Gets or sets the default relative scale of text.
        /// </summary>
        /// <value>The relative scale.</value>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public double RelativeScale
        {
            // Unset (NaN) reads as 1, not 0, so an absent scale leaves text unscaled.
            get { return double.IsNaN(relativeScale) ? (double)1 : relativeScale; }
            set { relativeScale = value; }
        }

        /// <summary>
        /// Gets or sets attribute relative scale with default attendance
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDbAttribute", HasDefaultValue = true)]
        public double AttributeRelativeScale
        {
            // Unset (NaN) reads as 1, like RelativeScale.
            get { return double.IsNaN(attributeRelativeScale) ? (double)1 : attributeRelativeScale; }
            set { attributeRelativeScale = value; }
        }

        /// <summary>
        /// Gets or sets the text flags.
        /// </summary>
        /// <value>The text flags.</value>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public short TextFlags
        {
            // short.MinValue marks "not present" and reads as 0, so an unset value and an explicit
            // 0 look the same.
            get { return textFlags == short.MinValue ? (short)0 : textFlags; }
            set { textFlags = value; }
        }
        /// <summary>
        /// Gets or sets the horizontal justification.
        /// </summary>
        /// <value>The horizontal justification.</value>
        [CadShort(CadEntityAttribute.Cad072, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public short TextJustH
        {
            // CalculateTextPosition reads both this property and the raw field, so unset and 0 are
            // not always treated alike there.
            get { return textJustH == short.MinValue ? (short)0 : textJustH; }
            set { textJustH = value; }
        }
        /// <summary>
        /// Gets or sets the vertical justification.
        /// </summary>
        /// <value>The vertical justification.</value>
        [CadShort(CadEntityAttribute.Cad074, CadParameterType.Optional, "AcDbAttribute", HasDefaultValue = true)]
        public short TextJustV
        {
            // Unset reads as 0 here; the raw field keeps short.MinValue.
            get { return textJustV == short.MinValue ? (short)0 : textJustV; }
            set { textJustV = value; }
        }
        /// <summary>
        /// Gets or sets the Version of attribute subclass
        /// </summary>
        public short? Version
        {
            // Null is stored as short.MinValue, and that value reads back as null.
            get { return mVersion == short.MinValue ? (short?)null : mVersion; }
            set { mVersion = value.GetValueOrDefault(short.MinValue); }
        }

        /// <summary>
        /// Gets or sets the attribute string.
        /// </summary>
        public string AttributeString
        {
            get { return mAttributeString; }
            set { mAttributeString = value; }
        }

        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.ATTRIB;
        }

        internal override void Accept(ICadEntityVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Always reports that blocks can be resolved, whatever the dictionary or snap setting.
        /// </summary>
        internal override bool CanResolveBlocks(CadBlockDictionary blockDictionary, bool snapToBox)
        {
            return true;
        }

        internal override void TransformAlignmentPoint(Matrix4 matrix, CadInsertObject parentInsertObject)
        {
            // Only the alignment point is transformed here; TextStartPoint keeps its value.
            Point3D point = this.AttribAlignmentPoint._GetPoint3D();
            point._Multiply(matrix);
            // A new point replaces the old one, so callers holding the previous instance do not
            // see the change.
            this.AttribAlignmentPoint = new Cad3DPoint(point.X, point.Y, point.Z);
        }
    }
}
