namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    using System.CodeDom.Compiler;

    /// <summary>&lt;p&gt;An air terminal box is an apparatus mixing typically cold primary with return air delivered by a VAV system to condition a zone in a building through chilled beams.&lt;/p&gt;</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAirTerminalBox : IfcFlowController
    {
        private IfcAirTerminalBoxTypeEnum? predefinedType;

        /// <summary>Defines the predefined type of air terminal as listed in the associated PMV.&lt;br&gt;In case of COMPOSITEAIRTERMINALBOX the air terminal box consists of multiple parts, as specified by a pset (or several of those). The COMPOSITEAIRTERMINALBOX or NOTDEFINED shall not be used with ElementType being set.</summary>
        [EntityAttribute]
        public IfcAirTerminalBoxTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }
}
