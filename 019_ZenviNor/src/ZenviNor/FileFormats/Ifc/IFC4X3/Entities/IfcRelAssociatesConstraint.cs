/*
 * Models a constraint association that holds an optional Intent label and a RelatingConstraint
 * entity. EstimateMaxSize returns a non-null GetOverrideSize value unchanged. Otherwise it adds
 * the estimate of each attribute that is set to a fixed 200.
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
    public class IfcRelAssociatesConstraint : IfcRelAssociates
    {
        #region Properties
        
        private IfcLabel intent;
        [IfcEntityProperty]
        public IfcLabel Intent { get { return intent; } set { intent = value; } }

        private IfcConstraint relatingConstraint;
        [IfcEntityProperty]
        public IfcConstraint RelatingConstraint { get { return relatingConstraint; } set { relatingConstraint = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // A null Intent still adds one, whereas a null RelatingConstraint adds nothing. With
            // no Intent and a constraint estimating 50, the result is 200 + 1 + 50 = 251.
            if (Intent != null) {
                total += Intent.EstimateMaxSize();
            } else {
                total += 1;
            }

            if (RelatingConstraint != null) total += RelatingConstraint.EstimateMaxSize();
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
