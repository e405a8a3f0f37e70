using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Definition from IFC4: IfcProcess defines an activity (taking always time) which makes use of input and creates output. It is therefore capable to change products or resource usage over time. Since the relationship to input and output as well as the attributes of their products and resources can be handled by the inherited IfcRelProcess objects ('flow connections'), the main part of an IfcProcess object definition is the reference to the relating and inherited IfcTypeProcess object, naming, and certain time relationship definitions.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcProcess4 : IfcObject4
{
		// Inverse Attributes
		private bool IsPredecessorTo (IfcRelSequence4 v) { return v.RelatingProcess != null && v.RelatingProcess.Equals(this); }
		private bool IsSuccessorFrom (IfcRelSequence4 v) { return v.RelatedProcess != null && v.RelatedProcess.Equals(this); }
		private bool OperatesOn (IfcRelAssignsToProcess4 v) { return v.RelatingProcess != null && v.RelatingProcess.Equals(this); }

		// Explicit Attributes

 private IfcIdentifier4 identification;
/// <summary>
		/// Identifier of a process used for a particular purpose or in a related context, expressed as a text string. Its use is identical to the use of key in other computer-based manufacturing standards. It may appear in user interface displays. The Identification occurs in addition to the Name that is inherited from the IfcRoot.
		/// </summary>
		[EntityAttribute]
		public IfcIdentifier4 Identification
		{
			get { return identification; }
			set
			{
				identification = value;
			}

		}
 private IfcText4 longDescription;
/// <summary>
		/// Readable form of description data about a process with a non-terse label or tag for purposes of display. It may be displayed in process presentations and in user interface lists.
		/// </summary>
		[EntityAttribute]
		public IfcText4 LongDescription
		{
			get { return longDescription; }
			set
			{
				longDescription = value;
			}

		}
}
}
