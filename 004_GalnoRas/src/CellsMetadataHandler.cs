/*
 * Reads, writes and clears signature metadata for spreadsheet documents handled through
 * Aspose.Cells. GetSignature only builds a SpreadsheetMetadataSignature under the info key and
 * records it in the operation's signature collection. SetSignature and RemoveSignature act on the
 * operation's native document and do nothing when it is not a Workbook.
 */
using System.Collections.Generic;
using Aspose.Cells;
using Aspose.Cells.Properties;
using GalnoRas.Signature.Domain;

internal sealed class CellsMetadataHandler : TypeCache<CellsMetadataHandler>, IMetadataSignatureStore
{
    public MetadataSignature GetSignature(SignatureOperation operation, string value)
    {
        MetadataSignature spreadsheetMetadataSignature = new SpreadsheetMetadataSignature(SignKeys.GetInfoKey(), value);
        operation.GetSignatureCollection().Add(spreadsheetMetadataSignature);
        return spreadsheetMetadataSignature;
    }

    public void SetSignature(SignatureOperation operation, MetadataSignature signature)
    {
        Workbook workbook = operation.GetDocument().GetNativeDocument() as Workbook;
        if (workbook != null)
        {
            CellsMetadataWriter.Write(workbook, signature);
        }
    }

    public void RemoveSignature(SignatureOperation operation)
    {
        Workbook workbook = operation.GetDocument().GetNativeDocument() as Workbook;
        if (workbook != null)
        {
            // Matching property names are gathered first, so removal happens after the enumeration
            // over CustomDocumentProperties has finished rather than during it.
            List<string> list = new List<string>();
            foreach (DocumentProperty property in workbook.CustomDocumentProperties)
            {
                if (SignKeys.IsSignatureEntry(property.Name) || SignKeys.IsInfoEntry(property.Name))
                {
                    list.Add(property.Name);
                }
            }
            foreach (string propertyName in list)
            {
                if (workbook.CustomDocumentProperties.Contains(propertyName))
                {
                    workbook.CustomDocumentProperties.Remove(propertyName);
                }
            }
        }
    }
}
