namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcExtendedProperties4 : IfcPropertyAbstraction4
    {
        /// <summary>
        /// Object name, by which the object is identified, with the instances of its subtypes.
        /// </summary>
        private IfcIdentifier4 name;
        [EntityAttributeAttribute]
        public IfcIdentifier4 Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        /// <summary>
        /// Further definition of the purpose of the extended properties.
        /// </summary>
        private IfcText4 description;
        [EntityAttributeAttribute]
        public IfcText4 Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }
        /// <summary>
        /// The set of properties, which are contained within the extended properties.
        /// </summary>
        private IfcCollection<IfcProperty4> properties;
        [EntityAttributeAttribute]
        [TypeReference(TargetType = typeof(IfcProperty4))]
        public IfcCollection<IfcProperty4> Properties
        {
            get
            {
                return properties;
            }
            set
            {
                properties = value;
            }
        }
    }
}
