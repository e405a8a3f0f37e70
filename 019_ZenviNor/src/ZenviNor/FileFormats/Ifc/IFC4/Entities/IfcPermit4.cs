using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPermit4 : IfcControl4
    {
        #region Fields
        
        private IfcPermitTypeEnum4? predefinedType;
        
        private IfcLabel4 status;
        
        private IfcText4 longDescription;
        #endregion
        
        #region Properties
        [EntityAttribute]
        public IfcPermitTypeEnum4? PredefinedType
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
        public IfcLabel4 Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }
        
        [EntityAttribute]
        public IfcText4 LongDescription
        {
            get
            {
                return longDescription;
            }
            set
            {
                longDescription = value;
            }
        }
        #endregion
    }
}
