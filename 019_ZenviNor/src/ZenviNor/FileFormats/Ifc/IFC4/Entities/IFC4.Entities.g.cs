using System.Collections.Generic;
using ZenviNor.Common.DataManagement;
using ZenviNor.Common.IO;
using ZenviNor.Ifc.Common.Service;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.Internal.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    // Work - subtype of Control
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcWorkControl : IfcControl
    {
        private IfcDateTime creationDate;
        /// <summary>
        /// Date and time when the work control was created.
        /// </summary>
        [IfcMember]
        public IfcDateTime CreationDate
        {
            get
            {
                return this.creationDate;
            }
            set
            {
                this.creationDate = value;
            }
        }
        private IfcCollection<IfcPerson> creators;
        /// <summary>
        /// Individuals involved in creating the work control.
        /// </summary>
        [IfcMember]
        [IfcAttribute(SelectType = typeof(IfcPerson))]
        public IfcCollection<IfcPerson> Creators
        {
            get
            {
                return this.creators;
            }
            set
            {
                this.creators = value;
            }
        }
        private IfcLabel purpose;
        /// <summary>
        /// Purpose for which the work control has been developed. Says who ordered this document and what it will be used for, e.g. as bill of quantities tendering purpose, cost estimation, review of vendors or pricing purposes.
        /// </summary>
        [IfcMember]
        public IfcLabel Purpose
        {
            get
            {
                return this.purpose;
            }
            set
            {
                this.purpose = value;
            }
        }
        private IfcDuration duration;
        /// <summary>
        /// The time span between the scheduled start time and the scheduled finish time.
        /// </summary>
        [IfcMember]
        public IfcDuration Duration
        {
            get
            {
                return this.duration;
            }
            set
            {
                this.duration = value;
            }
        }
        private IfcDuration totalFloat;
        /// <summary>
        /// The amount of float time of a work schedule required by the tasks, controls and milestones within a work schedule if each task begins at its earliest possible date (as-soon-as-possible logic) and ends as late as possible without altering the finish date of the work schedule (late finish logic).
        /// </summary>
        [IfcMember]
        public IfcDuration TotalFloat
        {
            get
            {
                return this.totalFloat;
            }
            set
            {
                this.totalFloat = value;
            }
        }
        private IfcDateTime startTime;
        /// <summary>
        /// Scheduled start time.
        /// </summary>
        [IfcMember]
        public IfcDateTime StartTime
        {
            get
            {
                return this.startTime;
            }
            set
            {
                this.startTime = value;
            }
        }
        private IfcDateTime finishTime;
        /// <summary>
        /// Scheduled finish time.
        /// </summary>
        [IfcMember]
        public IfcDateTime FinishTime
        {
            get
            {
                return this.finishTime;
            }
            set
            {
                this.finishTime = value;
            }
        }
    }

    // Work Plan - subtype of Work
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcWorkPlan : IfcWorkControl
    {
        private IfcWorkPlanTypeEnum? predefinedType;
        /// <summary>
        /// Denotes the predefined types of a work plan:<List><LI>PLANNEDWORK: A workplan defined as "planned work", namely a major piece of work that must be managed in a proper way,<LI>ACTUALWORK: A workplan defined as "actual work," namely a possibly minor job which can be managed informally.<LI>USERDEFINED: A user-defined work plan type, with the predefined type stated in the attribute ObjectType.<LI>NOTDEFINED: Undefined work plan type. No further information available.</List>
        /// </summary>
        [IfcMember]
        public IfcWorkPlanTypeEnum? PredefinedType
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

    // Work Schedule - subtype of Work
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcWorkSchedule : IfcWorkControl
    {
        private IfcWorkScheduleTypeEnum? predefinedType;
        /// <summary>
        /// Denotes the predefined types of a work schedule:<List><LI>MASTER: A work schedule specified as master planning instance. This is the reference for which schedule performance has to be compared. <LI>BASELINE: A work schedule specified as baseline snapshot indicating the state of work across time. <LI>CHANGE: A work schedule specified as a change work schedule. Actual work schedule required for control only records changes. <LI>ACTUAL: A work schedule specified as an actual work schedule. This combines the original and incremental schedules to produce a complete snapshot of the "actual" works. <LI>USERDEFINED: A user-defined work schedule type, with the predefined type stated in the attribute ObjectType.<LI>NOTDEFINED: Undefined work schedule type. No further information available.</List>
        /// </summary>
        [IfcMember]
        public IfcWorkScheduleTypeEnum? PredefinedType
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

    // Work Time - subtype of Scheduling Time
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcWorkTime : IfcSchedulingTime
    {
        private IfcRecurrencePattern recurrencePattern;
        /// <summary>
        /// Indicates whether a recurring start time is to be used. If omitted then the start time must be non-recurring.
        /// </summary>
        [IfcMember]
        public IfcRecurrencePattern RecurrencePattern
        {
            get
            {
                return this.recurrencePattern;
            }
            set
            {
                this.recurrencePattern = value;
            }
        }
        private IfcDate start;
        /// <summary>
        /// The chronological start time defined as a date and, optionally, a time of day, according to the ISO 8601 standard.
        /// </summary>
        [IfcMember]
        public IfcDate Start
        {
            get
            {
                return this.start;
            }
            set
            {
                this.start = value;
            }
        }
        private IfcDate finish;
        /// <summary>
        /// The chronological finish time defined as a date and, optionally, a time of day, according to the ISO 8601 standard.
        /// </summary>
        [IfcMember]
        public IfcDate Finish
        {
            get
            {
                return this.finish;
            }
            set
            {
                this.finish = value;
            }
        }
    }

    // Z Shape Profile Def - subtype of Parameterized Profile Def
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcZShapeProfileDef : IfcParameterizedProfileDef, IZShapeProfileParameters, IParameterizedProfile, IProfileShape, IIfcEntity, IDrawingEntity
    {
        double IZShapeProfileParameters.GetDepth(){return Depth.Value.Value;}
        double IZShapeProfileParameters.GetFlangeWidth(){return FlangeWidth.Value.Value;}
        double IZShapeProfileParameters.GetWebThickness(){return WebThickness.Value.Value;}
        double IZShapeProfileParameters.GetFlangeThickness(){return FlangeThickness.Value.Value;}
        double IZShapeProfileParameters.GetFilletRadius(){return FilletRadius?.Value.Value??default(double);}
        double IZShapeProfileParameters.GetEdgeRadius(){return EdgeRadius?.Value.Value??default(double);}
        private IfcPositiveLengthMeasure depth;
        /// <summary>
        /// The cross section depth of the profile. From top edge to bottom edge, measured at the center line of the flanges (d-dimension in the figure).
        /// </summary>
        [IfcMember]
        public IfcPositiveLengthMeasure Depth
        {
            get
            {
                return this.depth;
            }
            set
            {
                this.depth = value;
            }
        }
        private IfcPositiveLengthMeasure flangeWidth;
        /// <summary>
        /// The flange width (b-dimension).
        /// </summary>
        [IfcMember]
        public IfcPositiveLengthMeasure FlangeWidth
        {
            get
            {
                return this.flangeWidth;
            }
            set
            {
                this.flangeWidth = value;
            }
        }
        private IfcPositiveLengthMeasure webThickness;
        /// <summary>
        /// The web thickness (t-dimension). It is not given here and thus represents a constant for a given profile definition. It is equivalent to the thickness property of the AllProfileProperties (WebThickness) and for the basic measures (ProfileProperties).
        /// </summary>
        [IfcMember]
        public IfcPositiveLengthMeasure WebThickness
        {
            get
            {
                return this.webThickness;
            }
            set
            {
                this.webThickness = value;
            }
        }
        private IfcPositiveLengthMeasure flangeThickness;
        /// <summary>
        /// Thickness of the flange. It is not given here and thus represents a constant for a given profile definition. It is equivalent to the FlangeThickness of the AllProfileProperties and for the basic measures (ProfileProperties).
        /// </summary>
        [IfcMember]
        public IfcPositiveLengthMeasure FlangeThickness
        {
            get
            {
                return this.flangeThickness;
            }
            set
            {
                this.flangeThickness = value;
            }
        }
        private IfcNonNegativeLengthMeasure filletRadius;
        /// <summary>
        /// The fillet radius for the rounding between web and flanges.  It is not given here and thus represents a constant for a given profile definition. It is equivalent to the FilletRadius of the AllProfileProperties and is not a basic measure (ProfileProperties). If it is not given, then the value zero is assumed for the shape and no fillet shall be created.
        /// </summary>
        [IfcMember]
        public IfcNonNegativeLengthMeasure FilletRadius
        {
            get
            {
                return this.filletRadius;
            }
            set
            {
                this.filletRadius = value;
            }
        }
        private IfcNonNegativeLengthMeasure edgeRadius;
        /// <summary>
        /// The edge radius for the profile edge connecting the flange and the web. It is not given here, and thus,represents a constant for a given profile definition. It is equivalent to the EdgeRadius of the AllProfileProperties and is not a basic measure (ProfileProperties). If it is not given, then the value zero is assumed for the shape and thus, effectively no edge radius shall be created.
        /// </summary>
        [IfcMember]
        public IfcNonNegativeLengthMeasure EdgeRadius
        {
            get
            {
                return this.edgeRadius;
            }
            set
            {
                this.edgeRadius = value;
            }
        }
    }

    // Zone - subtype of System
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcZone : IfcSystem
    {
        private IfcLabel longName;
        /// <summary>
        /// Optional descriptive name given to this zone.
        /// </summary>
        [IfcMember]
        public IfcLabel LongName
        {
            get
            {
                return this.longName;
            }
            set
            {
                this.longName = value;
            }
        }
    }
}
