namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Model;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    
    
    /// <remarks>
    /// HISTORY : New entity in IFC Release 1.0.
    /// </remarks>
    /// <definition>
    /// A railing building element is an infill element that is used to communicate the third dimensional form and to function as a handrail or barrier.
    /// .
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRailing : IfcBuildingElement
    {
        
        private System.Nullable<IfcRailingTypeEnum> predefinedType;

        /// <summary>
        /// Predefined generic type for a Railing that is specified in an enumeration. There may be a property set given specifically for the predefined types.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcRailingTypeEnum> PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
