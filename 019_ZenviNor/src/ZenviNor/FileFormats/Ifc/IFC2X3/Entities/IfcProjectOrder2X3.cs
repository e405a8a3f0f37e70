using System;
using System.Linq;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IfcControl is a super class to IfcProjectOrder as a project management type. The IfcProjectOrder is itself an
    /// IfcControl and relates to various things using the following classes:
    /// </summary>
    /// <remarks>
    /// <list type="bullet">
    /// <item>
    /// <description>IfcPerson (or IfcPersonAndOrganization)
    /// </description>
    /// </item>
    /// <item>
    /// <description>IfcCalendarDate (from ISO 10303-41 and ISO 10303-203)
    /// </description>
    /// </item>
    /// <item>
    /// <description>IfcApproval (from ISO 10303-41 and ISO 10303-203)
    /// </description>
    /// </item>
    /// </list>
    /// IfcControl links to other building elements using assignments.
    /// </remarks>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcProjectOrder2X3 : IfcControl2X3
    {
        private IfcIdentifier2X3 id;
        private System.Nullable<IfcProjectOrderTypeEnum2X3> predefinedType;
        private IfcLabel2X3 status;

        /// <summary>
        /// A unique number used to identify a project order.
        /// </summary>
        [EntityAttribute]
        public IfcIdentifier2X3 ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// <para>
        /// Identifies the predefined types of a project order from which the type required may be set.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcProjectOrderTypeEnum2X3> PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }

        /// <summary>
        /// <para>
        /// Defines status of project order, just for information purposes of the user.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
            }
        }
    }
}
