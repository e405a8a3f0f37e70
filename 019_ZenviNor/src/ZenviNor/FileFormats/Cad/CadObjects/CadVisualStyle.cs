/*
 * Holds the settings of a visual style object in a CAD drawing as typed properties. Each property
 * has an attribute that pairs it with a group code constant, a value kind and the subclass name
 * "AcDbVisualStyle", and every one of them is marked MustHave. VisualStyleParameters is a separate
 * list of group-code and parameter pairs that starts empty. The constructor sets the VISUALSTYLE
 * type name and GetObjectType reports VISUALSTYLE. Accept passes the object to a visitor, so
 * callers can process it without checking its type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// Visual Style dxf entity object class
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadVisualStyle : CadBaseObject
    {
        /// <summary>
        /// Gets or sets dxf entity parameters
        /// </summary>
        public List<KeyValuePair<CadEntityAttribute, CadParameter>> VisualStyleParameters { get; set; } =
            new List<KeyValuePair<CadEntityAttribute, CadParameter>>();

        /// <summary>
        /// On every property here, the attribute kind matches the C# type: CadBool for bool,
        /// CadString for string, CadShort for short, CadInt for int and CadDouble for double. Keep
        /// the two in step when a property's type changes.
        /// </summary>
        [CadBool(CadEntityAttribute.Cad291, CadParameterType.MustHave, "AcDbVisualStyle")]
        public bool InternalUseOnlyFlag { get; set; }

        /// <summary>
        /// Description is the only string property and stays null until it is assigned.
        /// </summary>
        [CadString(CadEntityAttribute.Cad002, CadParameterType.MustHave, "AcDbVisualStyle")]
        public string Description { get; set; }

        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short Type { get; set; }

        [CadShort(CadEntityAttribute.Cad071, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short FaceLightingModel { get; set; }

        [CadShort(CadEntityAttribute.Cad072, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short FaceLightingQuality { get; set; }

        [CadShort(CadEntityAttribute.Cad073, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short FaceColorMode { get; set; }

        [CadInt(CadEntityAttribute.Cad090, CadParameterType.MustHave, "AcDbVisualStyle")]
        public int FaceModifiers { get; set; }

        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.MustHave, "AcDbVisualStyle")]
        public double FaceOpacityLevel { get; set; }

        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.MustHave, "AcDbVisualStyle")]
        public double FaceSpecularLevel { get; set; }

        [CadShort(CadEntityAttribute.Cad062, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short Color1 { get; set; }

        [CadShort(CadEntityAttribute.Cad063, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short Color2 { get; set; }

        /// <summary>
        /// FaceStyleMonoColor is an int with a CadInt attribute, unlike the short Color1 and Color2
        /// next to it, so its stored width differs from the other colour fields.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad421, CadParameterType.MustHave, "AcDbVisualStyle")]
        public int FaceStyleMonoColor { get; set; }

        [CadShort(CadEntityAttribute.Cad074, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeStyleModel { get; set; }

        [CadInt(CadEntityAttribute.Cad091, CadParameterType.MustHave, "AcDbVisualStyle")]
        public int EdgeStyle { get; set; }

        [CadShort(CadEntityAttribute.Cad064, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeIntersectionColor { get; set; }

        [CadShort(CadEntityAttribute.Cad065, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeObscuredColor { get; set; }

        [CadShort(CadEntityAttribute.Cad075, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeObscuredLinetype { get; set; }

        /// <summary>
        /// Group code constants do not follow property order. This linetype uses Cad175 while
        /// EdgeObscuredLinetype above uses Cad075, so check the constant when copying a property
        /// block.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad175, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeIntersectionLinetype { get; set; }

        [CadDouble(CadEntityAttribute.Cad042, CadParameterType.MustHave, "AcDbVisualStyle")]
        public double EdgeCreaseAngle { get; set; }

        [CadInt(CadEntityAttribute.Cad092, CadParameterType.MustHave, "AcDbVisualStyle")]
        public int EdgeModifiers { get; set; }

        [CadShort(CadEntityAttribute.Cad066, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeColor { get; set; }

        [CadDouble(CadEntityAttribute.Cad043, CadParameterType.MustHave, "AcDbVisualStyle")]
        public double EdgeOpacityLevel { get; set; }

        [CadShort(CadEntityAttribute.Cad076, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeWidth { get; set; }

        [CadShort(CadEntityAttribute.Cad077, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeOverhang { get; set; }

        [CadShort(CadEntityAttribute.Cad078, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeJitter { get; set; }

        [CadShort(CadEntityAttribute.Cad067, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeSilhouetteColor { get; set; }

        [CadShort(CadEntityAttribute.Cad079, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeSilhouetteWidth { get; set; }

        [CadShort(CadEntityAttribute.Cad170, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeHaloGap { get; set; }

        [CadShort(CadEntityAttribute.Cad171, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeIsolinesNumber { get; set; }

        /// <summary>
        /// Bool properties default to false and numeric ones to zero, so an object that was never
        /// filled in still has a value for each MustHave field.
        /// </summary>
        [CadBool(CadEntityAttribute.Cad290, CadParameterType.MustHave, "AcDbVisualStyle")]
        public bool EdgeHidePrecisionFlag { get; set; }

        [CadShort(CadEntityAttribute.Cad174, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short EdgeStyleApplyFlag { get; set; }

        [CadInt(CadEntityAttribute.Cad093, CadParameterType.MustHave, "AcDbVisualStyle")]
        public int DisplayStyleDisplaySettings { get; set; }

        [CadDouble(CadEntityAttribute.Cad044, CadParameterType.MustHave, "AcDbVisualStyle")]
        public double Brightness { get; set; }

        [CadShort(CadEntityAttribute.Cad173, CadParameterType.MustHave, "AcDbVisualStyle")]
        public short ShadowType { get; set; }


        /// <summary>
        /// Reports VISUALSTYLE as the object type, which matches the type name the constructor
        /// sets.
        /// </summary>
        [SpecialName]
        internal override AcDbObjectType GetObjectType() =>
            AcDbObjectType.VISUALSTYLE;

        /// <summary>
        /// Double dispatch: passing this with its static type CadVisualStyle selects the visitor's
        /// Visit overload for visual styles.
        /// </summary>
        internal override void Accept(ICadEntityVisitor visitor) => visitor.Visit(this);


        /// <summary>
        /// Sets the VISUALSTYLE type name as soon as the object is created, before any property is
        /// filled in.
        /// </summary>
        public CadVisualStyle() => SetObjectTypeName(CadObjectTypeName.VISUALSTYLE);
    }
}
