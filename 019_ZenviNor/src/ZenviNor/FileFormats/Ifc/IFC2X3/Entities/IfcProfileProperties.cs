using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcProfileProperties : IfcEntityBase
    {
        private IfcLabel ProfileName_;
        private IfcProfileDef ProfileDefinition_;

        [zkb]
        public IfcLabel ProfileName
        {
            get
            {
                return this.ProfileName_;
            }
            set
            {
                this.ProfileName_ = value;
            }
        }

        [zkb]
        public IfcProfileDef ProfileDefinition
        {
            get
            {
                return this.ProfileDefinition_;
            }
            set
            {
                this.ProfileDefinition_ = value;
            }
        }
    }
}
