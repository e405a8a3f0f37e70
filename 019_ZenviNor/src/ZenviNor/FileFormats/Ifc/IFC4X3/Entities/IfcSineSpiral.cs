using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	///<summary>
	/// A spiral curve is defined through an equation in polar coordinates.
	/// </summary>
	/// <remarks>
	/// The sine spiral is a transition curve that has a linear term, a constant term, and a sine term.
	/// 
	/// A sine function can be superimposed that should be sum  so that the overlaps (undershots) have the amplitude *SineTerm*  and the wavelength  $2 &#x5C;&#x70;&#x69;&#x20;&#x7B;L_&#x73;&#x7D;$ over the length  $&#x5C;&#x72;&#x68;&#x6F;_&#x7B;&#x73;&#x7D;$.
	/// 
	///    $&#x5C;&#x63;&#x6F;&#x73;&#x5C;&#x76;&#x61;&#x72;&#x70;&#x68;&#x69;&#x20;(&#x5C;&#x72;&#x68;&#x6F;) = &#x5C;&#x53;&#x69;&#x67;&#x6E;&#x28;&#x5C;&#x43;&#x75;&#x72;&#x76;&#x61;&#x74;&#x75;&#x72;&#x65;&#x29; &#x5C;&#x5B; &#x7B;&#x5C;&#x72;&#x68;&#x6F;&#x5E;&#x32;&#x7D;&#x2F;&#x32; - &#x5C;&#x53;&#x69;&#x6E;&#x65;&#x54;&#x65;&#x72;&#x6D; &#x7B;&#x6E;&#x5E;&#x32;&#x7D; &#x5C;&#x73;&#x69;&#x6E;&#x28;&#x6E;&#x5C;&#x72;&#x68;&#x6F;&#x29;&#x20;$ 
	/// 
	///     $&#x5C;&#x73;&#x69;&#x6E;&#x5C;&#x76;&#x61;&#x72;&#x70;&#x68;&#x69;&#x20;&#x28;&#x5C;&#x72;&#x68;&#x6F;&#x29; = &#x5C;&#x53;&#x69;&#x67;&#x6E;&#x28;&#x5C;&#x43;&#x75;&#x72;&#x76;&#x61;&#x74;&#x75;&#x72;&#x65;&#x29;&#x20;&#x5C;&#x5B; &#x7B;&#x5C;&#x72;&#x68;&#x6F;&#x5E;&#x31;&#x7D;&#x2F;&#x31; - &#x5C;&#x53;&#x69;&#x6E;&#x65;&#x54;&#x65;&#x72;&#x6D; &#x6E; &#x5C;&#x63;&#x6F;&#x73;&#x28;&#x6E;&#x5C;&#x72;&#x68;&#x6F;&#x29;&#x20;&#x5D; $
	/// 
	/// The variables defining the sine spiral can be expressed as:
	/// 
	///    $&#x5C;&#x6E;&#x20;&#x3D;&#x20;&#x5C;&#x66;&#x72;&#x61;&#x63;&#x7B;&#x70;&#x69;&#x20;&#x7D;&#x7B;&#x4C;&#x5F;&#x53;&#x7D;&#x5C;&#x71;&#x75;&#x61;&#x64;&#x657;&#x71;&#x75;&#x61;&#x64;&#x20;&#x5C;&#x6D;&#x62;&#x6F;&#x78;&#x7B;&#x61;&#x6E;&#x64;&#x20;&#x7D; &#x5C;&#x71;&#x75;&#x61;&#x64;&#x5C;&#x71;&#x75;&#x61;&#x64;706F;&#x5C;&#x71;&#x75;&#x61;&#x64;&#x20;&#x5C;&#x53;&#x69;&#x6E;&#x65;&#x54;&#x65;&#x72;&#x6D; &#x3D;&#x20;&#x5C;&#x66;&#x72;&#x61;&#x63;&#x7B;&#x5C;&#x63;&#x75;&#x72;&#x76;&#x61;&#x74;&#x75;&#x72;&#x65;&#x5E;&#x32;&#x7D; &#x7B;&#x70;&#x69;&#x5E;&#x32;&#x5C;&#x43;&#x75;&#x72;&#x76;&#x61;&#x74;&#x75;&#x72;&#x65;&#x20;&#x4C;&#x5F;&#x53;&#x7D;&#x20;$
	/// 
	/// Accordingly, the sine spiral can be expressed as follows
	/// 
	///    $&#x5C;&#x72;&#x68;&#x6F;&#x20;&#x3D;&#x20;&#x5C;&#x73;&#x69;&#x67;&#x6D;&#x61;&#x20;&#x2B;&#x20;&#x5C;&#x6E;&#x20;&#x53;&#x5F;&#x54;&#x20;&#x2B;&#x20;&#x5C;&#x53;&#x69;&#x6E;&#x65;&#x54;&#x65;&#x72;&#x6D;&#x20;&#x5C;&#x73;&#x69;&#x6E;(&#x5C;&#x6E;&#x5C;&#x72;&#x68;&#x6F;)$ 
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSineSpiral : IfcSpiral
	{
		IfcLengthMeasure _SineTerm;
		IfcLengthMeasure _LinearTerm;
		IfcLengthMeasure _ConstantTerm;
		
		///<summary>
		/// The distance $S_&#x53;$ from the centre of gravity of the sine spiral to the point of origin.
		/// </summary>
		/// <remarks>
		/// NOTE  The length $S_&#x53; &#x3D; L_&#x53; &#x2F; &#x70;&#x69;&#x20;&#x3D;&#x20;2 &#x53;&#x69;&#x67;&#x6E;&#x28;&#x63;&#x75;&#x72;&#x76;&#x61;&#x74;&#x75;&#x72;&#x65;&#x29;&#x20;&#x2F; &#x6E;$ from the point of origin of the sine-spiral returns the parameter length of the spiral. The distance difference from $S_&#x53;$ allows for a parallel translation of the sine-spiral coordinate system perpendicular to the sine spiral orientation.
		/// </remarks>

		[PropertyPosition]
		public IfcLengthMeasure SineTerm {
			get => _SineTerm;
			set => _SineTerm = value;
		}

		///<summary>
		/// The linear term of the equation in a sine spiral.
		/// </summary>

		[PropertyPosition]
		public IfcLengthMeasure LinearTerm {
			get => _LinearTerm;
			set => _LinearTerm = value;
		}

		///<summary>
		/// The constant term of the equation in a sine spiral.
		/// </summary>

		[PropertyPosition]
		public IfcLengthMeasure ConstantTerm {
			get => _ConstantTerm;
			set => _ConstantTerm = value;
		}
	}
}
