using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcPhysicalSimpleQuantity4 : IfcPhysicalQuantity4
    {
        #region Fields
        
        private IfcNamedUnit4 unit;
        #endregion
        
        #region Properties
        [EntityAttribute]
        public IfcNamedUnit4 Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }
        }
        #endregion
    }
}
