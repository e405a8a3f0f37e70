[CodecAttribute(MarkerKind.Inherited)]
internal abstract partial class ImageBase : DisposableBase, IFrameSource, INodeAccessor, IImageSource, IRenderSettingsHolder, System.ICloneable {
  [ConstructorAttribute()]
  protected ImageBase () {
  }
  /// <summary>
  /// Copies the profile, resolution, metadata and layout from another image; source, header and the
  /// remaining fields are not copied here. Resolution is read through the virtual GetResolution, so
  /// an override in the other image's type decides the copied value.
  /// </summary>
  protected ImageBase(ImageBase other) {
    if (other == null) {
      throw new System.ArgumentNullException(StringTable.Get(2013405825));
    }
    profile = (other.profile);
    resolution = other.GetResolution();
    this.Metadata = other.Metadata;
    this.Layout = other.Layout;
  }
  /// <summary>
  /// Takes only the colour profile from the raster image.
  /// </summary>
  protected ImageBase(RasterImage2 image) {
    if (image == null) {
      throw new System.ArgumentNullException(StringTable.Get(2013405556));
    }
    profile = image.GetColorProfile();
  }
  public bool IsReadOnly() { return readOnly; }

  public void SetReadOnly(bool value) { readOnly = value; }

  [ExposedAttribute()]
  public virtual MarkupDocument Metadata { get { return metadata; } set { metadata = value; } }
  [ExposedAttribute()]
  public virtual ClipRegion Layout { get { return layout; } set { layout = value; } }
  public ImageStream GetSource() { return source; }

  /// <summary>
  /// Releases the previous source before replacing it. When the new source is a PixelBuffer, its
  /// stream is placed under StreamCache: a stream that is already a StreamSlot gains a reference,
  /// any other stream is opened into a new slot, and the buffer is pointed at that slot. A null
  /// value just clears the source.
  /// </summary>
  public void SetSource(ImageStream value) {
    this.ReleaseSource(source);
    source = (value);
    PixelBuffer buffer = source as PixelBuffer;
    if (buffer != null) {
      StreamSlot slot;
      if (StreamSlot.TryFrom(buffer.GetStream(), out slot)) {
        slot.AddReference();
      } else {
        slot = StreamCache.GetInstance().Open(buffer.GetStream());
      }
      buffer.SetStream(slot);
    }
  }
  public virtual ColorProfile2 GetProfile() { return profile; }
  public virtual void SetProfile(ColorProfile2 value) { profile = (value); }

  public virtual Resolution GetResolution() { return resolution; }

  public virtual void SetResolution(Resolution value) { resolution = value; }

  [ExposedAttribute()]
  public ImageHeader Header { get { return header; } set { header = value; } }
  [ExposedAttribute()]
  public int Height { get { return height; } set { height = value; } }
  [ExposedAttribute()]
  public ChannelInfo Orientation { get { return this.orientation; } set { this.orientation = value; } }
  [ExposedAttribute()]
  public bool IsDirty { get { return this.isDirty; } set { this.isDirty = value; } }
  [ExposedAttribute()]
  public ExecutionOptions Region { get { return this.region; } set { this.region = value; } }
  [ExposedAttribute()]
  internal bool IsPlanar { get { return this.isPlanar; } set { this.isPlanar = value; } }
  internal ImageFormat2 CreateKey() {
    return KeyFactory.Create(this);
  }
  /// <summary>
  /// MemberwiseClone is shallow, so the clone shares the source, profile and metadata objects with
  /// this image.
  /// </summary>
  public virtual ImageBase Clone() {
    return this.MemberwiseClone() as ImageBase;
  }

  object System.ICloneable.Clone() {
    return Clone();
  }
  public bool IsCompatibleWith(IPackage package) {
    return ObjectHelper.TryAttachValue(this, package, CreateKey());
  }
  internal EncodeContext CreateReader(RasterImage2 image) {
    return EncodeContext.Create(image, this);
  }
  internal bool NameStartsWith(ImageFormat2 format) {
    // Compares the runtime type's name with the format's text using an ordinal, case-sensitive
    // match.
    return GetType().Name.ToString().StartsWith(format.ToString(), System.StringComparison.Ordinal);
  }
  internal virtual ColorProfile2 GetProfileView() {
    return GetProfile();
  }

  internal virtual ComponentList BuildComponents() {
    return null;
  }
  /// <summary>
  /// The source is released before the base class releases its own resources.
  /// </summary>
  protected override void ReleaseResources() {
    this.ReleaseSource(this.GetSource());
    base.ReleaseResources();
  }
  /// <summary>
  /// Hands a PixelBuffer's slot back to StreamCache only when the slot still has a base stream; an
  /// ObjectDisposedException raised during the release is swallowed.
  /// </summary>
  private void ReleaseSource(ImageStream stream) {
    PixelBuffer buffer = stream as PixelBuffer;
    try {
    if (buffer != null) {
      StreamSlot slot = buffer.GetStream() as StreamSlot;
      if (slot != null && slot.GetBaseStream() != null) {
        StreamCache.GetInstance().Release(slot);
      }
    }
    }
    catch (System.ObjectDisposedException) {
    }
  }
}
