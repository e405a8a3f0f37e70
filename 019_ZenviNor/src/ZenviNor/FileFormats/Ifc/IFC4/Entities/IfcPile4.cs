using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPile4 : IfcBuildingElement4
    {
        #region Fields
        
        private IfcPileTypeEnum4? predefinedType;
        
        private IfcPileConstructionEnum4? constructionType;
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
        
        [EntityAttribute]
        public IfcPileConstructionEnum4? ConstructionType
        {
            get
            {
                return constructionType;
            }
            set
            {
                constructionType = value;
            }
        }
        #endregion
    }
}
