namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    /// <summary>
    /// IFC4X3 entity that is represented by IfcPermit.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcPermit4X3 : IfcControl4X3
    {
        private System.Nullable<IfcPermitTypeEnum4X3> predefinedType;

        private IfcLabel4X3 status;

        private IfcText4X3 longDescription;

        /// <summary>
        /// Gets or sets the PredefinedType property value.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcPermitTypeEnum4X3> PredefinedType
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
        
        /// <summary>
        /// Gets or sets the Status property value.
        /// </summary>
        [EntityAttribute]
        public IfcLabel4X3 Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the LongDescription property value.
        /// </summary>
        [EntityAttribute]
        public IfcText4X3 LongDescription
        {
            get
            {
                return this.longDescription;
            }
            set
            {
                this.longDescription = value;
            }
        }
    }
}
