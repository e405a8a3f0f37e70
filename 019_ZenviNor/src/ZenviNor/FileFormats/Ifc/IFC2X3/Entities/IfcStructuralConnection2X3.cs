namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

    /// <summary>
    /// <para>
    /// A connection is generally used to connect multiple structural members. A connection can be modeled at the object level as an IfcStructuralPointConnection. A point connection is only placed once at one location and then may be assigned to multiple structural curve or surface members.
    /// 
    /// A connection can also be modeled at the geometric level using the IfcStructuralCurveConnection or IfcStructuralSurfaceConnection. A connection defined by IfcStructuralCurveConnection or IfcStructuralSurfaceConnection is a geometric object which is placed in-space between the connected members.
    /// </para>
    /// <para>
    /// <para>HISTORY: New entity in IFC Release 1.0</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcStructuralConnection2X3 : IfcStructuralItem2X3
    {
        /// <summary>
        /// <para>
        /// Boundary condition specified at the structural connection. It can be defined as a set of stiffness values for the degrees of freedom of the connection or by a reference to a predefined support fixity.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcBoundaryCondition2X3 AppliedCondition
        {
            get
            {
                return this.appliedCondition;
            }
            set
            {
                this.appliedCondition = value;
            }
        }

        private IfcBoundaryCondition2X3 appliedCondition;

        private bool IsRelatedConnection(IfcRelConnectsStructuralMember2X3 relation)
        {
            if ((relation.RelatedStructuralConnection != null))
            {
                return relation.RelatedStructuralConnection.Equals(this);
            }
            else
            {
                return false;
            }
        }
    }
}
