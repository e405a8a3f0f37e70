using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  This entity defines a relationship between organizations.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcOrganizationRelationship4X3 : IfcResourceLevelRelationship4X3
    {
        private IfcOrganization4X3 relatingOrganization;
        private IfcCollection<IfcOrganization4X3> relatedOrganizations;
        [EntityAttribute]
        public IfcOrganization4X3 RelatingOrganization
        {
            get { return relatingOrganization; }
            set { relatingOrganization = value; }
        }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcOrganization4X3))]
        public IfcCollection<IfcOrganization4X3> RelatedOrganizations
        {
            get { return relatedOrganizations; }
            set { relatedOrganizations = value; }
        }
    }
}
