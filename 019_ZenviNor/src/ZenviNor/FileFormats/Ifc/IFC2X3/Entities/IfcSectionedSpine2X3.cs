namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using IfcProfileDef = ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProfileDef2X3;
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSectionedSpine2X3 : IfcGeometricRepresentationItem2X3, IIfcCollectionHolder, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcCompositeCurve2X3 SpineCurveInternal;
        private IfcCollection<IfcProfileDef> CrossSectionsInternal;
        private IfcCollection<IfcAxis2Placement3D2X3> CrossSectionPositionsInternal;
        IfcCollection<IGeometryEntity> IIfcCollectionHolder.GetItems() => CrossSections.Select(profile => (IGeometryEntity)(profile));
        IfcCollection<IIfcLinkedEntity> IIfcCollectionHolder.GetRelations() => CrossSectionPositions.Select(position => (IIfcLinkedEntity)(position));
        [EntityAttribute]
        public IfcCompositeCurve2X3 SpineCurve { get => SpineCurveInternal; set => SpineCurveInternal = value; }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProfileDef))]
        public IfcCollection<IfcProfileDef> CrossSections { get => CrossSectionsInternal; set => CrossSectionsInternal = value; }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcAxis2Placement3D2X3))]
        public IfcCollection<IfcAxis2Placement3D2X3> CrossSectionPositions { get => CrossSectionPositionsInternal; set => CrossSectionPositionsInternal = value; }
    }
}
