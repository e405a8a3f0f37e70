using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>IfcRepresentationMap provides a means to define a geometric representation once, and use it in representation several times, through the use of geometric representation maps. A geometric representation map has a geometric representation as its "target" and an axis placement as its "origin."</para>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRepresentationMap: IfcEntityBase, IIfcRepresentationMap, IIfcEntity, IDrawingEntity
    {
        private IfcAxis2Placement _MappingOrigin;
        private IfcRepresentation _MappedRepresentation;
        [EntityAttribute]
        public IfcAxis2Placement MappingOrigin {get { return _MappingOrigin;  } set {  _MappingOrigin = value;} }
        [EntityAttribute]
        public IfcRepresentation MappedRepresentation {get { return _MappedRepresentation;  } set {  _MappedRepresentation = value;} }

        

        #region Explicit or Derived Attribute Semantics

        
        IIfcSelect IIfcRepresentationMap.GetMappingOrigin()
        {
            return MappingOrigin;
        }
        IIfcRepresentation IIfcRepresentationMap.GetMappedRepresentation()
        {
            return MappedRepresentation;
        }
        #endregion
        #region Inverse Attribute Semantics

        private bool __IsCorrectMapping(IfcShapeAspect x) => (x.PartOfProductDefinitionShape != null && x.PartOfProductDefinitionShape.Equals(this));
        private bool __IsCorrectSource(IfcMappedItem x) => (x.MappingSource != null && x.MappingSource.Equals(this));    
        #endregion
    }
    
}
