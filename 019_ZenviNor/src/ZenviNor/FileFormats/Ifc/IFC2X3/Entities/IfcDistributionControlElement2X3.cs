using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities

    /// <summary>
    /// <para>The control element class is a subtype of distribution element that adds a control element identifier, and is used to control the flow of a medium through an&#160;<a href="http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifcsharedbldgserviceelements/lexical/ifcdistributionflowelement.htm">IfcDistributionFlowElement</a>.</para>
    /// <para>EXAMPLE An electric switch may be used to control the flow of electricity into an electric circuit, or to control the level of lighting from lighting devices.</para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcDistributionControlElement2X3 : IfcDistributionElement2X3
    {
        #region Constructors

        #endregion

        #region Attributes

        private IfcIdentifier2X3 controlElementId;
        /// <summary>
        /// <para>Identifier of the control element.</para>
        /// </summary>
        [EntityAttribute]
        public IfcIdentifier2X3 ControlElementId { get { return this.controlElementId; } set { this.controlElementId = value; } }

        #endregion

        #region Methods

        private bool IsRelatedControlElementOf(IfcRelFlowControlElements2X3 relation)
        {
            return relation.RelatedControlElements != null && relation.RelatedControlElements.Contains(this);
        }

        #endregion

        #region Inverse Attributes

        #endregion
    }
    #endregion
}
