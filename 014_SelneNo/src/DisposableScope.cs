/*
 * Gathers IDisposable objects and hands ownership out through Detach, which empties the scope. The
 * nested TempFileBuffer puts a StreamSegment3 over a newly created file and shares it between one
 * writer and one reader. RoundTrip can then write a value with the serializer resolved for its
 * runtime type and read it back. Dispose closes both streams and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class DisposableScope : IResolver
{
    [JsonProperty]
    private List<IDisposable> disposables;

    public DisposableScope()
    {
        disposables = new List<IDisposable>();
    }

    /// <summary>
    /// Zero items yield null, one yields that item itself, and two or more yield a DisposableList
    /// that disposes each in order; the scope is then cleared, so a later Detach with nothing added
    /// returns null.
    /// </summary>
    public IDisposable Detach()
    {
        IDisposable result;
        switch (disposables.Count)
        {
            case 0:
                result = null;
                break;
            case 1:
                result = disposables[0];
                break;
            default:
                result = new DisposableList(disposables);
                break;
        }

        disposables.Clear();
        return result;
    }

    private sealed partial class DisposableList : List<IDisposable>, IDisposable
    {
        public void Dispose()
        {
            foreach (IDisposable item in this)
            {
                item.Dispose();
            }

            // Emptied so a repeated Dispose call has nothing left to dispose.
            Clear();
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    private sealed class TempFileBuffer : IDisposable
    {
        [JsonProperty]
        private string filePath;

        [JsonProperty]
        private FileStream fileStream;

        [JsonProperty]
        private StreamSegment3 stream;

        [JsonProperty]
        private BinaryWriter writer;

        [JsonProperty]
        private BinaryReader reader;

        public TempFileBuffer(string path)
        {
            filePath = path;
            fileStream = File.Create(filePath);
            stream = new StreamSegment3(fileStream, null);
            writer = new BinaryWriter(stream);
            reader = new BinaryReader(stream);
        }

        public T RoundTrip<T>(T value)
        {
            IBinarySerializer serializer = ConverterRegistry.Resolve(value.GetType());
            // Rewinding to the saved position makes the reader start at the bytes just written
            // rather than past them.
            long position = stream.Position;
            serializer.WriteObject(value, writer);
            stream.Position = position;
            return (T)serializer.ReadObject(reader);
        }

        public void Dispose()
        {
            stream.Dispose();
            fileStream.Dispose();
            File.Delete(filePath);
        }
    }
}
