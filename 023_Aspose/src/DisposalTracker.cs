/*
 * Makes detached copies of objects by writing each one through its serializer to a new temporary
 * file and reading it back. Every temporary file stays open in a TempFileCopy until ownership is
 * handed off. Detach hands all pending copies to the caller as one IDisposable and empties the
 * tracker, so later Track calls start a new batch. Disposing that result closes the streams and
 * deletes the files.
 */
using System;
using System.Collections.Generic;
using System.IO;

[Category(CategoryKind.Class)]
internal sealed class DisposalTracker : ub
{
    [ArrayProperty]
    private List<IDisposable> disposables;

    public DisposalTracker()
    {
        disposables = new List<IDisposable>();
    }

    public T Track<T>(T item) where T : class
    {
        // A null item returns early, so no temporary file is created and nothing is tracked.
        if (item == null)
        {
            return null;
        }

        TempFileCopy copy = new TempFileCopy(TempPathProvider.mtv());
        T result = copy.RoundTrip(item);
        disposables.Add(copy);
        return result;
    }

    /// <summary>
    /// For 0 copies this returns null, for 1 it returns that copy, and for more it returns a
    /// DisposableList built from a copy of the list. Clearing afterwards means the tracker no
    /// longer holds anything that the caller now owns.
    /// </summary>
    public IDisposable Detach()
    {
        var count = disposables.Count;
        IDisposable result;
        switch (count)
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

    [Category(CategoryKind.Class)]
    private sealed class TempFileCopy : IDisposable
    {
        [ArrayProperty]
        private string path;

        [ArrayProperty]
        private FileStream fileStream;

        [ArrayProperty]
        private SubStream stream;

        [ArrayProperty]
        private BinaryWriter writer;

        [ArrayProperty]
        private BinaryReader reader;

        public TempFileCopy(string path)
        {
            this.path = path;
            fileStream = File.Create(this.path);
            stream = new SubStream(fileStream, null);
            writer = new BinaryWriter(stream);
            reader = new BinaryReader(stream);
        }

        [ConstructorMarker]
        private TempFileCopy()
        {
        }

        public T RoundTrip<T>(T value)
        {
            ISerializer serializer = SerializerLookup.d(value.GetType());
            // The start position is saved so that the reader rewinds to exactly the bytes just
            // written, not to the end of the stream.
            long position = stream.Position;
            serializer.Serialize(value, writer);
            stream.Position = position;
            return (T)serializer.Deserialize(reader);
        }

        public void Dispose()
        {
            // The wrapper and the file stream are disposed before the file is deleted, so no open
            // handle remains on it.
            stream.Dispose();
            fileStream.Dispose();
            File.Delete(path);
        }
    }

    private sealed class DisposableList : List<IDisposable>, IDisposable
    {
        public DisposableList(IEnumerable<IDisposable> items) : base(items)
        {
        }

        public void Dispose()
        {
            // Disposes the items in the order they were added. Clearing afterwards drops the
            // references.
            foreach (IDisposable item in this)
            {
                item.Dispose();
            }

            Clear();
        }
    }
}
