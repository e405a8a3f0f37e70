using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    //=== POST-MAPPING ===

    /// <summary>
    /// <para>
    /// Defines Root 
    /// Root is an abstract entity, so you need to use one of the derived entities.
    /// <para>NOTE: This definition was taken from IFC2x3 documentation and it is provided for your convenience.</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcRoot : IfcEntityBase, IIfcRootClass
    {
        #region Private Fields

        private IfcGloballyUniqueId __GlobalId;
        private IfcOwnerHistory __OwnerHistory;
        private IfcLabel __Name;
        private IfcText __Description;

        #endregion
        #region Public Properties

        private IfcGloballyUniqueId attr_GlobalId
        {
            get
            {
                return this.__GlobalId;
            }
            set
            {
                this.__GlobalId = value;
            }
        }

        /// <summary>
        /// This attribute "GlobalId" is the language-neutral textual code assigned to this instance of an entity, which can serve as a GUID during data exchange.
        /// 
        /// HISTORY New attribute
        /// IAI: Not defined.
        /// </summary>
        [IfcAttribute]
        public IfcGloballyUniqueId GlobalId
        {
            get
            {
                return attr_GlobalId;
            }
            set
            {
                attr_GlobalId = value;
            }
        }

        private IfcOwnerHistory attr_OwnerHistory
        {
            get
            {
                return this.__OwnerHistory;
            }
            set
            {
                this.__OwnerHistory = value;
            }
        }

        /// <summary>
        /// This attribute "OwnerHistory" is a reference to the owner history information objects that are related to this entity. In this history the information about the owning application and owning user is maintained and subject to revision control.
        /// HISTORY New attribute
        /// IAI: Not defined.
        /// </summary>
        [IfcAttribute]
        public IfcOwnerHistory OwnerHistory
        {
            get
            {
                return attr_OwnerHistory;
            }
            set
            {
                attr_OwnerHistory = value;
            }
        }

        private IfcLabel attr_Name
        {
            get
            {
                return this.__Name;
            }
            set
            {
                this.__Name = value;
            }
        }

        /// <summary>
        /// This optional attribute "Name" provides an alternative, user-defined name for the entity instance.
        /// HISTORY New attribute
        /// IAI: Not defined.
        /// </summary>
        [IfcAttribute]
        public IfcLabel Name
        {
            get
            {
                return attr_Name;
            }
            set
            {
                attr_Name = value;
            }
        }

        private IfcText attr_Description
        {
            get
            {
                return this.__Description;
            }
            set
            {
                this.__Description = value;
            }
        }

        /// <summary>
        /// This optional attribute "Description" provides an alternative, user-defined description of the entity instance.
        /// HISTORY New attribute
        /// IAI: Not defined.
        /// </summary>
        [IfcAttribute]
        public IfcText Description
        {
            get
            {
                return attr_Description;
            }
            set
            {
                attr_Description = value;
            }
        }
        #endregion
    }
}
