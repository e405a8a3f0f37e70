namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Reader;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Writer;
    using System.CodeDom.Compiler;

    /// <summary>
    /// IfcPerformanceHistory
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPerformanceHistory : IfcControl
    {
        private IfcLabel lifeCyclePhase;
        private IfcPerformanceHistoryTypeEnum? predefinedType;

        [IfcEntityMemberAttribute]
        public IfcLabel LifeCyclePhase
        {
            get
            {
                return this.lifeCyclePhase;
            }

            set
            {
                this.lifeCyclePhase = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcPerformanceHistoryTypeEnum? PredefinedType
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
