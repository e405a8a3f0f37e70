using System;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.DocObjects;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Measures;
using ZenviNor.FileFormats.Ifc.IFC4X3.Enums;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  Entity describing a property definition element including template type (simple, enumerated, bounded, list or table), primary and secondary data types and unit information. 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSimplePropertyTemplate4X3 : IfcPropertyTemplate4X3
    {

        /// <summary>
        /// Null means no template type has been given; there is no default to a single value.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSimplePropertyTemplateTypeEnum4X3? templateType = null;
        /// <summary>
        /// The measure types are labels, not enum values, so the name of a data type is kept as
        /// text and is never checked here.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 primaryMeasureType;
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 secondaryMeasureType;
        /// <summary>
        /// Only meaningful for enumerated templates, but it can be set whatever TemplateType holds.
        /// </summary>
        IfcPropertyEnumeration4X3 enumerators;
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit4X3 primaryUnit;
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit4X3 secondaryUnit;
        /// <summary>
        /// Free text stored unparsed; nothing here evaluates the expression.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 expression;
        /// <summary>
        /// Null marks the state as not asserted, which the schema reads as READWRITE; no value is
        /// filled in for it.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcStateEnum4X3? accessState = null;
        /// <summary>
        ///  Type of template defining the property structure. Possible types include P_SINGLEVALUE, P_ENUMERATEDVALUE, P_BOUNDEDVALUE, P_LISTVALUE, P_TABLEVALUE, P_REFERENCEVALUE, Q_LENGTH, Q_AREA, Q_VOLUME, Q_COUNT, Q_WEIGHT, Q_TIME. 
        ///  
        ///  NOTE Q_xx refers to the predefined quantities as defined in ISO 13370 and their corresponding measure type by IFC. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSimplePropertyTemplateTypeEnum4X3? TemplateType
        {
            get
            {
                return
                    this.templateType;
            }
            // Changing the template type does not clear or validate Enumerators, the secondary
            // values or the units.
            set
            {
                this.templateType = value;
            }
        }
        /// <summary>
        ///  The primary data type for values. For all data types as defined by EXPRESS see EXPRESS language reference manual, ISO 10303-11. For all data types defined by this International Standard see clause 4.3.6 and subordinate clauses. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 PrimaryMeasureType
        {
            get
            {
                return
                    this.primaryMeasureType;
            }
            set
            {
                this.primaryMeasureType = value;
            }
        }
        /// <summary>
        ///  The optional secondary data type for values that are provided as list or table. 
        ///  
        ///  NOTE In case of list or table templates only. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 SecondaryMeasureType
        {
            get
            {
                return
                    this.secondaryMeasureType;
            }
            // Accepted whatever the template type is, even though it applies only to list or table
            // templates.
            set
            {
                this.secondaryMeasureType = value;
            }
        }
        /// <summary>
        ///  A reference to a related enumeration list, if the template type is enumerated. 
        /// </summary>
        [EntityAttribute]
        public IfcPropertyEnumeration4X3 Enumerators
        {
            get
            {
                return
                    this.enumerators;
            }
            // No check that TemplateType is the enumerated kind.
            set
            {
                this.enumerators = value;
            }
        }
        /// <summary>
        ///  The default or instantiated unit for the primary values. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit4X3 PrimaryUnit
        {
            get
            {
                return
                    this.primaryUnit;
            }
            // Units are stored independently of the measure type labels and are not checked
            // against them.
            set
            {
                this.primaryUnit = value;
            }
        }
        /// <summary>
        ///  The default or instantiated unit for the secondary values. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit4X3 SecondaryUnit
        {
            get
            {
                return
                    this.secondaryUnit;
            }
            set
            {
                this.secondaryUnit = value;
            }
        }
        /// <summary>
        /// Its purpose is to support the communication of a wide variety of property types in cases where reference property templates are not established. It holds an expression string, calculated or evaluated. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Expression
        {
            get
            {
                return
                    this.expression;
            }
            set
            {
                this.expression = value;
            }
        }
        /// <summary>
        ///  Where the property contains private, personal data this attribute may be asserted to indicate whether it is SECURED, READONLY, or READWRITE. Where the private attribute is not asserted, then the property is READWRITE. This attribute also does not apply to private attibutes in the explicit schema such as the IfcOwnerHistory and should only be asserted to indicate the accessibility of property sets or their members. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcStateEnum4X3? AccessState
        {
            get
            {
                return
                    this.accessState;
            }
            // Assigning null removes the assertion rather than writing READWRITE.
            set
            {
                this.accessState = value;
            }
        }
    }
}
