using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLocalPlacement : IfcObjectPlacement, tez, fpb
    {
        fpb tez.__nae98402edbd156b431913f82() => this.PlacementRelTo;
        IIfcSelect tez.__nec46ab1251818b622c92d7f5() => this.RelativePlacement;
        /// <summary>
        /// Defines the ObjectPlacement against which the relative placement
        /// of this local placement is made.
        /// </summary>
        private IfcObjectPlacement placementRelTo;
        /// <summary>
        /// Defines the relative placement of this local ObjectPlacement
        /// against the placement's PlacementRelTo object.
        /// </summary>
        private IfcAxis2Placement relativePlacement;

        [zkb]
        public IfcObjectPlacement PlacementRelTo
        {
            get => this.placementRelTo;
            set => this.placementRelTo = value;
        }

        [zkb]
        public IfcAxis2Placement RelativePlacement
        {
            get => this.relativePlacement;
            set => this.relativePlacement = value;
        }
    }
}
