using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFCModel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    ///<summary>
    /// Diagram https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcUShapeProfileDef.htm
    ///</summary>   
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcUShapeProfileDef4X3 : IfcParameterizedProfileDef4X3, IBounds, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
    { 

        /// <summary> 
        /// Gets or sets the Depth. 
        /// </summary> 
        /// <value> 
        /// The Depth. 
        /// </value> 
        [EntityAttribute] 
        public IfcPositiveLengthMeasure4X3 Depth { get ; set; }
        /// <summary> 
        /// Gets or sets the FlangeWidth. 
        /// </summary> 
        /// <value> 
        /// The FlangeWidth. 
        /// </value> 
        [EntityAttribute] 
        public IfcPositiveLengthMeasure4X3 FlangeWidth { get ; set; }
        /// <summary> 
        /// Gets or sets the WebThickness. 
        /// </summary> 
        /// <value> 
        /// The WebThickness. 
        /// </value> 
        [EntityAttribute] 
        public IfcPositiveLengthMeasure4X3 WebThickness { get ; set; }
        /// <summary> 
        /// Gets or sets the FlangeThickness. 
        /// </summary> 
        /// <value> 
        /// The FlangeThickness. 
        /// </value> 
        [EntityAttribute] 
        public IfcPositiveLengthMeasure4X3 FlangeThickness { get ; set; }
        /// <summary> 
        /// Gets or sets the FilletRadius. 
        /// </summary> 
        /// <value> 
        /// The FilletRadius. 
        /// </value> 
        [EntityAttribute] 
        public IfcNonNegativeLengthMeasure4X3 FilletRadius { get ; set; }
        /// <summary> 
        /// Gets or sets the EdgeRadius. 
        /// </summary> 
        /// <value> 
        /// The EdgeRadius. 
        /// </value> 
        [EntityAttribute] 
        public IfcNonNegativeLengthMeasure4X3 EdgeRadius { get ; set; }
        /// <summary> 
        /// Gets or sets the FlangeSlope. 
        /// </summary> 
        /// <value> 
        /// The FlangeSlope. 
        /// </value> 
        [EntityAttribute] 
        public IfcPlaneAngleMeasure4X3 FlangeSlope { get ; set; }
        double IBounds.GetMinX()
        { 
            return Depth.Value.Value;
        }
        double IBounds.GetMinY()
        { 
            return FlangeWidth.Value.Value;
        }
        double IBounds.GetMaxX()
        { 
            return WebThickness.Value.Value;
        }
        double IBounds.GetMaxY()
        { 
            return FlangeThickness.Value.Value;
        }
        double IBounds.GetWidth()
        { 
            return (FilletRadius != null ? FilletRadius.Value.Value : 0d);
        }
        double IBounds.GetDepth()
        { 
            return (FlangeSlope != null ? FlangeSlope.Value : 0d);
        }
        double IBounds.GetHeight()
        { 
            return (EdgeRadius != null ? EdgeRadius.Value.Value : 0d);
        }
    } 
}
