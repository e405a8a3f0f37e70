using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// The structural point connection defines a connection between a structural entity and a structural member. The connection may also be to a point. 
    ///The axis of the IfcStructuralPointConnection determines the directions of local coordinate system for the structural connection. If defined,
    ///it overrides the referencing structural analysis models local coordinate system of the structural connection.
	///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcStructuralPointConnection : IfcStructuralConnection
    {
        private IfcAxis2Placement3D conditionCoordinateSystem;

		/// <summary>
		/// Definition of the local coordinate system of the structural connection. If defined, overrides the
        ///specification of the referencing <see cref="IfcStructuralAnalysisModel"/> for this particular structural connection.
		///</summary>
        [zkb]
        public IfcAxis2Placement3D ConditionCoordinateSystem
        {
            get
            {
                return conditionCoordinateSystem;
            }
            set
            {
                conditionCoordinateSystem = value;
            }
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
