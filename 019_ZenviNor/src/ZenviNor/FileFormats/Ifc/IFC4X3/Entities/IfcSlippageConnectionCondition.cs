using System.CodeDom.Compiler;
using System.Xml.Serialization;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para>
	/// The IfcSlippageConnectionCondition specifies the pelvilia-translation at one ends (bounds) of an IfcStructuralCurveMember. The set of N parameters listed for the OBJECT within the N attributes of the STRUCTURAL_LOAD_CASE.USER_DEFINED attribute specifies the boundary conditions at x = 0. If the boundary is at the end of the beam, then this is x = L, where L is the curve length of the beam's axis. This type is to be used for the modelling of connections with a small distance between the holes and therefore small torsional stiffness.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSlippageConnectionCondition : IfcStructuralConnectionCondition
	{
		#region Fields

		private IfcLengthMeasure slippageX;
		private IfcLengthMeasure slippageY;
		private IfcLengthMeasure slippageZ;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Specifies the translation in x-direction that is subject to the restraint conditions.
		/// </summary>
		public IfcLengthMeasure SlippageX
		{
			get { return slippageX; }
			set
			{
				slippageX = value;
			}
		}

		/// <summary>
		/// Specifies the translation in y-direction that is subject to the restraint conditions. 
		/// </summary>
		public IfcLengthMeasure SlippageY
		{
			get { return slippageY; }
			set
			{
				slippageY = value;
			}
		}

		/// <summary>
		/// Specifies the translation in z-direction that is subject to the restraint conditions. 
		/// </summary>
		public IfcLengthMeasure SlippageZ
		{
			get { return slippageZ; }
			set
			{
				slippageZ = value;
			}
		}

		#endregion Properties
	}
}
