/*
 * Holds one attribute definition entity of a CAD drawing: its tag, prompt and default text,
 * insertion and alignment points, text height, style and the optional text layout settings.
 * Properties carry attributes that tie each value to a group code, a subclass marker and a
 * MustHave or Optional status. Optional values live in internal fields that start at a sentinel,
 * short.MinValue or NaN, meaning "not read", and their getters swap the sentinel for a fixed
 * default, so callers never see it. The entity reports ATTDEF as both its type name and object
 * type, hands itself to a visitor, copies itself shallowly, and moves its two alignment points by
 * a matrix.
 */
using System;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.AttEntities
{
    /// <summary>
    /// Stores attribute definition
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadAttDef : CadXrecordObject, ICloneable
    {
        /// <summary>
        /// A null here means no style was read, and StyleName then reports CadCommon.STANDARD_STYLE
        /// instead of null.
        /// </summary>
        internal string StyleNameValue;
        private CadMText multiText;
        private string defaultString;
        private Cad3DPoint firstAlignment;
        private short flags;
        private string id;
        private string promptString;
        private Cad3DPoint secondAlignment;
        private double textHeight;
        /// <summary>
        /// The four double fields start at NaN, which marks a value that was never set, and each
        /// getter tests double.IsNaN to choose its default; storing NaN through a setter makes the
        /// value read as unset again.
        /// </summary>
        internal double ThicknessValue = double.NaN;
        internal double RotationAngleValue = double.NaN;
        internal double ScaleXValue = double.NaN;
        internal double ObliqueAngleValue = double.NaN;
        /// <summary>
        /// The short fields use short.MinValue as their unset mark, so a real value of -32768
        /// cannot be stored, because it reads back as the default 0.
        /// </summary>
        internal short GenerationFlagValue = short.MinValue;
        internal short HorizontalAlignmentValue = short.MinValue;
        internal short FieldLengthValue = short.MinValue;
        internal short VerticalJustificationValue = short.MinValue;
        internal short LockPositionFlagValue = short.MinValue;
        /// <summary>
        /// VersionNumber uses the same sentinel but exposes it as null instead of a default.
        /// </summary>
        private short versionNumber = short.MinValue;

        /// <summary>
        /// Both alignment points start as fresh points, so readers and ApplyTransform find objects
        /// even when the source gave no coordinates.
        /// </summary>
        public CadAttDef()
        {
            this.FirstAlignment = new Cad3DPoint();
            this.SecondAlignment = new Cad3DPoint();
        }

        public override CadEntityTypeName TypeName
        {
            get { return CadEntityTypeName.ATTDEF; }
        }

        [Cad3DPointAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, CadParameterType.Optional, "AcDbText", false)]
        public override Cad3DPoint ExtrusionDirection
        {
            get { return base.ExtrusionDirection; }
            set { base.ExtrusionDirection = value; }
        }

        public CadMText MultiText
        {
            get { return this.multiText; }
            set { this.multiText = value; }
        }

        /// <summary>
        /// A null assignment stores short.MinValue and reads back as null; assigning -32768
        /// directly also reads back as null, for example VersionNumber = -32768 followed by a read
        /// returns null.
        /// </summary>
        public short? VersionNumber
        {
            get { return this.versionNumber == short.MinValue ? (short?)null : this.versionNumber; }
            set { this.versionNumber = value.GetValueOrDefault(short.MinValue); }
        }

        [CadShort(CadEntityAttribute.Cad280, CadParameterType.Optional, "AcDbAttributeDefinition", HasDefaultValue = true)]
        public short LockPositionFlag
        {
            // The getters of LockPositionFlag, FieldLength, GenerationFlag, HorizontalAlignment
            // and VerticalJustification all map an unset field to 0, which is what their
            // HasDefaultValue attribute refers to.
            get { return this.LockPositionFlagValue == short.MinValue ? (short)0 : this.LockPositionFlagValue; }
            set { this.LockPositionFlagValue = value; }
        }

        [CadStringAttribute(CadEntityAttribute.Cad001, CadParameterType.MustHave, "AcDbText")]
        public string DefaultString
        {
            get { return this.defaultString; }
            set { this.defaultString = value; }
        }

        [CadShort(CadEntityAttribute.Cad073, CadParameterType.Optional, "AcDbAttributeDefinition", HasDefaultValue = true)]
        public short FieldLength
        {
            get { return this.FieldLengthValue == short.MinValue ? (short)0 : this.FieldLengthValue; }
            set { this.FieldLengthValue = value; }
        }

        [Cad3DPointAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbText", false)]
        public Cad3DPoint FirstAlignment
        {
            get { return this.firstAlignment; }
            set { this.firstAlignment = value; }
        }

        /// <summary>
        /// Flags, Id, PromptString, DefaultString, FirstAlignment and TextHeight are marked
        /// MustHave and have no sentinel, so they read back whatever was assigned, including null
        /// or 0.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbAttributeDefinition")]
        public short Flags
        {
            get { return this.flags; }
            set { this.flags = value; }
        }

        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public short GenerationFlag
        {
            get { return this.GenerationFlagValue == short.MinValue ? (short)0 : this.GenerationFlagValue; }
            set { this.GenerationFlagValue = value; }
        }

        [CadShort(CadEntityAttribute.Cad072, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public short HorizontalAlignment
        {
            get { return this.HorizontalAlignmentValue == short.MinValue ? (short)0 : this.HorizontalAlignmentValue; }
            set { this.HorizontalAlignmentValue = value; }
        }

        [CadStringAttribute(CadEntityAttribute.Cad002, CadParameterType.MustHave, "AcDbAttributeDefinition")]
        public override string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        [CadDouble(CadEntityAttribute.Cad051, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public double ObliqueAngle
        {
            get { return double.IsNaN(this.ObliqueAngleValue) ? 0.0 : this.ObliqueAngleValue; }
            set { this.ObliqueAngleValue = value; }
        }

        [CadStringAttribute(CadEntityAttribute.Cad003, CadParameterType.MustHave, "AcDbAttributeDefinition")]
        public string PromptString
        {
            get { return this.promptString; }
            set { this.promptString = value; }
        }

        [CadDouble(CadEntityAttribute.Cad050, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public double RotationAngle
        {
            get { return double.IsNaN(this.RotationAngleValue) ? 0.0 : this.RotationAngleValue; }
            set { this.RotationAngleValue = value; }
        }

        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public double ScaleX
        {
            // ScaleX is the only numeric property whose default is not zero: an unset width factor
            // reads as 1.0, so text with no scale given keeps its normal width.
            get { return double.IsNaN(this.ScaleXValue) ? 1.0 : this.ScaleXValue; }
            set { this.ScaleXValue = value; }
        }

        [Cad3DPointAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadParameterType.Optional, "AcDbText", false)]
        public Cad3DPoint SecondAlignment
        {
            get { return this.secondAlignment; }
            set { this.secondAlignment = value; }
        }

        [CadStringAttribute(CadEntityAttribute.Cad007, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public string StyleName
        {
            // An empty string counts as set, since only null falls back to the standard style.
            get { return this.StyleNameValue != null ? this.StyleNameValue : CadCommon.STANDARD_STYLE; }
            set { this.StyleNameValue = value; }
        }

        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.MustHave, "AcDbText")]
        public double TextHeight
        {
            get { return this.textHeight; }
            set { this.textHeight = value; }
        }

        [CadDouble(CadEntityAttribute.Cad039, CadParameterType.Optional, "AcDbText", HasDefaultValue = true)]
        public double Thickness
        {
            get { return double.IsNaN(this.ThicknessValue) ? 0.0 : this.ThicknessValue; }
            set { this.ThicknessValue = value; }
        }

        [CadShort(CadEntityAttribute.Cad074, CadParameterType.Optional, "AcDbAttributeDefinition", HasDefaultValue = true)]
        public short VerticalJustification
        {
            get { return this.VerticalJustificationValue == short.MinValue ? (short)0 : this.VerticalJustificationValue; }
            set { this.VerticalJustificationValue = value; }
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal override AcDbObjectType ObjectType()
        {
            return AcDbObjectType.ATTDEF;
        }

        /// <summary>
        /// MemberwiseClone copies the fields one by one, so the copy shares any reference-type
        /// field values, such as MultiText and the alignment points, with the source.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        internal override void Accept(ICadEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
        /// <summary>
        /// An attribute definition accepts any block dictionary on any attempt, since it returns
        /// true without looking at its arguments.
        /// </summary>
        internal override bool IsValidFor(CadBlockDictionary blocks, bool firstAttempt)
        {
            return true;
        }
        /// <summary>
        /// Only the two alignment points change; height, rotation, scale and extrusion keep their
        /// values.
        /// </summary>
        internal override void ApplyTransform(Matrix4 transformMatrix, CadInsertObject insert)
        {
            // Each point goes through the same steps: foex yields a Point3D, gjmq is called on it
            // with the matrix, and its X, Y and Z build a new Cad3DPoint.
            Point3D p1 = this.FirstAlignment.foex();
            p1.gjmq(transformMatrix);
            // Assigning a new Cad3DPoint replaces the field rather than editing the old point, so
            // a clone that still holds the old point keeps its coordinates.
            this.FirstAlignment = new Cad3DPoint(p1.X, p1.Y, p1.Z);

            Point3D p2 = this.SecondAlignment.foex();
            p2.gjmq(transformMatrix);
            this.SecondAlignment = new Cad3DPoint(p2.X, p2.Y, p2.Z);
        }
    }
}
