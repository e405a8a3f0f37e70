/// <summary>
/// An IArchiveHolder that can also open a System.IO.Stream through OpenStream.
/// </summary>
internal interface IStreamSource2 : IArchiveHolder {
    System.IO.Stream OpenStream();
}
