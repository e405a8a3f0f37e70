namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>An <code>IfcSpatialStructureElement</code> defines a spatial breakdown of the project. These elements being collected include the building, and the site.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcSpatialStructureElement4 : IfcSpatialElement4
    {
        private System.Nullable<IfcElementCompositionEnum4> m_compositionType;
        
        [EntityAttribute]
        public System.Nullable<IfcElementCompositionEnum4> CompositionType
        {
            get
            {
                return this.m_compositionType;
            }
            set
            {
                this.m_compositionType = value;
            }
        }
    }
}
