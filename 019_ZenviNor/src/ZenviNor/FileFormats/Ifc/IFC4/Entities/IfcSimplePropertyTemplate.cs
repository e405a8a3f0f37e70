/*
 * Holds the settings of a simple property template, paired primary and secondary measure settings
 * among them, as independent properties. Each reads and writes one private field with no
 * validation, and no setter touches another field, so setting PrimaryUnit, for example, leaves
 * PrimaryMeasureType as it was. Values may be set in any order or left unset.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    // ENTITY IfcSimplePropertyTemplate 
    /// <remarks>
    /// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcpropertyresource/lexical/ifcsimplepropertytemplate.htm</para>
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSimplePropertyTemplate : IfcPropertyTemplate
    {
        /// <summary>
        /// Nullable, so null means no template type was given; a plain enum field would default to
        /// zero and could not show that absence.
        /// </summary>
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSimplePropertyTemplateTypeEnum> _templateType; //: OPTIONAL IfcSimplePropertyTemplateTypeEnum;
        /// <summary>
        /// The primary and secondary measure types are separate labels, and nothing here checks
        /// them against each other or against the units below.
        /// </summary>
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel _primaryMeasureType; //: OPTIONAL IfcLabel;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel _secondaryMeasureType; //: OPTIONAL IfcLabel;
        /// <summary>
        /// Enumerators points to a separate IfcPropertyEnumeration object and may stay unset.
        /// </summary>
        private IfcPropertyEnumeration _enumerators; //: OPTIONAL IfcPropertyEnumeration;
        /// <summary>
        /// Like the measure types, the units form a primary and secondary pair with no cross-check
        /// between them.
        /// </summary>
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcUnit _primaryUnit; //: OPTIONAL IfcUnit;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcUnit _secondaryUnit; //: OPTIONAL IfcUnit;
        /// <summary>
        /// The expression is stored as a label; it is not parsed or evaluated here.
        /// </summary>
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel _expression; //: OPTIONAL IfcLabel;
        /// <summary>
        /// Nullable like the template type, so an absent access state is null rather than a default
        /// enum value.
        /// </summary>
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStateEnum> _accessState; //: OPTIONAL IfcStateEnum;

        /// <remarks>Definition from IFC2x Addendum-2 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcpropertyresource/lexical/ifcsimplepropertytemplate.htm</remarks>
        [IfcPersistedProperty]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSimplePropertyTemplateTypeEnum> @TemplateType
        {
            get { return this._templateType; }
            // The setter accepts null, which clears the template type back to absent.
            set { this._templateType = value; }
        }

        /// <remarks>Definition from IFC2x Addendum-2 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcpropertyresource/lexical/ifcsimplepropertytemplate.htm</remarks>
        [IfcPersistedProperty]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel @PrimaryMeasureType
        {
            get { return this._primaryMeasureType; }
            set { this._primaryMeasureType = value; }
        }

        /// <remarks>Definition from IFC2x Addendum-2 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcpropertyresource/lexical/ifcsimplepropertytemplate.htm</remarks>
        [IfcPersistedProperty]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel @SecondaryMeasureType
        {
            get { return this._secondaryMeasureType; }
            // SecondaryMeasureType can be set without PrimaryMeasureType because the two are
            // stored independently.
            set { this._secondaryMeasureType = value; }
        }

        /// <remarks>Definition from IFC2x Addendum-2 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcpropertyresource/lexical/ifcsimplepropertytemplate.htm</remarks>
        [IfcPersistedProperty]
        public IfcPropertyEnumeration @Enumerators
        {
            get { return this._enumerators; }
            set { this._enumerators = value; }
        }

        /// <remarks>Definition from IFC2x Addendum-2 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcpropertyresource/lexical/ifcsimplepropertytemplate.htm</remarks>
        [IfcPersistedProperty]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcUnit @PrimaryUnit
        {
            get { return this._primaryUnit; }
            set { this._primaryUnit = value; }
        }

        /// <remarks>Definition from IFC2x Addendum-2 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcpropertyresource/lexical/ifcsimplepropertytemplate.htm</remarks>
        [IfcPersistedProperty]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcUnit @SecondaryUnit
        {
            get { return this._secondaryUnit; }
            // SecondaryUnit is likewise independent of PrimaryUnit and can be set on its own.
            set { this._secondaryUnit = value; }
        }

        /// <remarks>Definition from IFC2x Addendum-2 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcpropertyresource/lexical/ifcsimplepropertytemplate.htm</remarks>
        [IfcPersistedProperty]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel @Expression
        {
            get { return this._expression; }
            set { this._expression = value; }
        }

        /// <remarks>Definition from IFC2x Addendum-2 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcpropertyresource/lexical/ifcsimplepropertytemplate.htm</remarks>
        [IfcPersistedProperty]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStateEnum> @AccessState
        {
            get { return this._accessState; }
            // Assigning null clears the access state back to absent.
            set { this._accessState = value; }
        }
    }

}
