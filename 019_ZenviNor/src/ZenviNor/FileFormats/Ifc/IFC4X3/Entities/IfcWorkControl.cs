using System.CodeDom.Compiler;
using ZenviNor.Number;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Codegen;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IfcLineHandling;
using ZenviNor.FileFormats.Ifc.Platform;
using ZenviNor.FileFormats.Ifc.Session;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.Step.Writer;
using ZenviNor.FileFormats.Ifc.Step.Writer.ModelWriterStates;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.Utils;
using ZenviNor.FileFormats.Ifc.Templates;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcWorkControl : IfcControl
    {
        private IfcDateTime creationDate;
        private IfcCollection<IfcPerson> creators;
        private IfcLabel purpose;
        private IfcDuration duration;
        private IfcDuration totalFloat;
        private IfcDateTime startTime;
        private IfcDateTime finishTime;
        [ExplicitAttribute]
        public IfcDateTime CreationDate
        {
            get { return this.creationDate; }
            set { this.creationDate = value; }
        }
        [ExplicitAttribute, CollectionItemType(ItemType = typeof(IfcPerson))]
        public IfcCollection<IfcPerson> Creators
        {
            get { return this.creators; }
            set { this.creators = value; }
        }
        [ExplicitAttribute]
        public IfcLabel Purpose
        {
            get { return this.purpose; }
            set { this.purpose = value; }
        }
        [ExplicitAttribute]
        public IfcDuration Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }
        [ExplicitAttribute]
        public IfcDuration TotalFloat
        {
            get { return this.totalFloat; }
            set { this.totalFloat = value; }
        }
        [ExplicitAttribute]
        public IfcDateTime StartTime
        {
            get { return this.startTime; }
            set { this.startTime = value; }
        }
        [ExplicitAttribute]
        public IfcDateTime FinishTime
        {
            get { return this.finishTime; }
            set { this.finishTime = value; }
        }
    }
}
