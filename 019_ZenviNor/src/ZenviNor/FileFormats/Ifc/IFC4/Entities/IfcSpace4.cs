namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>An area or volume bounded actually or theoretically.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSpace4 : IfcSpatialStructureElement4
    {
        private System.Nullable<IfcSpaceTypeEnum4> m_preDefinedType;
        
        private IfcLengthMeasure4 m_elevationWithFlooring;
        
        [EntityAttribute]
        public System.Nullable<IfcSpaceTypeEnum4> PredefinedType
        {
            get
            {
                return this.m_preDefinedType;
            }
            set
            {
                this.m_preDefinedType = value;
            }
        }
        
        [EntityAttribute]
        public IfcLengthMeasure4 ElevationWithFlooring
        {
            get
            {
                return this.m_elevationWithFlooring;
            }
            set
            {
                this.m_elevationWithFlooring = value;
            }
        }
        
        private bool IsCoveringRelation(IfcRelCoversSpaces4 relcoversspace)
        {
            if (((object)relcoversspace.RelatingSpace != null))
            {
                return relcoversspace.RelatingSpace.Equals(this);
            }
            return false;
        }
        
        private bool IsBoundaryRelation(IfcRelSpaceBoundary4 relspacesooundary)
        {
            if ((relspacesooundary.RelatingSpace != null))
            {
                return relspacesooundary.RelatingSpace.Equals(this);
            }
            return false;
        }
    }
}
