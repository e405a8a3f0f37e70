using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// An <strong>IfcConic</strong> is a family of curves generated from the intersection of a cone with an infinite plane. There are three categories of conic sections: circles, ellipses and hyperbolas.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcConic.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcConic4X3 : IfcCurve4X3, IRangeSpan, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		/// <summary>
		/// The range minimum is element 0 of the values from the unit of the placement's underlying
		/// value; this assumes that value implements IUnitEntity, else the cast throws.
		/// </summary>
		Double IRangeSpan.GetMinimum()
		{
			return ((IUnitEntity)Position.Value).GetUnit().GetValues()[0];
		}
		/// <summary>
		/// The maximum is element 1 of the same values, so the unit must yield at least two values
		/// or the indexer throws.
		/// </summary>
		Double IRangeSpan.GetMaximum()
		{
			return ((IUnitEntity)Position.Value).GetUnit().GetValues()[1];
		}
		/// <summary>
		/// The placement select itself is returned as the choice, unconverted, so callers see the
		/// same object as Position.
		/// </summary>
		IIfcSelect IRangeSpan.GetChoice()
		{
			return Position;
		}
		
		private IfcAxis2Placement4X3 _position;
		/// <summary>
		/// For 2D geometry, the position of the <strong>IfcConic</strong> is defined by an <code>IfcAxis2Placement2D</code>, for 3D geometry, it is defined by an <code>IfcAxis2Placement3D</code>. Reference to this 2D or 3D axis placement is given by the <code>Position</code> attribute. The <em>x, y, (z)</em> location coordinates of this Axis2Placement identify the location of the local origin of the conic.
		/// </summary>
		[EntityAttribute]
		public IfcAxis2Placement4X3 Position { get { return _position; } set { _position = value; }} 
	}
}
