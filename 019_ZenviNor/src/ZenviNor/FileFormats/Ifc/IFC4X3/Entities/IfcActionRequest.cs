namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    using System.CodeDom.Compiler;

    /// <summary>An action request is an object that collects action items for a single source (performing authority).</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcActionRequest : IfcControl
    {
        private IfcActionRequestTypeEnum? predefinedType;
        private IfcLabel status;
        private IfcText longDescription;

        [EntityAttribute]
        public IfcActionRequestTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
        [EntityAttribute]
        public IfcLabel Status
        {
            get => this.status;
            set => this.status = value;
        }
        [EntityAttribute]
        public IfcText LongDescription
        {
            get => this.longDescription;
            set => this.longDescription = value;
        }
    }
}
