using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.DataSource;
using ZenviNor.FileFormats.Ifc.RendererIfc;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcRoot
    /// <para>
    /// The IfcRoot is the absolute super type of a subset of the entity data types that are used to define the IFC object model architecture at the domain, resource and core layers.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcRoot : IfcEntityBase, INIfcRoot, IIfcEntity, IDrawingEntity // [DELPHI PART START] IfcRoot = CLASS ABSTRACT [DELPHI PART END]
    {
        private IfcGloballyUniqueId GlobalIdField;
        private IfcOwnerHistory OwnerHistoryField;
        private IfcLabel NameField;
        private IfcText DescriptionField;

        /// <summary>
        /// GlobalId
        /// <para>
        /// Assignment of a globally unique identifier within the entire software world.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcGloballyUniqueId GlobalId
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:GlobalId - GET 
                // [DELPHI PART START]  Result := FGlobalId
                return this.GlobalIdField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:GlobalId - SET
                // [DELPHI PART START]  FGlobalId := Value
                this.GlobalIdField = value;
                #endregion
            }
        }

        /// <summary>
        /// OwnerHistory
        /// <para>
        /// Reference to the information about the ownership of the entity, such as organization(s), person(s), application(s) and security rights.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcOwnerHistory OwnerHistory
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:OwnerHistory - GET 
                // [DELPHI PART START]  Result := FOwnerHistory
                return this.OwnerHistoryField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:OwnerHistory - SET
                // [DELPHI PART START]  FOwnerHistory := Value
                this.OwnerHistoryField = value;
                #endregion
            }
        }

        /// <summary>
        /// Name
        /// <para>
        /// An optional primary name for an object, e.g. "Pump 123".
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcLabel Name
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:Name - GET 
                // [DELPHI PART START]  Result := FName
                return this.NameField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:Name - SET
                // [DELPHI PART START]  FName := Value
                this.NameField = value;
                #endregion
            }
        }

        /// <summary>
        /// Description
        /// <para>
        /// An optional description for an object with free form text. Sometimes, also used as an alternative name.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcText Description
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:Description - GET 
                // [DELPHI PART START]  Result := FDescription
                return this.DescriptionField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:Description - SET
                // [DELPHI PART START]  FDescription := Value
                this.DescriptionField = value;
                #endregion
            }
        }
    }
} // [DELPHI PART START] end [DELPHI PART END]
