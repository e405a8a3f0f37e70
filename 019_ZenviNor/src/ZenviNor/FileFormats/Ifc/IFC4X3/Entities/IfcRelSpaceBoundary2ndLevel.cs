using System;
using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para>The IfcRelSpaceBoundary2ndLevel is a subordinate binary association relationship.  The IfcRelSpaceBoundary2ndLevel associates two IfcRelSpaceBoundary1stLevel relationships, whereas one indicates the first level space boundary and its opposite the corresponding boundary of the space on the other side of the space boundary. The instance of the IfcRelSpaceBoundary2ndLevel will connect both instances of an adjacent space.</para>
	/// <para>In case where an element is bounding multiple spaces, then an instance of IfcRelSpaceBoundary1stLevels is needed for each IfcSpace boundary the IfcElement is forming.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelSpaceBoundary2ndLevel : IfcRelSpaceBoundary1stLevel
	{
		private IfcRelSpaceBoundary2ndLevel fkbu;

		/// <summary>
		/// <para>IfcRelSpaceBoundary2ndLevel.CorrespondingBoundary: An instance that defines the corresponding boundary of the IfcRelSpaceBoundary2ndLevel instance. Both instances should define the same façade. In case where instances of IfcRelSpaceBoundary2ndLevel are grouped, then the attribute may be left empty. In such case the attribute is optional.</para>
		/// <para> HISTORY: New entity in IFC2x3.</para>
		/// </summary>
		[IfcAttribute]
		public IfcRelSpaceBoundary2ndLevel CorrespondingBoundary
		{
			get
			{
				return this.fkbu;
			}
			set
			{
				this.fkbu = value;
			}
		}
		
        private bool CorrespondingBoundary_IsInverseOf(IfcRelSpaceBoundary2ndLevel a)
        {
            if (a.CorrespondingBoundary == null)
            {
                return false;
            }

            return a.CorrespondingBoundary.Equals(this);
        }
	}
}
