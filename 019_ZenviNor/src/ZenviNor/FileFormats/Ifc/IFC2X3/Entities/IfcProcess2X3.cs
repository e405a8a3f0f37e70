using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
    /// Represents the IfcProcess entity.
    /// </summary>
    /// <remarks>
    /// The <b>IfcProcess</b> is the supertype that represents a concept of
    /// construction labour work, the following three work types are<br />
    /// represented by the subtypes<br />
    /// .EVENT the start or end point of an activity or procedure,<br />
    /// has no duration of work. Its start is defined by when some<br />
    /// condition becomes true<br />
    /// .TASK represents construction work that has a duration<br />
    /// .PROCEDURE represents a certain method of work execution<br />
    /// An <b>IfcProcess</b> can be combined with other<br />
    /// processes to a task network through sequence relationships.<br />
    /// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcProcess2X3 : IfcObject2X3
	{
		private bool IsRelatingProcess(IfcRelAssignsToProcess2X3 assignment)
		{
			return (assignment.RelatingProcess != null) ? assignment.RelatingProcess.Equals(this) : default(bool);
		}
		private bool IsRelatedInSequence(IfcRelSequence2X3 sequence)
		{
			return (sequence.RelatedProcess != null) ? sequence.RelatedProcess.Equals(this) : default(bool);
		}
		private bool IsRelatingInSequence(IfcRelSequence2X3 sequence)
		{
			return (sequence.RelatingProcess != null) ? sequence.RelatingProcess.Equals(this) : default(bool);
		}
	}

} 
