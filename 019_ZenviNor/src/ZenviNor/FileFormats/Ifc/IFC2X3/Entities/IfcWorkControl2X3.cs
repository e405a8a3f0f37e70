using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Lookup Documentation: IfcWorkControl is an abstract entity that provides a common supertype for IfcWorkSchedule (to facilitate the planning of construction resources) and IfcWorkPlan (to facilitate detailed planning of construction work)
    /// HISTORY	 New entity in IFC Release 2 x
    /// </summary>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcWorkControl2X3 : IfcControl2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcIdentifier2X3 identifier;		//IfcIdentifier
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect2X3 creationDate;		//IfcDateTimeSelect
        private IfcCollection<IfcPerson2X3> creators; //SET [1:?] OF IfcPerson
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 purpose;		//OPTIONAL IfcLabel
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTimeMeasure2X3 duration;		//OPTIONAL IfcTimeMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTimeMeasure2X3 totalFloat;		//OPTIONAL IfcTimeMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect2X3 startTime;		//OPTIONAL IfcDateTimeSelect
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect2X3 finishTime;		//OPTIONAL IfcDateTimeSelect
        private System.Nullable<IfcWorkControlTypeEnum2X3> workControlType;		//OPTIONAL IfcWorkControlType
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 userDefinedControlType;		//OPTIONAL IfcLabel

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcIdentifier2X3 Identifier
        {
            get { return this.identifier; }
            set { this.identifier = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect2X3 CreationDate
        {
            get { return this.creationDate; }
            set { this.creationDate = value; }
        }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPerson2X3))]
        public IfcCollection<IfcPerson2X3> Creators
        {
            get { return this.creators; }
            set { this.creators = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 Purpose
        {
            get { return this.purpose; }
            set { this.purpose = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTimeMeasure2X3 Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTimeMeasure2X3 TotalFloat
        {
            get { return this.totalFloat; }
            set { this.totalFloat = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect2X3 StartTime
        {
            get { return this.startTime; }
            set { this.startTime = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect2X3 FinishTime
        {
            get { return this.finishTime; }
            set { this.finishTime = value; }
        }

        [EntityAttribute]
        public System.Nullable<IfcWorkControlTypeEnum2X3> WorkControlType
        {
            get { return this.workControlType; }
            set { this.workControlType = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 UserDefinedControlType
        {
            get { return this.userDefinedControlType; }
            set { this.userDefinedControlType = value; }
        }
    }
}
