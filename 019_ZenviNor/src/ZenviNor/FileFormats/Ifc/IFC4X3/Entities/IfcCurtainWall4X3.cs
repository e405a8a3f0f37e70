using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurtainWall4X3 : IfcBuiltElement4X3
    {
        #region Implementation of IfcCurtainWall

        IfcCurtainWallTypeEnum4X3? predefinedType;
		[EntityAttribute]
        public IfcCurtainWallTypeEnum4X3? PredefinedType
        {
			get => predefinedType;
			set => predefinedType = value;
		}
        #endregion
    }
}
