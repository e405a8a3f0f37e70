/*
 * Holds three planar force components, one per axis X, Y and Z, as a load entity derived from
 * IfcStructuralLoadStatic4. Each component sits in its own private field behind a property marked
 * with EntityAttribute. The properties only read and write that field, so values set in any order
 * are kept exactly as given and nothing ties the three together.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
        [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralLoadPlanarForce4 : IfcStructuralLoadStatic4
    {
                private IfcPlanarForceMeasure4 _planarForceX;
        [EntityAttribute]
        public IfcPlanarForceMeasure4 PlanarForceX
        {
            get
            {
                return _planarForceX;
            }
            set
            {
                _planarForceX = value;
            }
        }

                private IfcPlanarForceMeasure4 _planarForceY;
        [EntityAttribute]
        public IfcPlanarForceMeasure4 PlanarForceY
        {
            get
            {
                return _planarForceY;
            }
            set
            {
                _planarForceY = value;
            }
        }

                private IfcPlanarForceMeasure4 _planarForceZ;
        [EntityAttribute]
        public IfcPlanarForceMeasure4 PlanarForceZ
        {
            get
            {
                return _planarForceZ;
            }
            set
            {
                _planarForceZ = value;
            }
        }

    }
}
