using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPersonAndOrganization4 : IfcEntityBase
    {
        #region Fields
        
        private IfcPerson4 thePerson;
        
        private IfcOrganization4 theOrganization;
        
        private IfcCollection<IfcActorRole4> roles;
        #endregion
        
        #region Properties
        [EntityAttribute]
        public IfcPerson4 ThePerson
        {
            get
            {
                return thePerson;
            }
            set
            {
                thePerson = value;
            }
        }
        
        [EntityAttribute]
        public IfcOrganization4 TheOrganization
        {
            get
            {
                return theOrganization;
            }
            set
            {
                theOrganization = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcActorRole4))]
        public IfcCollection<IfcActorRole4> Roles
        {
            get
            {
                return roles;
            }
            set
            {
                roles = value;
            }
        }
        #endregion
    }
}
