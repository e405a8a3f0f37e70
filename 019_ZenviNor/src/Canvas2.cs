/*
 * Defines an abstract image base with two ways to open an image. A file name or stream goes first
 * to RasterImage3, and if that rejects it with ArgumentException, to MetafileImage. Subclasses
 * supply size, format, frames and transform through abstract members. The public save, apply,
 * child-creation, node-lookup and state methods forward to internal virtual Core methods, which
 * throw NotImplementedException unless overridden. Resolution index, user data and DPI are
 * per-instance fields, and a static constructor runs an initializer found by reflection once,
 * before the type is first used.
 */
using System;
using System.IO;
using System.Reflection;

internal abstract class Canvas2 : IDisposable
{
  private int resolutionIndex;
  private object userData;

  static Canvas2()
  {
    // Runs once, before any member of Canvas2 is used; if no initializer type is found, nothing is
    // invoked.
    RunInitializer();
  }

  private static void RunInitializer()
  {
    Type type = FindInitializerType();
    if (type == null)
      return;
    // Any exception from the invoked member is swallowed, so it cannot surface as a
    // TypeInitializationException and make the whole type unusable.
    try
    {
      BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod;
      type.InvokeMember(ResourceStrings2.GetString(-923563551), flags, null, null, null);
    }
    catch (Exception)
    {
    }
  }

  public abstract int GetWidth();

  public abstract int GetHeight();

  public abstract ImageFormatId GetUnit();

  public abstract PixelFormat3 GetHandle();

  public abstract BufferedItems GetTransform();

  public abstract void SetTransform(BufferedItems value);

  public abstract Guid[] GetSupportedIds();

  public abstract int[] GetIndices();

  public abstract DataChunk2[] GetFrames();

  public abstract void AddObserver(CompressionKind3 kind);

  public abstract DataChunk2 GetFrame(int index);

  public abstract void SelectFrame(int index);

  public abstract void AddFrame(DataChunk2 frame);

  /// <summary>
  /// Both axes default to 96 and only SetDpi changes them, so an instance never given a resolution
  /// reports 96 by 96.
  /// </summary>
  private float dpiX = 96f;
  private float dpiY = 96f;

  public Canvas2()
  {
  }

  public PixelPoint GetSize()
  {
    return new PixelPoint(this.GetWidth(), this.GetHeight());
  }

  public float GetDpiX() => this.dpiX;

  public float GetDpiY() => this.dpiY;

  public FloatPoint GetStatus()
  {
    // When the flag is on, the call throws; otherwise the issue is reported through
    // ErrorReporter.emey and the fixed value FloatPoint.ancv is returned.
    if (FeatureFlags4.IsEnabled())
      throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568856)));
    ErrorReporter.emey(ResourceStrings2.GetString(-923568856), ResourceStrings2.GetString(-923568886));
    return FloatPoint.ancv;
  }

  public int GetResolutionIndex() => this.resolutionIndex;

  /// <summary>
  /// The setter is internal, so code outside the assembly can read the index but cannot change it.
  /// </summary>
  internal void SetResolutionIndex(int value) => this.resolutionIndex = value;

  public object GetUserData() => this.userData;

  public void SetUserData(object value) => this.userData = value;

  /// <summary>
  /// Tries the raster decoder first, then the metafile decoder, which also tolerates corrupt-data
  /// and reader errors. When both fail, the caller gets an OutOfMemoryException instead of the
  /// decoder's exception.
  /// </summary>
  public static Canvas2 OpenFromString(string fileName)
  {
    try
    {
      return new RasterImage3(fileName);
    }
    catch (ArgumentException)
    {
    }
    try
    {
      return new MetafileImage(fileName);
    }
    catch (ArgumentException)
    {
    }
    catch (CorruptDataException)
    {
    }
    catch (ReaderIoError)
    {
    }
    catch (ReaderStateError)
    {
    }
    throw new OutOfMemoryException();
  }

  public static Canvas2 OpenStream(Stream stream) => Canvas2.OpenStream(stream, false);

  public static Canvas2 OpenStream(Stream stream, bool useEmbeddedColorManagement)
  {
    if (useEmbeddedColorManagement)
    {
      if (FeatureFlags4.IsEnabled())
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568401)));
      ErrorReporter.emey(ResourceStrings2.GetString(-923568401), ResourceStrings2.GetString(-923568450));
    }
    // The metafile fallback rewinds the stream, so an unseekable stream is first copied into
    // memory; from then on, the copy is read, not the caller's stream.
    if (!stream.CanSeek)
      stream = RasterCodec2.CopyToMemory(stream);
    try
    {
      return new RasterImage3(stream);
    }
    catch (ArgumentException)
    {
    }
    // The raster attempt may have consumed bytes, so the position is reset to let the metafile
    // decoder read from the start.
    stream.Seek(0L, SeekOrigin.Begin);
    // Every metafile failure becomes a plain ArgumentException, so callers of OpenStream see a
    // single exception type for unreadable data.
    try
    {
      return new MetafileImage(stream);
    }
    catch (ArgumentException)
    {
      throw new ArgumentException();
    }
    catch (CorruptDataException)
    {
      throw new ArgumentException();
    }
    catch (ReaderIoError)
    {
      throw new ArgumentException();
    }
    catch (ReaderStateError)
    {
      throw new ArgumentException();
    }
  }

  public static RasterImage3 CreateFromHandle(IntPtr handle)
  {
    throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568540)));
  }

  public static int GetNativeId(PixelFormat3 format) => ColorFlags.GetIndex(format);

  public static bool IsNativeValid(PixelFormat3 format) => ColorFlags.HasAlpha(format);

  public Canvas2 CreateChild(int width, int height, Canvas2.ConditionCallback callback, IntPtr callbackData)
  {
    return this.CreateChildCore(width, height, callback, callbackData);
  }

  /// <summary>
  /// Runs subclass cleanup with disposing set to true, then suppresses finalization. DisposeCore
  /// does nothing here, so subclasses that hold resources must override it.
  /// </summary>
  public virtual void Dispose()
  {
    this.DisposeCore(true);
    GC.SuppressFinalize(this);
  }

  public object GetState() => this.GetStateCore();

  public FloatRect MeasureBounds(ref UnitKind unit)
  {
    if (FeatureFlags4.IsEnabled())
      throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568564)));
    ErrorReporter.emey(ResourceStrings2.GetString(-923568564));
    // Bounds are always the pixel rectangle at the origin: a 640 by 480 canvas gives 0,0,640,480.
    // The unit argument is left unchanged.
    return new FloatRect(0.0f, 0.0f, (float) this.GetWidth(), (float) this.GetHeight());
  }

  public int FindNodeIndex(GuidKey key) => this.FindNodeIndexCore(key);

  public void Write5(string fileName)
  {
    if (fileName == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923568602));
    // An image whose unit is memory BMP is written as PNG; every other image uses its own unit as
    // the output format.
    this.Write3(fileName, this.GetUnit() == ImageFormatId.GetMemoryBmp() ? ImageFormatId.GetPng() : this.GetUnit());
  }

  public void Write3(string fileName, ImageFormatId format)
  {
    if (fileName == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923568597));
    this.WriteCore(new InputSource(fileName), format, null);
  }

  public void Write4(string fileName, ProfileInfo profile, ParamCollection parameters)
  {
    if (fileName == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923568592));
    if (profile == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923568635));
    // The profile's model chooses the format through GetFormatFor, and the parameters are passed
    // on unchanged.
    this.WriteCore(new InputSource(fileName), Canvas2.GetFormatFor(profile), parameters);
  }

  public void Write6(Stream stream, ImageFormatId format)
  {
    if (stream == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923568630));
    this.WriteCore(new InputSource(stream), format, null);
  }

  public void Write7(Stream stream, ProfileInfo profile, ParamCollection parameters)
  {
    if (stream == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923568609));
    if (profile == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923568156));
    this.WriteCore(new InputSource(stream), Canvas2.GetFormatFor(profile), parameters);
  }

  /// <summary>
  /// Uses this image as its own target.
  /// </summary>
  public void Apply(ParamCollection parameters) => this.Apply(this, parameters);

  public void Apply(Canvas2 target, ParamCollection parameters)
  {
    if (target == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923568151));
    this.ApplyCore(target, parameters);
  }

  public int GetNodeOffset(GuidKey key, int index) => this.GetNodeOffsetCore(key, index);

  internal void SetDpi(float x, float y)
  {
    this.dpiX = x;
    this.dpiY = y;
  }

  /// <summary>
  /// Every save overload ends here, with its target wrapped in an InputSource; without an override,
  /// each save throws NotImplementedException.
  /// </summary>
  internal virtual void WriteCore(InputSource target, ImageFormatId format, ParamCollection parameters)
  {
    throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568130)));
  }

  internal virtual void ApplyCore(Canvas2 target, ParamCollection parameters)
  {
    throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568254)));
  }

  internal virtual int FindNodeIndexCore(GuidKey key)
  {
    throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568312)));
  }

  internal virtual int GetNodeOffsetCore(GuidKey key, int index)
  {
    throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568372)));
  }

  internal virtual Canvas2 CreateChildCore(int width, int height, Canvas2.ConditionCallback callback, IntPtr callbackData)
  {
    throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923563812)));
  }

  internal virtual object GetStateCore()
  {
    throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923563937)));
  }

  internal virtual void DisposeCore(bool disposing)
  {
  }

  private static Type FindInitializerType()
  {
    // Looks the type up by name with throwOnError set to false, so an absent type yields null and
    // RunInitializer returns early.
    return Assembly.GetExecutingAssembly().GetType(ResourceStrings2.GetString(-923563981), false);
  }

  /// <summary>
  /// Maps the profile's model string to a format. One value gives JPEG, three others give TIFF, GIF
  /// or BMP, and any other model falls back to the PNG set first.
  /// </summary>
  private static ImageFormatId GetFormatFor(ProfileInfo profile)
  {
    ImageFormatId format = ImageFormatId.GetPng();
    string model = profile.GetModel();
    if (!(model == ResourceStrings2.GetString(-923396796)))
    {
      if (model == ResourceStrings2.GetString(-923564014))
        format = ImageFormatId.GetTiff();
      else if (model == ResourceStrings2.GetString(-923396748))
        format = ImageFormatId.GetGif();
      else if (model == ResourceStrings2.GetString(-923396714))
        format = ImageFormatId.GetBmp();
    }
    else
      format = ImageFormatId.GetJpeg();
    return format;
  }

  /// <summary>
  /// CreateChild passes this callback, together with an opaque IntPtr data value, unchanged to
  /// CreateChildCore.
  /// </summary>
  public delegate bool ConditionCallback();
}
