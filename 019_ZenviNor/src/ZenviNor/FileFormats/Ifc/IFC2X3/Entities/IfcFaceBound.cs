using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// An IfcFaceBound is the specification of a closed boundary (or profile) that defines a bound of a face.
    /// </summary>
    /// <remarks>
    /// IFC definition: 'IfcFaceBound;' 'ENTITY IfcFaceBound  SUPERTYPE OF(ONEOF(IfcFaceOuterBound))   SUBTYPE OF (IfcTopologicalRepresentationItem);   Bound : IfcLoop;   Orientation : BOOLEAN; END_ENTITY;'
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFaceBound : IfcTopologicalRepresentationItem, IFaceBound, ITopologicalRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
    {
        #region Explicit attribute fields
        private IfcLoop mBound;
        private bool mOrientation;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        public IfcLoop Bound {
            get { return mBound; }
            set { mBound = value; }
        }
        
        [PropertyAttribute]
        public bool Orientation {
            get { return mOrientation; }
            set { mOrientation = value; }
        }
        #endregion
        
        #region IFaceBound implementation
        ILoop IFaceBound.__Bound() { return Bound; }
        
        #endregion
    }
}
