using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// A permit is a specific IfcControl that allows IfcConstructionResource instances and building operations to construct, modify.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Definition from IAI: A permit is a specific IfcControl that allows IfcResource instances and works to construct, modify, or utilize IfcProduct.
    /// </para>
    /// <para>
    /// Inheritance:
    /// </para>
    /// <para>
    ///    IfcRoot <- IfcObject <- IfcControl <- IfcPermit
    /// </para>
    /// <para>Is abstract: no</para>
    /// <para>
    /// HISTORY: New entity in IFC Release 2.0
    /// </para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPermit : IfcControl
    {
        private IfcIdentifier permitID;

        /// <summary>
        /// The alphanumeric string assigned to the permit.
        /// </summary>
        [zkb]
        public IfcIdentifier PermitID
        {
            get { return this.permitID; }
            set { this.permitID = value; }
        }

    }

}
