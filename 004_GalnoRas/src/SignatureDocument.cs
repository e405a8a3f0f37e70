/*
 * A signature source loaded from a file path or a stream, carrying load options and a file handler
 * built from the same settings. ReadSeekableStream makes sure the held stream can seek. It opens a
 * stream through the handler when none is held yet, and copies a non-seekable stream into memory,
 * replacing the held stream. FinishLoad can record the stream size in megabytes on the load
 * options, then releases the stream and finishes the options, so it belongs after the last read.
 */
using GalnoRas.Signature;
using GalnoRas.Signature.Options;
using System.IO;
internal sealed class SignatureDocument : SignatureSource
{
    private LoadOptions loadOptions;
    private IStreamHolder settingsProvider;
    public SignatureDocument(string filePath, SignatureSettings settings, LoadOptions loadOptions)
        : base(filePath, settings)
    {
        SetSettingsProvider(new SignatureFileHandler(settings));
        SetLoadOptions(loadOptions);
    }
    public SignatureDocument(Stream stream, SignatureSettings settings, LoadOptions loadOptions)
        : base(stream, settings)
    {
        SetSettingsProvider(new SignatureFileHandler(settings));
        SetLoadOptions(loadOptions);
    }
    public LoadOptions GetLoadOptions()
    {
        return loadOptions;
    }
    public void SetLoadOptions(LoadOptions options)
    {
        loadOptions = options;
    }
    public IStreamHolder GetSettingsProvider()
    {
        return settingsProvider;
    }
    private void SetSettingsProvider(IStreamHolder provider)
    {
        settingsProvider = provider;
    }
    public Stream ReadSeekableStream()
    {
        Stream stream = GetStream();
        // Records whether a stream was held before this call; after a copy only a stream opened
        // here is disposed, and an existing one is left open.
        bool wasProvided = stream != null;
        Stream streamToDispose = null;
        try
        {
            if (stream == null)
            {
                // The opened stream is stored, so later calls reuse it instead of opening again.
                stream = GetSettingsProvider().OpenStream(GetContent());
                SetStream(stream);
            }
            if (!GetStream().CanSeek)
            {
                MemoryStream memoryStream = new MemoryStream();
                // Copies in 32 KB chunks until Read returns 0; a 70000-byte source takes reads of
                // 32768, 32768 and 4464 bytes.
                byte[] buffer = new byte[32768];
                int read = GetStream().Read(buffer, 0, buffer.Length);
                while (read > 0)
                {
                    memoryStream.Write(buffer, 0, read);
                    read = GetStream().Read(buffer, 0, buffer.Length);
                }
                if (!wasProvided)
                {
                    streamToDispose = stream;
                }
                // Rewinds so the caller reads the copy from byte 0.
                memoryStream.Position = 0;
                SetStream(memoryStream);
                stream = GetStream();
            }
        }
        finally
        {
            // streamToDispose is set only after the copy loop ends, so the source is disposed only
            // when the copy completed.
            streamToDispose?.Dispose();
        }
        return stream;
    }
    public long GetStreamLength2()
    {
        long result = 0L;
        // Returns 0 when no stream is held; Stream.Length throws on non-seekable streams, which
        // ReadSeekableStream replaces with a MemoryStream.
        if (GetStream() != null)
        {
            result = GetStream().Length;
        }
        return result;
    }
    public void FinishLoad(bool measureSize)
    {
        // The size is measured before ReleaseStream, while the stream is still held.
        if (GetStream() != null && measureSize)
        {
            double sizeMb = FileHelper3.GetStreamSizeMb(GetStream());
            GetLoadOptions().Accumulate(sizeMb);
        }
        ReleaseStream();
        // Finish runs on the load options whether or not the size was measured.
        GetLoadOptions().Finish();
    }
}
