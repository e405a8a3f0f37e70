using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IfcExtrudedAreaSolid is a subtype of IfcSweptAreaSolid in which the directrix or axis of sweep is the line defined by the extrudedDirection attribute.
    /// </summary>
    /// <remarks>
    /// IFC definition: 'IfcExtrudedAreaSolid;' 'ENTITY IfcExtrudedAreaSolid  SUBTYPE OF IfcSweptAreaSolid;   ExtrudedDirection:   IfcDirection;   Depth:   IfcPositiveLengthMeasure; END_ENTITY;'
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcExtrudedAreaSolid : IfcSweptAreaSolid, IExtrudedAreaSolid, ISweptAreaSolid, ISolidModel, IGeometricRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
    {
        #region Explicit attribute fields
        private IfcDirection mExtrudedDirection;
        private IfcPositiveLengthMeasure mDepth;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        public IfcDirection ExtrudedDirection {
            get { return mExtrudedDirection; }
            set { mExtrudedDirection = value; }
        }
        
        [PropertyAttribute]
        public IfcPositiveLengthMeasure Depth {
            get { return mDepth; }
            set { mDepth = value; }
        }
        #endregion
        
        #region IExtrudedAreaSolid implementation
        IDirection IExtrudedAreaSolid.__ExtrudedDirection() { return ExtrudedDirection; }
        double IExtrudedAreaSolid.__Depth() { return Depth.Value.Value; }
        
        #endregion
        
    }
}
