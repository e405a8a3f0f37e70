namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    // A work control is the class that includes a work schedule and a work plan. It is used in preference to attribute sets, to allow object-based definition of inheritance relationship with the classification IfcProject, so that any classified IfcProject may be linked to one or many schedules.
    //
    //The CreationDate, CreatorID and Purpose are attributes inherited from Control, with a type appropriate to work. With IFC R2.0, this class has been made abstract, as an attempt to also include work program in here, please also refer to the Applied Schema documentation for further detail.
    //History: New entity in IFC Release 1.0.

    // 12 StartE3-Entity-Starts/E3-entities/IfcWorkControl.xmlz

    // **Definition from IAI:*** The work control is the class that includes a work schedule and a work plan. It is used in preference to attribute sets because it also used to define inheritance with the classification IfcSite class so that any classified site many be linked to one or many schedules. With the introduction of the overrides keyword in IFC Release 2.0, IfcProject schedules could also be directly inherited from IfcWorkControl.
    //
    //The CreationDate, CreatorID and Purpose are attributes inherited from Control, with a type appropriate to work. From IFC Release 2.0, this class has been made abstract, and additional subtypes are expected for project management. The current list for the derived attribute is intended to be illustrative, rather than complete.
    //
    //Introduced in IFC Release 1.0, entity name changed from IfcWorkSchedule to IfcWorkControl.

    // 12 EndE3-Entity-Starts/E3-entities/IfcWorkControl.xmlz
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcWorkControl : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcControl
    {
        /// <summary>
        /// Identifier for the work plan or schedule in accordance with company rules.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcIdentifier Identifier
        {
            get;
            set;
        }

        /// <summary>
        /// The creation date of the work plan.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect CreationDate
        {
            get;
            set;
        }

        /// <summary>
        /// The persons that created the work plan.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPerson))]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Collections.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPerson> Creators
        {
            get;
            set;
        }

        /// <summary>
        /// The purpose for the work plan that reflects its intended use.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel Purpose
        {
            get;
            set;
        }

        /// <summary>
        /// The duration of the work plan, from the start to the finish time.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTimeMeasure Duration
        {
            get;
            set;
        }

        /// <summary>
        /// The total float of the work plan, indicating the actual flexibility in the start finish, where delays in the start of activity may impact the overall project. Typically the total float is negative when the immediate start of project, or individual activity is required.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTimeMeasure TotalFloat
        {
            get;
            set;
        }

        /// <summary>
        /// The start time for the work plan, might be provided as a date or with the duration of the overall project.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect StartTime
        {
            get;
            set;
        }

        /// <summary>
        /// The finish time for the work plan, might be provided as a date or with the duration of the overall project.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect FinishTime
        {
            get;
            set;
        }

        /// <summary>
        /// The predefined type of work control, chosen from a list.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcWorkControlTypeEnum? WorkControlType
        {
            get;
            set;
        }

        /// <summary>
        /// User defined purpose for the work control type if the string is not predefined as a part of the enumeration list.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel UserDefinedControlType
        {
            get;
            set;
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
