using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcLShapeProfileDef4X3 : IfcParameterizedProfileDef4X3, IPlanarSpan, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
	{ 
		
#region Fields
double IPlanarSpan.GetStartX()
{
double depth = Depth.Value.Value;
	return depth;
}
double IPlanarSpan.GetStartY()
{
if(EdgeRadius != null)
{
double edgeRadius = EdgeRadius.Value.Value;
	return edgeRadius;
}
return 0;
}
double IPlanarSpan.GetEndX()
{
if(FilletRadius != null)
{
double filletRadius = FilletRadius.Value.Value;
	return filletRadius;
}
return 0;
}
double IPlanarSpan.GetEndY()
{
double thickness = Thickness.Value.Value;
	return thickness;
}
double IPlanarSpan.GetRadius()
{
if(Width != null)
{
double width = Width.Value.Value;
	return width;
}
return Depth.Value.Value;
}

 private IfcPositiveLengthMeasure4X3 depth;
 private IfcPositiveLengthMeasure4X3 width;
 private IfcPositiveLengthMeasure4X3 thickness;
 private IfcNonNegativeLengthMeasure4X3 filletRadius;
 private IfcNonNegativeLengthMeasure4X3 edgeRadius;
 private IfcPlaneAngleMeasure4X3 legSlope;
#endregion

#region Properties


/// <summary>
/// [ElementLength] Dimension of the angle, measured along the center-line of the IfcLShapeProfileDef.Thickness.
/// </summary>
[EntityAttributeAttribute]
                 public IfcPositiveLengthMeasure4X3 Depth
{
get { return depth; } 
set { depth = value; } 
               }

/// <summary>
/// [ElementLength] Dimension of the angle, measured along the center-line of the IfcLShapeProfileDef.Thickness.
/// </summary>
[EntityAttributeAttribute]
                 public IfcPositiveLengthMeasure4X3 Width
{
get { return width; } 
set { width = value; } 
               }

/// <summary>
/// [ElementLength] Thickness of the material forming the legs of the angle.
/// </summary>
[EntityAttributeAttribute]
                 public IfcPositiveLengthMeasure4X3 Thickness
{
get { return thickness; } 
set { thickness = value; } 
               }

/// <summary>
/// [ElementLength] Radius of the fillet used on the inner corner of the leg. If not specified, it defaults to an origional rounding of the final steel rolling process.
/// </summary>
[EntityAttributeAttribute]
                 public IfcNonNegativeLengthMeasure4X3 FilletRadius
{
get { return filletRadius; } 
set { filletRadius = value; } 
               }

/// <summary>
/// [ElementLength] Radius set at the shelf of the leg. If not specified, it defaults to an origional rounding of the final steel rolling process.
/// </summary>
[EntityAttributeAttribute]
                 public IfcNonNegativeLengthMeasure4X3 EdgeRadius
{
get { return edgeRadius; } 
set { edgeRadius = value; } 
               }

/// <summary>
/// [ElementComplexProperty] Slope of the centerline of the flange, given as plane angle.
/// </summary>
[EntityAttributeAttribute]
                 public IfcPlaneAngleMeasure4X3 LegSlope
{
get { return legSlope; } 
set { legSlope = value; } 
               }

#endregion



	}

}
