using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>PlanarBox</summary>
    [ComVisibleAttribute(false)]
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPlanarBox4X3 : IfcPlanarExtent4X3
    {
        private IfcAxis2Placement4X3 _placement;

        /// <summary>Placement attribute.</summary>

        [EntityAttribute]
        public IfcAxis2Placement4X3 Placement
        {
            get { return _placement; }
            set { _placement = value; }
        }
    }
}
