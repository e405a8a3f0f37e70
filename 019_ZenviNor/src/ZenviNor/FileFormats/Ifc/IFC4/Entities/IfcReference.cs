using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// Corresponds to IFC entity IfcReference
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcReference : IfcEntityBase
    {

        private IfcIdentifier typeIdentifier;

        /// <summary>
        /// Corresponds to IFC inline IfcIdentifier
        /// </summary>
        [Order]
        public IfcIdentifier TypeIdentifier
        {
            get
            {
                return this.typeIdentifier;
            }
            set
            {
                typeIdentifier = value;
            }
        }

        private IfcIdentifier attributeIdentifier;

        /// <summary>
        /// Corresponds to IFC inline IfcIdentifier
        /// </summary>
        [Order]
        public IfcIdentifier AttributeIdentifier
        {
            get
            {
                return this.attributeIdentifier;
            }
            set
            {
                attributeIdentifier = value;
            }
        }

        private IfcLabel instanceName;

        /// <summary>
        /// Corresponds to IFC inline IfcLabel
        /// </summary>
        [Order]
        public IfcLabel InstanceName
        {
            get
            {
                return this.instanceName;
            }
            set
            {
                instanceName = value;
            }
        }

        private IfcCollection<IfcInteger> listPositions;

        /// <summary>
        /// Corresponds to IFC inline LIST [1:?] of IfcInteger
        /// </summary>
        [Order]
        [InverseProperty(TargetEntityType = typeof(IfcInteger))]
        public IfcCollection<IfcInteger> ListPositions
        {
            get
            {
                return this.listPositions;
            }
            set
            {
                listPositions = value;
            }
        }

        private IfcReference innerReference;

        /// <summary>
        /// Corresponds to IFC inline IfcReference
        /// </summary>
        [Order]
        public IfcReference InnerReference
        {
            get
            {
                return this.innerReference;
            }
            set
            {
                innerReference = value;
            }
        }

    } // end IfcReference   
}
