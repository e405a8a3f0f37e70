namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    using System.CodeDom.Compiler;

    /// <summary>&lt;p&gt;An&lt;strong&gt; &lt;/strong&gt;air terminal is a device to allow air to enter or leave the air distribution system. &lt;/p&gt;</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAirTerminal : IfcFlowTerminal
    {
        private IfcAirTerminalTypeEnum? predefinedType;

        /// <summary>Defines the predefined type of air terminal device as listed in the associated PMV.&lt;br&gt;In case of COMPOSITEAIRTERMINAL the air terminal consists of multiple parts, as specified by a pset (or several of those). The COMPOSITEAIRTERMINAL or NOTDEFINED shall not be used with ElementType being set.</summary>
        [EntityAttribute]
        public IfcAirTerminalTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }
}
