using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// The property dependency relationship defines how property (dependant) depends on another property
    /// (depending).
    /// </para>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyDependencyRelationship2X3 : IfcEntityBase
    {
        private IfcProperty2X3 dependingProperty;
        private IfcProperty2X3 dependantProperty;
        private IfcLabel2X3 name;
        private IfcText2X3 description;
        private IfcText2X3 expression;

        /// <summary>
        /// Control Property - controls the dependant Property.
        /// </summary>
        [EntityAttribute]
        public IfcProperty2X3 DependingProperty
        {
            get
            {
                return this.dependingProperty;
            }
            set
            {
                this.dependingProperty = value;
            }
        }

        /// <summary>
        /// The dependant Property which is controlled by the depending Property.
        /// </summary>
        [EntityAttribute]
        public IfcProperty2X3 DependantProperty
        {
            get
            {
                return this.dependantProperty;
            }
            set
            {
                this.dependantProperty = value;
            }
        }

        /// <summary>
        /// The attribute <code>Name</code> is used to give a name to the dependency relationship.
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// The attribute <code>Description</code> is used to provide some additional textual information on the
        /// relationship.
        /// </summary>
        [EntityAttribute]
        public IfcText2X3 Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        /// <summary>
        /// Holds the mathematically formalized dependency relationship between one depending and one
        /// dependent property.
        /// </summary>
        [EntityAttribute]
        public IfcText2X3 Expression
        {
            get
            {
                return this.expression;
            }
            set
            {
                this.expression = value;
            }
        }
    }
}
