using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPhysicalComplexQuantity4 : IfcPhysicalQuantity4
    {
        #region Fields
        
        private IfcCollection<IfcPhysicalQuantity4> hasQuantities;
        
        private IfcLabel4 discrimination;
        
        private IfcLabel4 quality;
        
        private IfcLabel4 usage;
        #endregion
        
        #region Properties
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPhysicalQuantity4))]
        public IfcCollection<IfcPhysicalQuantity4> HasQuantities
        {
            get
            {
                return hasQuantities;
            }
            set
            {
                hasQuantities = value;
            }
        }
        
        [EntityAttribute]
        public IfcLabel4 Discrimination
        {
            get
            {
                return discrimination;
            }
            set
            {
                discrimination = value;
            }
        }
        
        [EntityAttribute]
        public IfcLabel4 Quality
        {
            get
            {
                return quality;
            }
            set
            {
                quality = value;
            }
        }
        
        [EntityAttribute]
        public IfcLabel4 Usage
        {
            get
            {
                return usage;
            }
            set
            {
                usage = value;
            }
        }
        #endregion
    }
}
