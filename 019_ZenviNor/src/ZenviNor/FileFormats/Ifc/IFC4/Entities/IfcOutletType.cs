namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Reader;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Writer;
    using System.CodeDom.Compiler;

    /// <summary>
    /// IfcOutletType
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcOutletType : IfcFlowTerminalType
    {
        private IfcOutletTypeEnum? predefinedType;

        [IfcEntityMemberAttribute]
        public IfcOutletTypeEnum? PredefinedType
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
