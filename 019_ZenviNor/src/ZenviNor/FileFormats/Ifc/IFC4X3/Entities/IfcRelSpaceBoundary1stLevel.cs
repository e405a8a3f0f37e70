using System;
using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para> The IfcRelSpaceBoundary1stLevel is a subordinate binary association relationship.  The IfcRelSpaceBoundary1stLevel associates a bounding instance of IfcElement to an instance of IfcSpace.  In case where an element is bounding multiple spaces, then an instance of IfcRelSpaceBoundary1stLevel is needed for each space the IfcElement is bounding.</para> 
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelSpaceBoundary1stLevel : IfcRelSpaceBoundary
	{
		private IfcRelSpaceBoundary1stLevel fkbs;

		/// <summary>
		/// <para>IfcRelSpaceBoundary1stLevel.ParentBoundary : IfcRelSpaceBoundary1stLevel:  Reference to a 1st level space boundary instance that is the parent in the 2nd level space boundary-to-parent space boundary.</para>
		/// <para>HISTORY: New entity in IFC2x3.</para>
		/// </summary>
		[IfcAttribute]
		public IfcRelSpaceBoundary1stLevel ParentBoundary
		{
			get
			{
				return this.fkbs;
			}
			set
			{
				this.fkbs = value;
			}
		}
		
        private bool BoundsElement(IfcRelSpaceBoundary1stLevel a)
        {
            if (a.ParentBoundary == null)
            {
                return false;
            }

            return a.ParentBoundary.Equals(this);
		}     
		
	}
}
