namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    /// <summary>
    /// IFC4X3 entity that is represented by IfcPavementType.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcPavementType4X3 : IfcBuiltElementType4X3
    {
        private System.Nullable<IfcPavementTypeEnum4X3> predefinedType;

        /// <summary>
        /// Gets or sets the PredefinedType property value.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcPavementTypeEnum4X3> PredefinedType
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
