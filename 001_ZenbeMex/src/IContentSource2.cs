/// <summary>
/// A single-method source that returns its content as an IByteHolder.
/// </summary>
internal interface IContentSource2 {
    IByteHolder GetContent();
}
