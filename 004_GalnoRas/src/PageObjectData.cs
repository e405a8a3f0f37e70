/*
 * Holds one embedded object's bytes, its file extension and the page numbers it belongs to,
 * together with sequence, offset, size and checksum values that callers set afterwards. The
 * constructor validates its inputs and stores the given bytes as the payload.
 */
using System;

internal sealed class PageObjectData : HandlerBase
{
    private int sequence;
    private int offset;
    private int size;
    private int checksum;
    private byte[] objectData;
    private byte[] payload;
    private string extension;
    private int[] pageNumbers;

    /// <summary>
    /// Throws ArgumentNullException when objectData or pageNumbers is null, or when extension is
    /// null or empty.
    /// </summary>
    public PageObjectData(DocumentFormat format, string name, byte[] objectData, string extension, int[] pageNumbers)
        : base(format, name)
    {
        Initialize(objectData, extension, pageNumbers);
    }

    /// <summary>
    /// Sequence, offset, size and checksum start at 0 and change only through their setters.
    /// </summary>
    public int GetSequence()
    {
        return sequence;
    }

    public void SetSequence(int value)
    {
        sequence = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public int GetSize()
    {
        return size;
    }

    public void SetSize(int value)
    {
        size = value;
    }

    public int GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(int value)
    {
        checksum = value;
    }

    /// <summary>
    /// Returns the objectData field, which is set only by SetObjectData. The constructor's bytes
    /// are returned by GetPayload2.
    /// </summary>
    public byte[] GetObjectData()
    {
        return objectData;
    }

    public void SetObjectData(byte[] value)
    {
        objectData = value;
    }

    public byte[] GetPayload2()
    {
        return payload;
    }

    /// <summary>
    /// Payload, extension and page numbers have private setters, so after construction they can
    /// only be read.
    /// </summary>
    private void SetPayload(byte[] value)
    {
        payload = value;
    }

    public string GetExtension()
    {
        return extension;
    }

    private void SetExtension(string value)
    {
        extension = value;
    }

    /// <summary>
    /// Returns the caller's array itself, so changes to it are seen here.
    /// </summary>
    public int[] GetPageNumbers()
    {
        return pageNumbers;
    }

    private void SetPageNumbers(int[] value)
    {
        pageNumbers = value;
    }

    private void Initialize(byte[] objectData, string extension, int[] pageNumbers)
    {
        if (objectData == null)
        {
            throw new ArgumentNullException("objectData");
        }
        if (pageNumbers == null)
        {
            throw new ArgumentNullException("pageNumbers");
        }
        // An empty extension is rejected with ArgumentNullException too, not only a null one.
        if (string.IsNullOrEmpty(extension))
        {
            throw new ArgumentNullException("extension");
        }
        SetPayload(objectData);
        SetExtension(extension);
        SetPageNumbers(pageNumbers);
    }
}
