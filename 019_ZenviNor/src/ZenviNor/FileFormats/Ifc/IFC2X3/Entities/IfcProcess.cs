namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  using ZenviNor.FileFormats.Ifc.IFC2X3.Leaves;
  using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
  using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
  using ZenviNor.FileFormats.Ifc.IFC2X3.Interface;
  using System.CodeDom.Compiler;
  using System;
  
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcProcess : IfcObject
	{
		#region Inverse Attributes
		
		/// <summary>
		/// Inverse Attribute for
		/// </summary>
		bool OfProcess(IfcRelAssignsToProcess _source_)  => (object)_source_.RelatingProcess != null && _source_.RelatingProcess.Equals(this);
			/// <summary>
		/// Inverse Attribute for
		/// </summary>
		bool IsSuccessorFrom(IfcRelSequence _source_)  => (object)_source_.RelatedProcess != null && _source_.RelatedProcess.Equals(this);
			/// <summary>
		/// Inverse Attribute for
		/// </summary>
		bool IsPredecessorTo(IfcRelSequence _source_)  => (object)_source_.RelatingProcess != null && _source_.RelatingProcess.Equals(this);
				#endregion Inverse Attributes

	} // IfcProcess
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities
