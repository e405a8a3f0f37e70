namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Provides the possible types for a <c>IfcDocumentInformation</c>.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcDocumentConfidentialityEnum4
{
    PUBLIC,
    RESTRICTED,
    CONFIDENTIAL,
    PERSONAL,
    USERDEFINED,
    NOTDEFINED
}
