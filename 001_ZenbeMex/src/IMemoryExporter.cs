/// <summary>
/// Exports the part at a PartUri as a MemoryStream.
/// </summary>
internal interface IMemoryExporter
{
    System.IO.MemoryStream Export(PartUri uri);
}
