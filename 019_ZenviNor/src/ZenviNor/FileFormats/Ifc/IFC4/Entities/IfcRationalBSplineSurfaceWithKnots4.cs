using System;
using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// <summary>
	///     <p>
	///         <p>
	///             <div class="definitions">
	///                 <div class="definition">
	///                     <strong>
	///                         IfcRationalBSplineSurfaceWithKnots4
	///                     </strong>
	///                     <div class="panel-body">
	///                         <p>
	///                             <p>
	/// The IfcRationalBSplineSurfaceWithKnots defines an attribute WeightsData, in addition to the inherited attributes from
	///           IfcBSplineSurface and the knots from IfcBSplineSurfaceWithKnots, and consequently a non-rational weight value associated
	///           with each IfcCartesianPoint in the nested lists of IfcCartesianPoints comprising ControlPointsList.
	/// </p>
	///                         </p>
	///                     </div>
	///                 </div>
	///             </div>
	///         </p>
	///     </p>
	/// </summary>
	/// 
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcRationalBSplineSurfaceWithKnots4 : IfcBSplineSurfaceWithKnots4
	{
        #region Fields
        private IfcCollection2D<IfcReal4> weightsData;
        #endregion
        #region Properties
		///
		/// <summary>
		///     Attribute EXPLICIT
		///     WeightsData [i][j] is the weight of ControlPoints [i][j].
		/// </summary>
		///
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcReal4))]
		public IfcCollection2D<IfcReal4> WeightsData { get { return this.weightsData; } set { this.weightsData = value; } }
        #endregion
    }
}
