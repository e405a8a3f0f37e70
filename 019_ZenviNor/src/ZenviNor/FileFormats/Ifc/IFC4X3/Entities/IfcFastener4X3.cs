namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Dynamic;
    using System.Linq.Expressions;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFastener4X3 : IfcElementComponent4X3
    {
            private IfcFastenerTypeEnum4X3? _predefinedType;

        /// <summary>
        ///  PredefinedType : optional  : IfcFastenerTypeEnum
        /// </summary>
        [EntityAttribute]
        public IfcFastenerTypeEnum4X3? PredefinedType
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
