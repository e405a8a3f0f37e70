using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>An enery conversion device that facilitates heat exchange and transfers heat between a heat source and a heat sink.</summary>
	/// <remarks>
	///   <para>IfcTubeBundle is an IfcEnergyConversionDevice that creates a set of piping that is intended to conduct transfer of heat between a heat source (or sink) surrounding the pipes and the fluid contained within the pipes themselves. For example, a boiler might make use of a tube bundle to warm the water that runs through its pipes.</para>
	///   </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTubeBundle : IfcEnergyConversionDevice
	{
		private System.Nullable<IfcTubeBundleTypeEnum> predefinedType;

		/// <summary>Identifies the predefined types of a tube bundle from which the type required may be set.</summary>
		[IfcProperty]
		public System.Nullable<IfcTubeBundleTypeEnum> PredefinedType
		{
			get { return this.predefinedType;}
			set { this.predefinedType = value; }
		}
	}
	
}
