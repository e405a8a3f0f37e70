using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para> The IfcRelSequence relationship assigned sequence logic to two processes.</para>
	/// <para> The SequenceType indicates the relationship that occurs between the two processes.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelSequence : IfcRelConnects
	{
		private IfcProcess fkbg;
		private IfcProcess fkbh;
		private IfcLagTime fkbi;
		private IfcSequenceEnum? fkbj;
		private IfcLabel fkbk;

		/// <summary>
		/// <para>IfcRelSequence.RelatingProcess : IfcProcess: The related process that triggers the start or finish (depending on the sequence type) of the RelatedProcess. For example if the SequenceType is START_START then an instance of IfcProcess is related to the RelatingProcess attribute that triggers the start of the RelatedProcess.</para>
		/// </summary>
		[IfcAttribute]
		public IfcProcess RelatingProcess
		{
			get
			{
				return this.fkbg;
			}
			set
			{
				this.fkbg = value;
			}
		}
		/// <summary>
		/// <para>IfcRelSequence.RelatedProcess : IfcProcess: The process whose start or finish is controlled by the RelatingProcess.</para>
		/// </summary>
		[IfcAttribute]
		public IfcProcess RelatedProcess
		{
			get
			{
				return this.fkbh;
			}
			set
			{
				this.fkbh = value;
			}
		}
		/// <summary>
		/// <para>IfcRelSequence.TimeLag: The lag time associated to this sequence relationship, i.e. the time that needs to pass at least between the start/finish of the related and relating process.</para>
		/// </summary>
		[IfcAttribute]
		public IfcLagTime TimeLag
		{
			get
			{
				return this.fkbi;
			}
			set
			{
				this.fkbi = value;
			}
		}
		/// <summary>
		/// <para>IfcRelSequence.SequenceType : IfcSequenceEnum: The type of sequence indicating the direction of the sequence relationship. It defines whether the related process triggers off the relating process by start or finish.</para>
		/// </summary>
		[IfcAttribute]
		public IfcSequenceEnum? SequenceType
		{
			get
			{
				return this.fkbj;
			}
			set
			{
				this.fkbj = value;
			}
		}
		/// <summary>
		/// <para>IfcRelSequence.UserDefinedSequenceType : IfcLabel: Where the PredefinedType is set to USERDEFINED, then this attribute may be used to indicate the type as a text string.</para>
		/// </summary>
		[IfcAttribute]
		public IfcLabel UserDefinedSequenceType
		{
			get
			{
				return this.fkbk;
			}
			set
			{
				this.fkbk = value;
			}
		}
	}
}
