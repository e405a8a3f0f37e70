using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities

    /// <summary>
    /// <para>The distribution flow element class is a subtype of distribution element that indicates that this element is part of the&#160;<a href="http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/productextension/lexical/ifcdistributionflowelement.htm">IfcDistributionFlowElement</a>&#160;structure of a&#160;<a href="http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/productextension/lexical/ifcdistributionelement.htm">IfcDistributionElement</a>.</para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcDistributionFlowElement2X3 : IfcDistributionElement2X3
    {
        #region Constructors

        #endregion

        #region Attributes

        #endregion

        #region Methods

        private bool IsRelatingFlowElementOf(IfcRelFlowControlElements2X3 relation)
        {
            return !ReferenceEquals(relation.RelatingFlowElement, null) && relation.RelatingFlowElement.Equals(this);
        }

        #endregion

        #region Inverse Attributes

        #endregion
    }
    #endregion
}
