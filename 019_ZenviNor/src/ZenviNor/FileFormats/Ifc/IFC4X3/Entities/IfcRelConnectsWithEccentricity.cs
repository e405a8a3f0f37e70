/*
 * Adds a ConnectionConstraint geometry to the structural member connection. EstimateMaxSize
 * returns a non-null GetOverrideSize value unchanged. Otherwise it takes the parent's full
 * estimate and adds the constraint's estimate.
 */
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities.Kernel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelConnectsWithEccentricity : IfcRelConnectsStructuralMember
    {
        #region Properties
        
        private IfcConnectionGeometry connectionConstraint;
        [IfcEntityProperty]
        public IfcConnectionGeometry ConnectionConstraint { get { return connectionConstraint; } set { connectionConstraint = value; } }
        
        #endregion
        #region Methods
        
        /// <summary>
        /// Starts from the estimate of IfcRelConnectsStructuralMember and adds
        /// ConnectionConstraint.
        /// </summary>
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            // The base method checks GetOverrideSize again and then builds the parent total up
            // from 200, so that starting amount is counted once.
            total = base.EstimateMaxSize();
            // With a parent total of 351 and a constraint estimating 40, the result is 391; a null
            // constraint leaves the parent total unchanged.
            if (ConnectionConstraint != null) total += ConnectionConstraint.EstimateMaxSize();
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
