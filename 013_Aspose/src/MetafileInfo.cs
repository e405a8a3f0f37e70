/*
 * Holds a snapshot of a metafile's properties, copied into readonly fields when the object is
 * built. Later changes to the source object are not seen. Bounds, resolution, data offset and
 * size, and a MetaHeader come from the metafile and its d() header object. Of the capability
 * queries, only IsVisible depends on the metafile; the rest return fixed answers.
 */
using System;
using Aspose.Drawing;
using Aspose.Drawing.Imaging;

internal sealed class MetafileInfo : IStreamValidator
{
    private readonly bool isVisible;
    private readonly MetafileType type;
    private readonly int deviceContextType;
    private readonly MetaHeader header;
    private readonly Rectangle bounds;
    private readonly float dpiX;
    private readonly float dpiY;
    private readonly int dataOffset;
    private readonly int dataSize;
    private readonly int currentRecordSize;
    private readonly int currentRecordIndex;
    public MetafileInfo(HU8 metafile)
    {
        // Visibility is true exactly when iru() returns a non-null value.
        this.isVisible = metafile.iru() != null;
        this.type = ((ProcessingContext)metafile).TRiFd();
        // The device-context type and the current record size and index are always 0 here.
        this.deviceContextType = 0;
        this.bounds = metafile.iry().d();
        this.dpiX = ((DecoderBase)metafile).MRiFd();
        this.dpiY = ((DecoderBase)metafile).MRiFv();
        // nvm() feeds both DataOffset and Header.Version.
        this.dataOffset = Convert.ToInt32(metafile.d().nvm());
        // Doubles nvn(), so DataSize is twice Header.Size; for example, 500 gives 1000.
        // Convert.ToInt32 throws OverflowException above int.MaxValue.
        this.dataSize = Convert.ToInt32(metafile.d().nvn() * 2u);
        this.currentRecordSize = 0;
        this.currentRecordIndex = 0;
        // Each Convert.ToInt16 or ToInt32 throws OverflowException if the source value does not
        // fit the target type.
        this.header = new MetaHeader()
        {
            HeaderSize = Convert.ToInt16(metafile.d().nvl()),
            Size = Convert.ToInt32(metafile.d().nvn()),
            Type = Convert.ToInt16(metafile.d().d()),
            Version = Convert.ToInt16(metafile.d().nvm()),
            MaxRecord = Convert.ToInt32(metafile.d().nvo()),
            NoObjects = Convert.ToInt16(metafile.d().v()),
        };
    }
    public MetafileType Type { get { return this.type; } }
    public int DeviceContextType { get { return this.deviceContextType; } }
    public MetaHeader Header { get { return this.header; } }
    public Rectangle Bounds { get { return this.bounds; } }
    public float DpiX { get { return this.dpiX; } }
    public float DpiY { get { return this.dpiY; } }
    public int DataOffset { get { return this.dataOffset; } }
    public int DataSize { get { return this.dataSize; } }
    public int CurrentRecordSize { get { return this.currentRecordSize; } }
    public int CurrentRecordIndex { get { return this.currentRecordIndex; } }
    /// <summary>
    /// These queries return constants for every instance, independent of the metafile.
    /// </summary>
    public bool Clipping() { return false; }
    public bool CompareWithPhotoshop() { return false; }
    public bool UsePhotoshopRepository() { return false; }
    public bool IsScalable() { return false; }
    public bool HasPalette() { return false; }
    public bool IsReadable() { return false; }
    public bool IsEnabled() { return true; }
    public bool IsVisible() { return this.isVisible; }
}
