/*
 * Builds a MatroskaPackage from a parsed Matroska element tree and holds several small helpers: a
 * name/payload pair, an image/label pair, a Bzip2 re-save converter, a cancellation-backed
 * interrupt monitor, a socket base that signals start and finish, and an RSA encryptor over
 * Windows NCrypt. BuildPackage reads header properties, then segments, then tracks, then tags;
 * tracks come after segments because subtitle timing needs a segment's TimecodeScale. The socket
 * base shares one ManualResetEvent between its notify and wait methods. The cipher keeps one
 * static availability flag across all instances, so the first failed creation turns off every
 * later attempt.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;

internal static partial class MatroskaPackageBuilder {
    /// <summary>
    /// Header properties come from the flat list a, while segments, tracks and tags are all read
    /// from the children of container b; c is passed straight to the MatroskaPackage constructor.
    /// </summary>
    public static GalnoRas.Metadata.Formats.Video.MatroskaPackage BuildPackage(
      List<ResourceItem> a,
      ChildContainer b,
      bool c)
    {
      GalnoRas.Metadata.Formats.Video.MatroskaEbmlHeader segment = new GalnoRas.Metadata.Formats.Video.MatroskaEbmlHeader();
      MatroskaTagHelper.AddProperties((GalnoRas.Metadata.Formats.Video.MatroskaBasePackage) segment, a);
      // Segments must be built before GetTracks runs, because GetTracks reads the timecode scale
      // from this list when the file has subtitle tracks.
      List<GalnoRas.Metadata.Formats.Video.MatroskaSegment> list = MatroskaPackageBuilder.GetSegments(b);
      GalnoRas.Metadata.Formats.Video.MatroskaPackage matroskaPackage = new GalnoRas.Metadata.Formats.Video.MatroskaPackage(c);
      matroskaPackage.SetEbmlHeader(segment);
      matroskaPackage.SetSegments(list.ToArray());
      matroskaPackage.SetTracks(MatroskaPackageBuilder.GetTracks(b, list).ToArray());
      matroskaPackage.SetTags(MatroskaPackageBuilder.GetTags(b).ToArray());
      return matroskaPackage;
    }

    /// <summary>
    /// Keeps only direct children whose StartOffset() equals MatroskaSchema.InfoElement.cdts(), one
    /// MatroskaSegment per match; with no match the list is empty.
    /// </summary>
    private static List<GalnoRas.Metadata.Formats.Video.MatroskaSegment> GetSegments(
      ChildContainer a)
    {
      List<GalnoRas.Metadata.Formats.Video.MatroskaSegment> matroskaSegmentList = new List<GalnoRas.Metadata.Formats.Video.MatroskaSegment>();
      foreach (ResourceItem item in a.Children())
      {
        if (item.StartOffset() == MatroskaSchema.InfoElement.cdts())
        {
          GalnoRas.Metadata.Formats.Video.MatroskaSegment segment = new GalnoRas.Metadata.Formats.Video.MatroskaSegment();
          // A matching item is cast to ChildContainer, so a match that is not a container throws
          // InvalidCastException here.
          MatroskaTagHelper.AddProperties((GalnoRas.Metadata.Formats.Video.MatroskaBasePackage) segment, ((ChildContainer) item).Children());
          matroskaSegmentList.Add(segment);
        }
      }
      return matroskaSegmentList;
    }

    /// <summary>
    /// Each ChildContainer found inside a matching Tags child becomes one MatroskaTag;
    /// non-container children are skipped, and a file with no Tags child gives an empty list.
    /// </summary>
    private static List<GalnoRas.Metadata.Formats.Video.MatroskaTag> GetTags(
      ChildContainer a)
    {
      List<GalnoRas.Metadata.Formats.Video.MatroskaTag> matroskaTagList = new List<GalnoRas.Metadata.Formats.Video.MatroskaTag>();
      foreach (ResourceItem item in a.Children())
      {
        if (item.StartOffset() == MatroskaSchema.TagsElement.cdts())
        {
          foreach (ResourceItem child in ((ChildContainer) item).Children())
          {
            if (child is ChildContainer element)
            {
              GalnoRas.Metadata.Formats.Video.MatroskaSimpleTag simpleTag;
              // The simple tag is filled from the flattened descendants of this element, so name
              // and value elements nested at any depth are paired.
              MatroskaPackageBuilder.FillSimpleTag(simpleTag = new GalnoRas.Metadata.Formats.Video.MatroskaSimpleTag(), MatroskaTagHelper.FlattenElements(element.Children()));
              GalnoRas.Metadata.Formats.Video.MatroskaTag segment = new GalnoRas.Metadata.Formats.Video.MatroskaTag();
              segment.SetSimpleTags(simpleTag);
              // Properties come from the tag's own element, so each tag gets its own
              // properties.
              MatroskaTagHelper.AddProperties((GalnoRas.Metadata.Formats.Video.MatroskaBasePackage) segment, element.Children());
              matroskaTagList.Add(segment);
            }
          }
        }
      }
      return matroskaTagList;
    }

    /// <summary>
    /// Pairs the i-th name element with the i-th value element by position, using each one's
    /// Label(). With two names and two values this makes two ckom calls; with two names and one
    /// value the counts differ and nothing is added.
    /// </summary>
    private static void FillSimpleTag(
      GalnoRas.Metadata.Formats.Video.MatroskaSimpleTag a,
      List<ResourceItem> b)
    {
      List<ResourceItem> juList1 = b.FindAll(new Predicate<ResourceItem>(PredicateCache.Instance.IsNameElement));
      List<ResourceItem> juList2 = b.FindAll(new Predicate<ResourceItem>(PredicateCache.Instance.IsValueElement));
      if (juList1.Count != juList2.Count)
        return;
      for (int index = 0; index < juList1.Count; ++index)
        a.ckom(juList1[index].Label(), new GalnoRas.Metadata.Common.PropertyValue(juList2[index].Label()));
    }

    /// <summary>
    /// Turns each element found by FindDescendants(container, 174, 3) into one track, but only if
    /// it has a child of ID 131 read as UnsignedLongField; entries without that child are skipped
    /// entirely.
    /// </summary>
    private static List<GalnoRas.Metadata.Formats.Video.MatroskaTrack> GetTracks(
      ChildContainer container,
      List<GalnoRas.Metadata.Formats.Video.MatroskaSegment> segments)
    {
      List<GalnoRas.Metadata.Formats.Video.MatroskaTrack> matroskaTrackList = new List<GalnoRas.Metadata.Formats.Video.MatroskaTrack>();
      List<GalnoRas.Metadata.Formats.Video.MatroskaSubtitleTrack> subtitleTrackList = new List<GalnoRas.Metadata.Formats.Video.MatroskaSubtitleTrack>();
      foreach (ChildContainer trackEntry in MatroskaTagHelper.FindDescendants(container, 174L, 3))
      {
        UnsignedLongField typeField;
        if ((typeField = trackEntry.FindChild(131L) as UnsignedLongField) != null)
        {
          GalnoRas.Metadata.Formats.Video.MatroskaTrack matroskaTrack = (GalnoRas.Metadata.Formats.Video.MatroskaTrack) null;
          // The computed value is truncated to a byte before the enum cast, so only its low eight
          // bits choose the case.
          GalnoRas.Metadata.Formats.Video.MatroskaTrackType matroskaTrackType = (GalnoRas.Metadata.Formats.Video.MatroskaTrackType) (byte) typeField.Compute();
          switch (matroskaTrackType)
          {
            case GalnoRas.Metadata.Formats.Video.MatroskaTrackType.Audio:
              // An audio entry without a child of ID 225 leaves matroskaTrack null, and the
              // AddProperties call after the switch then receives null.
              ResourceItem audioElement = trackEntry.FindChild(225L);
              if (audioElement != null)
              {
                matroskaTrack = (GalnoRas.Metadata.Formats.Video.MatroskaTrack) new GalnoRas.Metadata.Formats.Video.MatroskaAudioTrack();
                MatroskaTagHelper.AddProperties((GalnoRas.Metadata.Formats.Video.MatroskaBasePackage) matroskaTrack, ((ChildContainer) audioElement).Children());
                break;
              }
              break;
            case GalnoRas.Metadata.Formats.Video.MatroskaTrackType.Video:
              // Same as audio: without a child of ID 224 the track stays null.
              ResourceItem videoElement = trackEntry.FindChild(224L);
              if (videoElement != null)
              {
                matroskaTrack = (GalnoRas.Metadata.Formats.Video.MatroskaTrack) new GalnoRas.Metadata.Formats.Video.MatroskaVideoTrack();
                MatroskaTagHelper.AddProperties((GalnoRas.Metadata.Formats.Video.MatroskaBasePackage) matroskaTrack, ((ChildContainer) videoElement).Children());
                break;
              }
              break;
            case GalnoRas.Metadata.Formats.Video.MatroskaTrackType.Subtitle:
              GalnoRas.Metadata.Formats.Video.MatroskaSubtitleTrack subtitleTrack;
              // Subtitle tracks are also collected apart from the rest so the extractor below can
              // fill them once every entry has been seen.
              matroskaTrack = (GalnoRas.Metadata.Formats.Video.MatroskaTrack) (subtitleTrack = new GalnoRas.Metadata.Formats.Video.MatroskaSubtitleTrack());
              subtitleTrackList.Add(subtitleTrack);
              break;
            default:
              // Any other type value still yields a plain MatroskaTrack, so unknown types are kept
              // instead of dropped.
              matroskaTrack = new GalnoRas.Metadata.Formats.Video.MatroskaTrack();
              break;
          }
          // Properties from the track entry itself are added after any audio or video properties.
          MatroskaTagHelper.AddProperties((GalnoRas.Metadata.Formats.Video.MatroskaBasePackage) matroskaTrack, trackEntry.Children());
          matroskaTrackList.Add(matroskaTrack);
        }
      }
      // Subtitle extraction runs only when a subtitle track exists, so a file with no subtitles
      // never reaches GetTimecodeScale and its single-segment check.
      if (subtitleTrackList.Count > 0)
      {
        // Elements with ID 524531317 are gathered with limit argument 2 and given to the extractor
        // along with the timecode scale.
        List<ChildContainer> list = MatroskaTagHelper.FindDescendants(container, 524531317L, 2);
        ulong num = MatroskaPackageBuilder.GetTimecodeScale(segments);
        new SubtitleExtractor(subtitleTrackList, list, num).Process();
      }
      return matroskaTrackList;
    }

    /// <summary>
    /// Throws unless exactly one segment was found; zero segments also fail here, not only several.
    /// </summary>
    private static ulong GetTimecodeScale(
      List<GalnoRas.Metadata.Formats.Video.MatroskaSegment> a)
    {
      if (a.Count != 1)
        throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException("Multi segment information is not supported");
      return a[0].TimecodeScale;
    }

    [Serializable]
    private sealed partial class PredicateCache
    {
      /// <summary>
      /// One shared instance supplies the name and value predicates used by FillSimpleTag.
      /// </summary>
      public static readonly MatroskaPackageBuilder.PredicateCache Instance = new MatroskaPackageBuilder.PredicateCache();
    }
  }
/// <summary>
/// Immutable pair of a name and a PdfDestination, both set once in the constructor.
/// </summary>
internal sealed class NamedProperty
{
  private readonly string name;
  private readonly PdfDestination payload;

  public NamedProperty(string a, PdfDestination destination)
  {
    this.name = a;
    this.payload = destination;
  }

  public string GetName() => this.name;

  public PdfDestination GetPayload() => this.payload;
}
internal sealed class Bzip2Converter2 : ConverterBase2
{
  /// <summary>
  /// Lists the conversions this converter supports: each type accepted by Bz2Loader.CanLoad, paired
  /// by ConversionJob.PairFileTypes with the Bz2 target.
  /// </summary>
  public static readonly IEnumerable<KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(Bz2Loader.CanLoad, (IEnumerable<GalnoRas.Conversion.FileTypes.FileType>) new GalnoRas.Conversion.FileTypes.FileType[1]
  {
    GalnoRas.Conversion.FileTypes.CompressionFileType.Bz2
  });

  /// <summary>
  /// Re-encodes the document as Bzip2: it extracts the content into memory, then gives that stream
  /// to a new archive as its source and saves it to b.
  /// </summary>
  protected override void WriteBzip2(
    IConvertibleDocument a,
    Stream b,
    CancellationToken c = default (CancellationToken))
  {
    // The direct cast throws InvalidCastException for any document that is not a
    // Bzip2ArchiveDocument.
    Bzip2ArchiveDocument document = (Bzip2ArchiveDocument) a;
    using (Aspose.Zip.Bzip2.Bzip2Archive bzip2Archive = LoaderFactory2.CreateBzip2Archive())
    {
      using (MemoryStream memoryStream = new MemoryStream())
      {
        document.brsy().Extract((Stream) memoryStream);
        // Extract leaves the stream at its end; rewinding lets the archive read the data from the
        // start instead of finding it empty.
        memoryStream.Position = 0L;
        bzip2Archive.SetSource((Stream) memoryStream);
        // Save runs inside both using blocks because the archive reads from the memory stream
        // while saving, and that stream is disposed when its block ends.
        bzip2Archive.Save(b, (Aspose.Zip.Bzip2.Bzip2SaveOptions) null);
      }
    }
  }
}
/// <summary>
/// Mutable pair of an image and its label; the constructor goes through the setters.
/// </summary>
internal sealed class ImageLabel
{
  private SelneNo.Image image;
  private string label;

  internal ImageLabel(SelneNo.Image a, string b)
  {
    this.SetImage(a);
    this.SetLabel(b);
  }

  internal SelneNo.Image GetImage() => this.image;

  internal void SetImage(SelneNo.Image a) => this.image = a;

  internal string GetLabel() => this.label;

  internal void SetLabel(string a) => this.label = a;
}
/// <summary>
/// Reports interruption whenever the wrapped token has been cancelled.
/// </summary>
internal sealed class CancellationInterruptMonitor : Aspose.Diagram.AbstractInterruptMonitor
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly CancellationToken token;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static object syncRoot = new object();

  public CancellationInterruptMonitor(CancellationToken a) => this.token = a;

  public override bool IsInterruptionRequested
  {
    get
    {
      lock (CancellationInterruptMonitor.syncRoot)
        return this.token.IsCancellationRequested;
    }
  }
}
/// <summary>
/// Keeps two handler lists, one raised when work starts and one when it finishes, plus a
/// ManualResetEvent that callers can block on until the finish notification.
/// </summary>
internal abstract class AsyncSocketBase : ISocketHost, IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly int id;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly ManualResetEvent signal = new ManualResetEvent(false);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Action<int> startedHandlers;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Action<int> finishedHandlers;

  protected AsyncSocketBase(int id)
  {
    this.id = id;
  }

  [SpecialName]
  public void OnConnected(Action<int> value)
  {
    // Adds value to startedHandlers without locking: it builds the combined delegate and
    // CompareExchange stores it only if the field is unchanged, otherwise it retries with the
    // value another thread just wrote.
    Action<int> action1 = this.startedHandlers;
    Action<int> action2;
    Action<int> action3;
    do
    {
      action2 = action1;
      action3 = (Action<int>) Delegate.Combine((Delegate) action2, (Delegate) value);
      action1 = Interlocked.CompareExchange<Action<int>>(ref this.startedHandlers, action3, action2);
    }
    while (action1 != action2);
  }

  [SpecialName]
  public void OnDisconnected(Action<int> value)
  {
    // Removes value from startedHandlers with the same compare-and-retry loop; removing a handler
    // that is not present leaves the list unchanged.
    Action<int> action1 = this.startedHandlers;
    Action<int> action2;
    Action<int> action3;
    do
    {
      action2 = action1;
      action3 = (Action<int>) Delegate.Remove((Delegate) action2, (Delegate) value);
      action1 = Interlocked.CompareExchange<Action<int>>(ref this.startedHandlers, action3, action2);
    }
    while (action1 != action2);
  }

  [SpecialName]
  public void OnReceived(Action<int> value)
  {
    // Adds value to finishedHandlers with the compare-and-retry loop.
    Action<int> action1 = this.finishedHandlers;
    Action<int> action2;
    Action<int> action3;
    do
    {
      action2 = action1;
      action3 = (Action<int>) Delegate.Combine((Delegate) action2, (Delegate) value);
      action1 = Interlocked.CompareExchange<Action<int>>(ref this.finishedHandlers, action3, action2);
    }
    while (action1 != action2);
  }

  [SpecialName]
  public void OnError(Action<int> value)
  {
    // Removes value from finishedHandlers with the compare-and-retry loop.
    Action<int> action1 = this.finishedHandlers;
    Action<int> action2;
    Action<int> action3;
    do
    {
      action2 = action1;
      action3 = (Action<int>) Delegate.Remove((Delegate) action2, (Delegate) value);
      action1 = Interlocked.CompareExchange<Action<int>>(ref this.finishedHandlers, action3, action2);
    }
    while (action1 != action2);
  }

  public abstract void Dispose();

  public abstract Socket Socket();

  public int GetId() => this.id;

  public abstract void SetBlocking(bool disable);

  /// <summary>
  /// Releases every thread blocked in WaitForSignal, then raises finishedHandlers with the id.
  /// ObjectDisposedException is ignored, so the handlers still run after the event has been
  /// disposed.
  /// </summary>
  protected void NotifyFinished()
  {
    try
    {
      this.signal.Set();
    }
    catch (ObjectDisposedException)
    {
    }
    AsyncSocketBase.RaiseEvent(this.finishedHandlers, this.id);
  }

  /// <summary>
  /// Blocks until the event is set; if the event has been disposed it returns at once.
  /// </summary>
  protected void WaitForSignal()
  {
    try
    {
      this.signal.WaitOne();
    }
    catch (ObjectDisposedException)
    {
    }
  }

  /// <summary>
  /// Does nothing when disable is false. Otherwise it resets the event, so later waiters block
  /// again, then raises startedHandlers with the id.
  /// </summary>
  protected void ResetAndNotifyStarted(bool disable)
  {
    if (!disable)
      return;
    try
    {
      this.signal.Reset();
    }
    catch (ObjectDisposedException)
    {
    }
    AsyncSocketBase.RaiseEvent(this.startedHandlers, this.id);
  }

  /// <summary>
  /// Ignores a null delegate, which is the case when no handler has been added.
  /// </summary>
  private static void RaiseEvent(Action<int> action, int count)
  {
    if (action == null)
      return;
    action(count);
  }
}
internal sealed partial class BCryptRsaCipher : BlockTransform, IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected NCryptNative.SafeProviderHandle providerHandle;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected NCryptNative.SafeKeyHandle keyHandle;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected int blockLength;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int inputBlockSize;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int outputBlockSize;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte[] inputBuffer;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte[] outputBuffer;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private bool buffersAllocated;

  /// <summary>
  /// Derives the sizes from the modulus value, opens the key storage provider and imports the
  /// public key. On any failure it disposes the handles it already opened before rethrowing.
  /// </summary>
  protected BCryptRsaCipher(bool pad, RsaKey parameters)
  {
    if (parameters == null)
      throw new ArgumentNullException(nameof (parameters));
    int byteCount = parameters.GetModulus().cdsb();
    // Example: a value of 2048 gives blockLength (2048+7)/8 = 256; with pad the input size is 255
    // and the output size is 256, and without pad they are 256 and 255.
    this.blockLength = BCryptRsaCipher.GetBufferLength(byteCount);
    this.SetInputBlockSize(BCryptRsaCipher.GetInputBlockSize(byteCount, pad));
    this.SetOutputBlockSize(BCryptRsaCipher.GetOutputBlockSize(byteCount, pad));
    NCryptNative.ThrowIfFailed(NCryptNative.NCryptOpenStorageProvider(out this.providerHandle, "Microsoft Software Key Storage Provider", 0U));
    try
    {
      string blobType;
      byte[] numArray = this.ExportPublicKeyBlob(parameters, out blobType);
      NCryptNative.ThrowIfFailed(NCryptNative.NCryptImportKey(this.providerHandle, IntPtr.Zero, blobType, IntPtr.Zero, out this.keyHandle, numArray, numArray.Length, 64U));
    }
    catch
    {
      this.Dispose();
      throw;
    }
  }

  /// <summary>
  /// Starts true and is only ever set false: after the first failure, Create returns null for the
  /// rest of the process.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static bool isAvailable = true;

  [SpecialName]
  public int InputBlockSize() => this.inputBlockSize;

  private void SetInputBlockSize(int value) => this.inputBlockSize = value;

  [SpecialName]
  public int OutputBlockSize() => this.outputBlockSize;

  private void SetOutputBlockSize(int value) => this.outputBlockSize = value;

  /// <summary>
  /// Returns null instead of throwing when the API is marked unavailable, when there is no user
  /// session, or when construction fails; the last two also clear isAvailable.
  /// </summary>
  public static BCryptRsaCipher Create(bool pad, RsaKey parameters)
  {
    if (!BCryptRsaCipher.isAvailable)
      return (BCryptRsaCipher) null;
    if (!WindowsSessionInfo.IsUserSession())
    {
      BCryptRsaCipher.isAvailable = false;
      return (BCryptRsaCipher) null;
    }
    BCryptRsaCipher disposable = null;
    try
    {
      disposable = new BCryptRsaCipher(pad, parameters);
    }
    catch
    {
      if (disposable != null)
        disposable.Dispose();
      BCryptRsaCipher.isAvailable = false;
      return (BCryptRsaCipher) null;
    }
    return disposable;
  }

  private static int GetInputBlockSize(int byteCount, bool pad)
  {
    if (!pad)
      return (byteCount + 7) / 8;
    return (byteCount - 1) / 8;
  }

  private static int GetOutputBlockSize(int byteCount, bool pad)
  {
    if (!pad)
      return (byteCount - 1) / 8;
    return (byteCount + 7) / 8;
  }

  private static int GetBufferLength(int byteCount) => (byteCount + 7) / 8;

  /// <summary>
  /// Both buffers are allocated once on first use and reused by every later transform.
  /// </summary>
  private void EnsureBuffers()
  {
    if (this.buffersAllocated)
      return;
    this.inputBuffer = new byte[this.blockLength];
    this.outputBuffer = new byte[this.blockLength];
    this.buffersAllocated = true;
  }

  /// <summary>
  /// Right-aligns the input in the reused buffer, zero-fills the leading bytes, encrypts one full
  /// block, and copies the last OutputBlockSize bytes of the result to pbOutput. Example: 200 input
  /// bytes in a 256-byte block gives 56 leading zeros; with written 256 and an output size of 255,
  /// copying starts at offset 1.
  /// </summary>
  public int TransformWithRandom(
    byte[] pbInput,
    int ibInput,
    int cbInput,
    byte[] pbOutput,
    int ibOutput,
    RandomNumberGenerator rng)
  {
    this.EnsureBuffers();
    byte[] buffer = this.inputBuffer;
    // cbInput must not exceed blockLength: a larger input makes this negative, no clearing
    // happens, and BlockCopy throws.
    int length = buffer.Length - cbInput;
    if (length > 0)
      Array.Clear((Array) buffer, 0, length);
    Buffer.BlockCopy((Array) pbInput, ibInput, (Array) buffer, length, cbInput);
    int written;
    NCryptNative.ThrowIfFailed(NCryptNative.NCryptEncrypt(this.keyHandle, buffer, buffer.Length, IntPtr.Zero, this.outputBuffer, this.blockLength, out written, 1));
    int count = this.OutputBlockSize();
    int num = written - count;
    Buffer.BlockCopy((Array) this.outputBuffer, num, (Array) pbOutput, ibOutput, count);
    return count;
  }

  /// <summary>
  /// Always reports the RSAPUBLICBLOB type, which the constructor passes to NCryptImportKey with
  /// the bytes.
  /// </summary>
  protected byte[] ExportPublicKeyBlob(
    RsaKey key,
    out string blobType)
  {
    blobType = "RSAPUBLICBLOB";
    return BCryptRsaCipher.BuildKeyBlob(key);
  }

  /// <summary>
  /// Lays out a NativeRecord header at offset 0, then the exponent bytes, then the modulus bytes.
  /// The array is sized from the header size plus both cdse() values, and each cdsa() return value
  /// moves the write position forward.
  /// </summary>
  protected static byte[] BuildKeyBlob(RsaKey key)
  {
    int cb = Marshal.SizeOf(typeof (NCryptNative.NativeRecord));
    byte[] destination = new byte[cb + key.GetExponent().cdse() + key.GetModulus().cdse()];
    NCryptNative.NativeRecord structure = new NCryptNative.NativeRecord()
    {
      Magic = 826364754U,
      Version = key.GetModulus().cdsb(),
      KeyLength = key.GetExponent().cdse(),
      Flags = key.GetModulus().cdse()
    };
    BCryptRsaCipher.WriteRecord(structure, destination, 0);
    int startIndex = cb;
    int length1 = startIndex + key.GetExponent().cdsa(destination, startIndex);
    int length2 = length1 + key.GetModulus().cdsa(destination, length1);
    return destination;
  }

  /// <summary>
  /// Handles are set to null after disposal, so a second Dispose call does nothing; the
  /// constructor's failure path relies on this because either handle may still be null.
  /// </summary>
  public void Dispose()
  {
    if (this.providerHandle != null)
    {
      this.providerHandle.Dispose();
      this.providerHandle = (NCryptNative.SafeProviderHandle) null;
    }
    if (this.keyHandle == null)
      return;
    this.keyHandle.Dispose();
    this.keyHandle = (NCryptNative.SafeKeyHandle) null;
  }
}
