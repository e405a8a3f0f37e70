using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.GenericTypes;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Step.Serialization;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //ENTITY
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcApplication : IfcEntityBase
    {

        //ATTRIBUTES
        private IfcOrganization _applicationDeveloper;
        private IfcLabel _version;
        private IfcLabel _applicationFullName;
        private IfcIdentifier _applicationIdentifier;
        [SimpleValue]
        public IfcOrganization ApplicationDeveloper { get => _applicationDeveloper; set => _applicationDeveloper = value; }
        [SimpleValue]
        public IfcLabel Version { get => _version; set => _version = value; }
        [SimpleValue]
        public IfcLabel ApplicationFullName { get => _applicationFullName; set => _applicationFullName = value; }
        [SimpleValue]
        public IfcIdentifier ApplicationIdentifier { get => _applicationIdentifier; set => _applicationIdentifier = value; }
    }
}
