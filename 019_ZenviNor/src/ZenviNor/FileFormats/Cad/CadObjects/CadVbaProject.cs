namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using ZenviNor.FileFormats.Cad.CadConsts;
    using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Nothing in this class keeps BytesNumber equal to BinaryObjectData.Length. Assigning one
    /// leaves the other as it was.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("csharpsquid", "S3886", Justification = "Not appropriate for COM Visible elements.")]
    /// <summary>
    /// VBAProject objects store VBA macros that are a part of drawing.
    /// Source: https://images.autodesk.com/adsk/files/autocad_2012_pdf_dxf-reference_enu.pdf .
    /// </summary>
    public class CadVbaProject : CadBaseObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CadVbaProject"/> class and sets default values
        /// </summary>
        public CadVbaProject()
        {
            // The type name is fixed at construction. The data starts as
            // CadBinaryAttribute.EmptyBinaryData rather than null.
            this.SetTypeName(CadObjectTypeName.VBA_PROJECT);
            this.BinaryObjectData = CadBinaryAttribute.EmptyBinaryData;
        }

        /// <summary>
        /// Gets or sets number of bytes in the stream.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad090, CadParameterType.MustHave, SubClassMarkers.AcDbVbaProject)]
        public int BytesNumber { get; set; }

        /// <summary>
        /// Gets or sets stream. Only visible in R13 and earlier. This would be a BINARY CHUNK. 
        /// The DXF reader appends the chunk to the previous chunk and continues to read binary bytes until the BytesNumber is exhausted. 
        /// The objects main data chunk can be built of serveral BINARY CHUNK portions in the DXF file. 
        /// Only code 310 entities up to the expected byte count are used. By this mechanism, DXF can support chunks over 127 bytes long.
        /// </summary>
        [CadBinary(CadEntityAttribute.Cad310, CadParameterType.MustHave, SubClassMarkers.AcDbVbaProject)]
        public byte[] BinaryObjectData { get; set; }

        [System.Runtime.CompilerServices.SpecialName]
        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.VBA_PROJECT;
        }

        internal override void Accept(ICadEntityVisitor visitor)
        {
            // This is double dispatch to the visitor's Visit overload for CadVbaProject.
            visitor.Visit(this);
        }
    }
}
