using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCrewResourceType4X3 : IfcConstructionResourceType4X3
    {
        #region Implementation of IfcCrewResourceType

        IfcCrewResourceTypeEnum4X3? predefinedType;
		[EntityAttribute]
        public IfcCrewResourceTypeEnum4X3? PredefinedType
        {
			get => predefinedType;
			set => predefinedType = value;
		}
        #endregion
    }
}
