using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>Pile</summary>
    [ComVisibleAttribute(false)]
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPile4X3 : IfcDeepFoundation4X3
    {
        private IfcPileTypeEnum4X3? _predefinedType;
        private IfcPileConstructionEnum4X3? _constructionType;

        /// <summary>PredefinedType attribute.</summary>

        [EntityAttribute]
        public IfcPileTypeEnum4X3? PredefinedType
        {
            get { return _predefinedType; }
            set { _predefinedType = value; }
        }

        /// <summary>ConstructionType attribute.</summary>

        [EntityAttribute]
        public IfcPileConstructionEnum4X3? ConstructionType
        {
            get { return _constructionType; }
            set { _constructionType = value; }
        }
    }
}
