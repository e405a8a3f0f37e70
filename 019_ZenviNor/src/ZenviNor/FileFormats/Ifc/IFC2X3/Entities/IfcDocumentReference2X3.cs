using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities

    /// <summary>
    /// <para>The&#160;IfcDocumentReference defines the reference to a document, identified by its location.</para>
    /// </summary>
    /// <remarks>
    /// IFC2x Edition 3<br />
    /// </remarks>
    /// <dependencies>
    /// <para><b>in schema:</b> ExternalReferenceResource ;</para>
    /// </dependencies>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcDocumentReference2X3 : IfcExternalReference2X3
    {
        #region Constructors

        #endregion

        #region Attributes

        #endregion

        #region Methods

        private bool IsReferencedBy(IfcDocumentInformation2X3 information)
        {
            return information.DocumentReferences != null && information.DocumentReferences.Contains(this);
        }

        #endregion

        #region Inverse Attributes

        #endregion
    }
    #endregion
}
