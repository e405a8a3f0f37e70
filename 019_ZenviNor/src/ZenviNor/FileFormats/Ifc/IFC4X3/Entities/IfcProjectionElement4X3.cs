namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;
    using ZenviNor.ImageOptions;

    /// <summary>
    /// The projection element describes a volumetric element added to another element.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProjectionElement4X3 : IfcFeatureElementAddition4X3
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProjectionElementTypeEnum4X3> predefinedType;

        /// <summary>
        /// Identifies the predefined type of the projection element.
        /// </summary>
        [EntityAttributeAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProjectionElementTypeEnum4X3> PredefinedType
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
    }
}
