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
    /// A record of the project orders assigned to objects, together with the predefined type of the record.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcProjectOrderRecord2X3 : IfcControl2X3
    {
        private IfcCollection<IfcRelAssignsToProjectOrder2X3> records;
        private System.Nullable<IfcProjectOrderRecordTypeEnum2X3> predefinedType;

        /// <summary>
        /// Relationship to asset of possible varied kinds (e.g. task, product, process).
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcRelAssignsToProjectOrder2X3))]
        public IfcCollection<IfcRelAssignsToProjectOrder2X3> Records
        {
            get
            {
                return this.records;
            }
            set
            {
                this.records = value;
            }
        }

        /// <summary>
        /// This identifies the predefined types of a project order record from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcProjectOrderRecordTypeEnum2X3> PredefinedType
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
    }
}
