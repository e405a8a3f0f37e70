namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using SmsURsAZZ0p1vqgpTXq;
using SmsURsAZZ0p1vqgpTXq.Attributes;
using SmsURsAZZ0p1vqgpTXq.Collections.Generic;

using System.Linq.Expressions;
using System.Xml.Serialization;

///<summary>
/// Entity IfcTShapeProfileDef definition.
///</summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTShapeProfileDef : IfcParameterizedProfileDef, SmsURsAZZ0p1vqgpTXq.uur, SmsURsAZZ0p1vqgpTXq.mrx, SmsURsAZZ0p1vqgpTXq.ccn, SmsURsAZZ0p1vqgpTXq.IIfcEntity, SmsURsAZZ0p1vqgpTXq.IDrawingEntity
{
    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure Depth { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure FlangeWidth { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure WebThickness { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure FlangeThickness { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure FilletRadius { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure FlangeEdgeRadius { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure WebEdgeRadius { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPlaneAngleMeasure WebSlope { get; set; }

    [SmsURsAZZ0p1vqgpTXq.Attributes.zkb]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPlaneAngleMeasure FlangeSlope { get; set; }

    double SmsURsAZZ0p1vqgpTXq.uur.__n6f6e34b19ce899051fe06880()
    {
        return this.Depth.Value.Value;
    }

    double SmsURsAZZ0p1vqgpTXq.uur.__n6998e4a4d1caa8957c893573()
    {
        return this.FlangeWidth.Value.Value;
    }

    double SmsURsAZZ0p1vqgpTXq.uur.__n31b62878053de46ebf54d2f8()
    {
        return this.WebThickness.Value.Value;
    }

    double SmsURsAZZ0p1vqgpTXq.uur.__nea37f199027b10cbd10ad456()
    {
        return this.FlangeThickness.Value.Value;
    }

    double SmsURsAZZ0p1vqgpTXq.uur.__n4e05a782a3bfcfa0d35c32b1()
    {
        return (this.FilletRadius != null) ? this.FilletRadius.Value.Value : 0.0;
    }

    double SmsURsAZZ0p1vqgpTXq.uur.__n9a265d7252e2f277e2ec0aad()
    {
        return (this.FlangeEdgeRadius != null) ? this.FlangeEdgeRadius.Value.Value : 0.0;
    }

    double SmsURsAZZ0p1vqgpTXq.uur.__n0fe96378a5efd0b79117fc2c()
    {
        return (this.WebEdgeRadius != null) ? this.WebEdgeRadius.Value.Value : 0.0;
    }

    double SmsURsAZZ0p1vqgpTXq.uur.__n16dc135c2d890fd33e4209d3()
    {
        return (this.FlangeSlope != null) ? this.FlangeSlope.Value : 0.0;
    }

    double SmsURsAZZ0p1vqgpTXq.uur.__na9ca36a21fc4aa2f4abdbf5c()
    {
        return (this.WebSlope != null) ? this.WebSlope.Value : 0.0;
    }
}
