/*
 * An abstract element base that holds bindable view state (frame, appearance, context, depth,
 * parent, lock, session, dirty flag), a source resource, a palette and a resolution pair. The copy
 * constructor carries over part of that state, and Clone makes a shallow copy. SetSource and Flush
 * both route the outgoing source through ReleaseSource, so a file-backed source's stream handle is
 * handed back to the resource cache before it is replaced or flushed.
 */
using System;
using System.ComponentModel;

#nullable disable

[Marker(MarkerKind.Class)]
internal abstract class EncoderBase : Element, System.ICloneable, IIdentifiable, IVisitable, IMatchable, IChangeTracker
{
    private Resource source;
    private ColorPalette layout;
    private ResolutionPair theme;
    private bool enabled;
    private Frame frame;
    private Appearance appearance;
    private EditContext context;
    private int depth;
    private Container parent;
    private bool isLocked;
    private SessionState session;
    private bool isDirty;
    private MetadataTable metadata;

    [Initializer]
    protected EncoderBase()
    {
    }

    /// <summary>
    /// Copies only layout, theme, frame and appearance; every other field keeps its default. Theme
    /// is read through the virtual GetTheme, while layout is read from the field directly.
    /// </summary>
    protected EncoderBase(EncoderBase other)
    {
        if (other == null)
                throw new System.ArgumentNullException(ResourceDecoder.GetString(-1300540058));
        layout = other.layout;
        theme = other.GetTheme();
        this.Frame = other.Frame;
        this.Appearance = other.Appearance;
    }

    protected EncoderBase(Definition definition)
    {
        if (definition == null)
                throw new System.ArgumentNullException(ResourceDecoder.GetString(-1300540069));
        layout = definition.mvx();
    }

    public bool IsEnabled() => enabled;

    public void SetEnabled(bool value) => enabled = value;

    [Bindable]
    public virtual Frame Frame
    {
      get => frame;
      set => frame = value;
    }

    [Bindable]
    public virtual Appearance Appearance
    {
      get => appearance;
      set => appearance = value;
    }

    public Resource GetSource() => source;

    /// <summary>
    /// Null and non-file resources are stored with no further steps.
    /// </summary>
    public void SetSource(Resource value)
    {
      // Runs before the field is overwritten, so the previous source is the one released.
      this.ReleaseSource(source);
      source = value;
      FileSource fileSource = source as FileSource;
      if (fileSource == null)
        return;
      StreamHandle handle;
      // Whichever branch runs, the resulting handle is set back on the file source.
      if (StreamHandle.d(fileSource.lcw(), out handle))
        handle.qTiFv();
      else
        handle = ResourceCache.d().pNiFd(fileSource.lcw());
      fileSource.d(handle);
    }

    public virtual ColorPalette GetLayout() => layout;

    public virtual void SetLayout(ColorPalette value) => layout = value;

    public virtual ResolutionPair GetTheme() => theme;

    public virtual void SetTheme(ResolutionPair value) => theme = value;

    [Bindable]
    public EditContext Context
    {
      get => context;
      set => context = value;
    }

    [Bindable]
    public int Depth
    {
      get => depth;
      set => depth = value;
    }

    [Bindable]
    public Container Parent
    {
      get => parent;
      set => parent = value;
    }

    [Bindable]
    public bool IsLocked
    {
      get => isLocked;
      set => isLocked = value;
    }

    [Bindable]
    public SessionState Session
    {
      get => session;
      set => session = value;
    }

    [Bindable]
    internal bool IsDirty
    {
      get => isDirty;
      set => isDirty = value;
    }

    internal MetadataTable GetMetadata() => metadata;

    internal void SetMetadata(MetadataTable value) => metadata = value;

    internal PixelFormat GetKey() => KeyFactory.d(this);

    /// <summary>
    /// Shallow copy, so the clone shares references such as Parent, Session and the source.
    /// </summary>
    public virtual EncoderBase Clone() => this.MemberwiseClone() as EncoderBase;

    object System.ICloneable.Clone() => this.Clone();

    public bool Matches(SearchCriteria criteria) => QueryEvaluator.d(this, criteria, this.GetKey());

    internal ViewFactory CreateView(Definition definition) => ViewFactory.d(definition, this);

    /// <summary>
    /// Ordinal, case-sensitive match on the simple type name; a type named PngEncoder with prefix
    /// text "Png" gives true.
    /// </summary>
    internal bool HasTypeNamePrefix(PixelFormat prefix)
    {
      return this.GetType().Name.ToString().StartsWith(prefix.ToString(), System.StringComparison.Ordinal);
    }

    internal virtual ColorPalette GetLayoutView() => this.GetLayout();

    internal virtual FrameEncoder GetEncoder() => null;

    protected override void Flush()
    {
      // Releases the source before the base flush runs.
      this.ReleaseSource(this.GetSource());
      base.Flush();
    }

    private void ReleaseSource(Resource resource)
    {
      if (!(resource is FileSource fileSource))
        return;
      // ObjectDisposedException is swallowed, so an already disposed stream doesn't make Flush or
      // SetSource throw.
      try
      {
        if (!(fileSource.lcw() is StreamHandle stream) || stream.qTiFd() == null)
          return;
        ResourceCache.d().pNiFd(stream);
      }
      catch (System.ObjectDisposedException)
      {
      }
    }
}
