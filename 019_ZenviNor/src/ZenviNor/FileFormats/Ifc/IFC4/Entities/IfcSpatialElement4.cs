namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>An IfcSpatialElement is a physical or conceptual element in space.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcSpatialElement4 : IfcProduct4
    {
        private IfcLabel4 m_longName;
        
        [EntityAttribute]
        public IfcLabel4 LongName
        {
            get
            {
                return this.m_longName;
            }
            set
            {
                this.m_longName = value;
            }
        }
        
        private bool IsContainingRelation(IfcRelContainedInSpatialStructure4 relcontainedinstructure)
        {
            if (((object)relcontainedinstructure.RelatingStructure != null))
            {
                return relcontainedinstructure.RelatingStructure.Equals(this);
            }
            return false;
        }
        
        private bool IsServicingRelation(IfcRelServicesBuildings4 relservicesbuildings)
        {
            if ((relservicesbuildings.RelatedBuildings != null))
            {
                return relservicesbuildings.RelatedBuildings.Contains(this);
            }
            return false;
        }
        
        private bool IsReferencingRelation(IfcRelReferencedInSpatialStructure4 relreferencedin)
        {
            if (((object)relreferencedin.RelatingStructure != null))
            {
                return relreferencedin.RelatingStructure.Equals(this);
            }
            return false;
        }
    }
}
