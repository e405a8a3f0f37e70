namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;
    using ZenviNor.ImageOptions;

    /// <summary>
    /// Indicates a request or order for construction or manufacturing resources.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProjectOrder4X3 : IfcControl4X3
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProjectOrderTypeEnum4X3> predefinedType;

        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 status;

        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 longDescription;

        /// <summary>
        /// Provides an enumerator to specify the basic nature of the project order.
        /// </summary>
        [EntityAttributeAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProjectOrderTypeEnum4X3> PredefinedType
        {
            get
            {
                return predefinedType;
            }

            set
            {
                predefinedType = value;
            }
        }

        /// <summary>
        /// The current status of the project order.
        /// </summary>
        [EntityAttributeAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Status
        {
            get
            {
                return status;
            }

            set
            {
                status = value;
            }
        }

        /// <summary>
        /// A longer description of the project order.
        /// </summary>
        [EntityAttributeAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 LongDescription
        {
            get
            {
                return longDescription;
            }

            set
            {
                longDescription = value;
            }
        }
    }
}
