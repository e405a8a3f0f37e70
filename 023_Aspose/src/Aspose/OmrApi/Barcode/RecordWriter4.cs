using System.IO;

// ReSharper disable once IdentifierTypo
namespace Aspose.OmrApi.Barcode;

internal abstract class RecordWriter4
{
    /// <summary>
    /// Serializes one record to the writer; subclasses define the field layout.
    /// </summary>
    internal abstract void Write(BinaryWriter d, Record2 v);
}
