using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPileType4 : IfcBuildingElementType4
    {
        #region Fields
        
        private IfcPileTypeEnum4? predefinedType;
        #endregion
        
        #region Properties
        [EntityAttribute]
        public IfcPileTypeEnum4? PredefinedType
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
        #endregion
    }
}
