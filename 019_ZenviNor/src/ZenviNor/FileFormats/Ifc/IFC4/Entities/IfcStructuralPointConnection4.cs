using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// IfcStructuralPointConnection provides the support conditions for a structural analysis model defined at a point.An IfcStructuralPointConnection defines a rigid connection of the structural analysis model to environment or another analysis model.
    /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralPointConnection4 : IfcStructuralConnection4
    {
                /// <summary>
                /// Placement in which the support conditions are expressed; null when the record
                /// gives none.
                /// </summary>
                private IfcAxis2Placement3D4 _conditionCoordinateSystem;
        [EntityAttribute]
        public IfcAxis2Placement3D4 ConditionCoordinateSystem
        {
            get
            {
                return _conditionCoordinateSystem;
            }
            set
            {
                _conditionCoordinateSystem = value;
            }
        }

    }
}
