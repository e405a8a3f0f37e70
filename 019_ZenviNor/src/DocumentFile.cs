/*
 * Opens a document by asking an EmfRecordReader and then a RecordStreamReader whether the stream
 * is valid, and returns the handler of the first one that accepts it. Each instance carries a
 * JilCollection state. Equality and hashing are based on that state, and Dispose clears it.
 * Rendering to a bitmap goes through ElementRenderer.
 */
using System;
using System.IO;

internal abstract class DocumentFile : ImageLoaderBase
{
    private JilCollection _state = new JilCollection();

    protected DocumentFile()
    {
    }

    internal DocumentFile(int width, int height)
    {
    }

    public abstract ColorMode8 CreateMetadata();

    public abstract IntRectangle GetBounds();

    public static DocumentFile Open(string path)
    {
        // The file stream is disposed as soon as Open returns.
        using (FileStream stream = new FileStream(path, FileMode.Open))
        {
            return Open(stream);
        }
    }

    public static DocumentFile Open(Stream stream)
    {
        var emfReader = new EmfRecordReader(stream);
        // The EMF check runs first, so input that both readers accept opens as EMF.
        if (emfReader.IsValid())
        {
            return emfReader.CreateHandler();
        }

        var recordReader = new RecordStreamReader(stream);
        if (recordReader.IsValid())
        {
            return recordReader.CreateHandler();
        }

        // Input that neither reader accepts raises ArgumentException.
        throw new ArgumentException(ResourceStrings2.GetString(-923738148));
    }

    public JilCollection GetState()
    {
        return _state;
    }

    public void SetState(JilCollection state)
    {
        _state = state;
    }

    protected bool IsSameState(DocumentFile other)
    {
        return object.Equals(_state, other._state);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // The exact runtime types must match, so an instance never equals an instance of a
        // subclass, even when their states are equal.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsSameState((DocumentFile)obj);
    }

    public override int GetHashCode()
    {
        // A null state, as after Dispose, hashes to 0, which agrees with Equals, where two null
        // states compare equal.
        return _state != null ? _state.GetHashCode() : 0;
    }

    public override void LoadFile(string path)
    {
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            LoadStream(stream);
        }
    }

    public override RasterImage3 GetDocument()
    {
        return ElementRenderer.Create(this).Render();
    }

    public RasterImage3 ToBitmap(int width, int height)
    {
        // The requested size is passed to Render as floats.
        return ElementRenderer.Create(this).Render((float)width, (float)height);
    }

    public override void Dispose()
    {
        _state = null;
    }
}
