namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Dynamic;
    using System.Linq.Expressions;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFlowInstrumentType4X3 : IfcDistributionControlElementType4X3
    {
            private IfcFlowInstrumentTypeEnum4X3? _predefinedType;

        /// <summary>
        ///  PredefinedType : optional  : IfcFlowInstrumentTypeEnum
        /// </summary>
        [EntityAttribute]
        public IfcFlowInstrumentTypeEnum4X3? PredefinedType
        {
            get
            {
                return _predefinedType;
            }

            set
            {
                _predefinedType = value;
            }
        }
    }
}
