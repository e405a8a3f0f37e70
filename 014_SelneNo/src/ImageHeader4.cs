/// <summary>
/// Plain holder for an image header: every field has a getter and setter pair with no validation
/// and no link between fields. Setting the entry count does not resize the entries array, and
/// setting the entries does not update the count. Arrays are stored as the references passed in,
/// and every field starts at its default value until a setter runs.
/// </summary>
internal sealed class ImageHeader4
{
  private ushort version;
  private uint dataOffset;
  private uint dataSize;
  private uint nameOffset;
  private uint nameSize;
  private string[] names;
  private uint entryCount;
  private uint tableOffset;
  /// <summary>
  /// Entries and entryCount are kept separately; callers must keep them consistent.
  /// </summary>
  private ImageDataBuffers[] entries;
  private ImageHeaderInfo4 tag;
  private bool isValid;
  /// <summary>
  /// isValid and isDirty change only through their setters.
  /// </summary>
  private bool isDirty;

  public ushort GetVersion() => this.version;

  public void SetVersion(ushort value) => this.version = value;

  public uint GetDataOffset() => this.dataOffset;

  public void SetDataOffset(uint value) => this.dataOffset = value;

  public uint GetDataSize() => this.dataSize;

  public void SetDataSize(uint value) => this.dataSize = value;

  public uint GetNameOffset() => this.nameOffset;

  public void SetNameOffset(uint value) => this.nameOffset = value;

  public uint GetNameSize() => this.nameSize;

  public void SetNameSize(uint value) => this.nameSize = value;

  public string[] GetNames() => this.names;

  public void SetNames(string[] value) => this.names = value;

  public uint GetEntryCount() => this.entryCount;

  public void SetEntryCount(uint value) => this.entryCount = value;

  public uint GetTableOffset() => this.tableOffset;

  public void SetTableOffset(uint value) => this.tableOffset = value;

  public ImageDataBuffers[] GetEntries() => this.entries;

  public void SetEntries(ImageDataBuffers[] value) => this.entries = value;

  public ImageHeaderInfo4 GetTag() => this.tag;

  public void SetTag(ImageHeaderInfo4 value) => this.tag = value;

  public bool GetIsValid() => this.isValid;

  public void SetIsValid(bool value) => this.isValid = value;

  public bool GetIsDirty() => this.isDirty;

  public void SetIsDirty(bool value) => this.isDirty = value;
}
