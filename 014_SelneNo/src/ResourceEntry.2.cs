/// <summary>
/// A mutable struct pairing a name, a MIME type and a byte array. Copies of it get their own fields
/// but still share the same byte array.
/// </summary>
internal struct ResourceEntry
{
    private string mediaType;
    private string mediaCategory;
    private byte[] imageData;

    public string GetName() { return mediaType; }

    public void SetName(string value) { mediaType = value; }

    public string GetMimeType() { return mediaCategory; }

    public void SetMimeType(string value) { mediaCategory = value; }

    public byte[] GetData() { return imageData; }

    public void SetData(byte[] value) { imageData = value; }
}
