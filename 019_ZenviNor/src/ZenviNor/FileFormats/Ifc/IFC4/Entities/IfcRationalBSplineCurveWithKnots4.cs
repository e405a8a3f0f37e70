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
	///                         IfcRationalBSplineCurveWithKnots4
	///                     </strong>
	///                     <div class="panel-body">
	///                         <p>
	///                             <p>
	/// The IfcRationalBSplineCurveWithKnots defines an attribute WeightsData, in addition to the inherited attributes from IfcBSplineCurve
	/// and the attribute KnotMultiplicities from IfcBSplineCurveWithKnots.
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
	public class IfcRationalBSplineCurveWithKnots4 : IfcBSplineCurveWithKnots4
	{
        #region Fields
        private IfcCollection<IfcReal4> weightsData;
        #endregion
        #region Properties
		///
		/// <summary>
		///     Attribute EXPLICIT
		/// </summary>
		///
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcReal4))]
		public IfcCollection<IfcReal4> WeightsData { get { return this.weightsData; } set { this.weightsData = value; } }
        #endregion
    }
}
