/// <summary>
/// File contract covering visibility and open state, root and current layer lookup, context
/// creation, byte length, text reading, entry writing, flushing, closing and reopening.
/// </summary>
internal interface IFileReader
{
    bool IsVisible();

    bool IsOpen();

    ILayerMapper ResolveRoot();

    ykl CreateContext();

    ILayerMapper ResolveCurrent();

    ulong ByteLength();

    string ReadText();

    bool TryFlush();

    void WriteEntry(string name, bool overwrite, bool flush);

    void Close();

    void Reopen();
}
