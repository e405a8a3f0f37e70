namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para> A collection of zero or more logical groupings of instances of a unique class of entities that are of particular interest to an organization or legal jurisdiction.</para>
    /// </summary>
    /// <dictionary> <para> A collection of zero or more logical groupings of instances of a unique class of entities that are of particular interest to an organization or legal jurisdiction.</para> <para> HISTORY </para> <para> <strong> Add </strong> in <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcinventory.htm">IFC4</a> </para> <para> SUBTYPE OF IfcGroup </para> <para> ATTRIBUTES </para> <ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcinventory.htm#PredefinedType"> <strong>IfcInventory::PredefinedType</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcinventorytypeenum.htm">IfcInventoryTypeEnum</a> - optional </li> </ul> <br/><ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcinventory.htm#Jurisdiction"> <strong>IfcInventory::Jurisdiction</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcpropertyresource/lexical/IfcActorSelect.htm">IfcActorSelect</a> - optional </li> </ul> <br/><ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcinventory.htm#ResponsiblePersons"> <strong>IfcInventory::ResponsiblePersons</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcactorresource/lexical/IfcPerson.htm">IfcPerson</a> - set [0:?] optional </li> </ul> <br/><ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcinventory.htm#LastUpdateDate"> <strong>IfcInventory::LastUpdateDate</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcdatetimeresource/lexical/ifcdate.htm">IfcDate</a> - optional </li> </ul> <br/><ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcinventory.htm#CurrentValue"> <strong>IfcInventory::CurrentValue</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/costresource/lexical/IfcCostValue.htm">IfcCostValue</a> - optional </li> </ul> <br/><ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcinventory.htm#OriginalValue"> <strong>IfcInventory::OriginalValue</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/costresource/lexical/IfcCostValue.htm">IfcCostValue</a> - optional </li> </ul> </dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcInventory4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcGroup4
    {
        /// <summary>
        /// <para> The predefined type for the elements belonging to this inventory.</para>
        /// </summary>
        /// <value>
        /// <para> The predefined type for the elements belonging to this inventory.</para>
        /// </value>
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInventoryTypeEnum4> PredefinedType { get; set; }

        /// <summary>
        /// <para> The legal or organizational entity that is empowered to conduct the inventory.</para>
        /// </summary>
        /// <value>
        /// <para> The legal or organizational entity that is empowered to conduct the inventory.</para>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActorSelect4 Jurisdiction { get; set; }

        /// <summary>
        /// <para>The persons that are responsible for the inventory information at the current time. The responsible persons have access to the facility management information. </para>
        /// </summary>
        /// <value>
        /// <para>The persons that are responsible for the inventory information at the current time. The responsible persons have access to the facility management information. </para>
        /// </value>
        [EntityAttribute, TypeReference(TargetType = typeof(IfcPerson4))]
        public IfcCollection<IfcPerson4> ResponsiblePersons { get; set; }

        /// <summary>
        /// <para> The date the property set instance has been updated most recently.</para>
        /// </summary>
        /// <value>
        /// <para> The date the property set instance has been updated most recently.</para>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDate4 LastUpdateDate { get; set; }

        /// <summary>
        /// <para>Updated, if required:</para>
        /// <para>The current value captures the value of the elements indicated by the inventory at the date of the last update. The unit component shall be assigned within the property instances referenced in the current value. If the unit component is not assigned for an inventory instance, it shall be assigned for the default unit absolute cost which should be available in the project.</para>
        /// </summary>
        /// <value>
        /// <para>Updated, if required:</para>
        /// <para>The current value captures the value of the elements indicated by the inventory at the date of the last update. The unit component shall be assigned within the property instances referenced in the current value. If the unit component is not assigned for an inventory instance, it shall be assigned for the default unit absolute cost which should be available in the project.</para>
        /// </value>
        [EntityAttribute]
        public IfcCostValue4 CurrentValue { get; set; }

        /// <summary>
        /// <para>Created only:</para>
        /// <para>The original value captures the value of the referenced elements at the time of insert of the inventory instance. The unit component shall be assigned within the property instances referenced in the original value. If the unit component is not assigned for an inventory instance, it shall be assigned for the default unit absolute cost which should be available in the project.</para>
        /// </summary>
        /// <value>
        /// <para>Created only:</para>
        /// <para>The original value captures the value of the referenced elements at the time of insert of the inventory instance. The unit component shall be assigned within the property instances referenced in the original value. If the unit component is not assigned for an inventory instance, it shall be assigned for the default unit absolute cost which should be available in the project.</para>
        /// </value>
        [EntityAttribute]
        public IfcCostValue4 OriginalValue { get; set; }
    }
}
