namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionSystem : IfcSystem
    {
        private IfcLabel longName;
        private IfcDistributionSystemEnum? predefinedType;
        
        [IfcProperty]
        public IfcLabel LongName
        {
            get { return longName; }
            set { longName = value; }
        }
        
        [IfcProperty]
        public IfcDistributionSystemEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
}
