/// <summary>
/// Read-only name, file extension and MIME code describing one format.
/// </summary>
internal interface IFormatDescriptor
{
    string Name { get; }

    string FileExtension { get; }

    string MimeCode { get; }
}
