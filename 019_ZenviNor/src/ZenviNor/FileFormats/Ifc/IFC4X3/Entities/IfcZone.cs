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
    public class IfcZone : IfcSystem
    {
        private IfcLabel longName;
        [ExplicitAttribute]
        public IfcLabel LongName
        {
            get { return this.longName; }
            set { this.longName = value; }
        }
    }
}
