using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: Preferred interpretation of the two (equivalent) trimming definitions, typically indicated in an IFC
    /// product definition data exchange among participants. If PARAMETER is set, then the trimming curves are to be used
    /// to interpret the trimming. If the preference is CARTESIAN, then the trimming point list is to be used. If
    /// UNSPECIFIED, then either option is applicable. NOTE: the trimming curve with its ability to hold composite curves,
    /// offers the options to hold trimmings in the 3D space with the preference type PARAMETER as well.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcTrimmingPreference4
    {
        CARTESIAN,
        PARAMETER,
        UNSPECIFIED
    }
}
