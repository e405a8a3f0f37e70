/*
 * Maps a MatrixTransform element whose Matrix attribute holds the matrix as unparsed text; nothing
 * here checks the count or format of its values.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO
{

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("MatrixTransform", IsNullable = false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class MatrixTransform
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Matrix { get; set; }
    }
}
