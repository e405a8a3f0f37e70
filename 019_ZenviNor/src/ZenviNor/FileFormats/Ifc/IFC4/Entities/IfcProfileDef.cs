using System;
using System.Linq;
using System.CodeDom.Compiler;
using System.Linq;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

using ZenviNor.FileFormats.Ifc.SchemaHelpers;

using tom = System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProfileDef : IfcEntityBase, IParameterizedProfileDefLinq,
        IIfcEntity, IDrawingEntity
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProfileTypeEnum> profileType;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel profileName;

        [EntityMember]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProfileTypeEnum> ProfileType
        {
            get => profileType;
            set => profileType = value;
        }

        [EntityMember]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel ProfileName
        {
            get => profileName;
            set => profileName = value;
        }

        private bool IsDefinedBy(IfcExternalReferenceRelationship ifcExternalReferenceRelationship)
        {
            if (ifcExternalReferenceRelationship.RelatedResourceObjects != null)
                return ifcExternalReferenceRelationship.RelatedResourceObjects
                    .Select<object>(resourceObjectSelect => resourceObjectSelect.Value)
                    .Contains(this);
            return false;
        }

        private bool HasPropertyProfilePropertiesForProfileDefinition(
            IfcProfileProperties ifcProfileProperties)
        {
            if (ifcProfileProperties.ProfileDefinition != null)
                return ifcProfileProperties.ProfileDefinition.Equals(this);
            return false;
        }
    }
}
