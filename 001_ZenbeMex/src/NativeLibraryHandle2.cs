/*
 * Creates and owns a native graphics handle for a window, doing the native setup under one static
 * lock. The first constructor validates the window and builds a temporary ScopedLoader when
 * NativeMethods3.dbsa returns zero. It then prepares the context with PrepareHandle and tries the
 * extended creation call with a key/value attribute list, falling back to the plain call and
 * retrying it once before throwing. SetOwner binds the handle to a window or clears the binding.
 * RunBenchmarks detects color-management support, which the Limit pair then reads and writes.
 * Release and ReleaseGraphics delete the handle once and mark it empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed class NativeLibraryHandle2 : BenchmarkSuiteBase
{
  /// <summary>
  /// Set only by SetOwner; zero when bound to nothing.
  /// </summary>
  private IntPtr ownerHandle;
  /// <summary>
  /// Both flags are set only by RunBenchmarks; while they are false, Limit returns 0 and ignores
  /// new values.
  /// </summary>
  private bool colorManagementAvailable;
  private bool extendedColorManagement;
  private readonly NativeHandleHolder nativeHolder;

  public NativeLibraryHandle2(CellStyle d, ProcessHandle e, IRenderContext x, int y, int @as, LoadFlags2 by)
  {
    // The lock covers all native setup; SetOwner is called after it is released and takes it
    // again.
    lock (NativeLibraryHandle2.SyncRoot)
    {
      if (e == null)
      {
        throw new ArgumentNullException("window", "The 'window' parameter cannot be null reference (Nothing in Visual Basic).");
      }
      if (e.GetHandle() == IntPtr.Zero)
      {
        throw new ArgumentException("Cannot create or obtain the device context from a window that has no window handle associated with it.", "window");
      }
      IntPtr n = NativeMethods3.dbsa();
      ProcessSnapshot n2 = null;
      ScopedLoader n3 = null;
      try
      {
        // When dbsa reports nothing current, a snapshot and loader are created and the query is
        // repeated; the finally block disposes both.
        if (n == IntPtr.Zero)
        {
          n2 = new ProcessSnapshot();
          n3 = new ScopedLoader(n2);
          n = NativeMethods3.dbsa();
          if (n != IntPtr.Zero && n == n3.handle.dsyq())
          {
            new NativeMethods3().dbry();
          }
        }
        Logger.emqi("WindowGraphicsContext.Ctor(H={0}, foregroundThreadID={1})", ((IHandleHolder2) e).GetHandle(), Thread.CurrentThread.ManagedThreadId);
        this.nativeHolder = new NativeHandleHolder(e.bjca());
        // PrepareHandle may return a different CellStyle, so its result is what gets stored.
        this.euoc = NativeLibraryHandle2.PrepareHandle(this.nativeHolder, d, e);
        // The extended path runs only when the check on the named library succeeds; any exception
        // there is logged, and the plain path below takes over.
        if (NativeMethods3.dbrz("GdiPlus.dll"))
        {
          try
          {
            Logger.emqi("Trying GdiPlus.");
            // Builds an attribute list of integer key/value pairs: two fixed pairs carrying y and
            // @as, two more from the flag helpers when by is nonzero, and a closing 0,0 pair.
            var k = new List<int>();
            k.Add(8337);
            k.Add(y);
            k.Add(8338);
            k.Add(@as);
            if (by != 0)
            {
              k.Add(8340);
              k.Add((int) ComputeSmoothingFlags(by));
              k.Add(37158);
              k.Add((int) ComputeClarityFlags(by));
            }
            k.Add(0);
            k.Add(0);
            // Passes x's handle when x is given, otherwise zero.
            this.euob = new ApiResult(NativeMethods3.odw.dbse(e.bjca(), x != null ? (x as IContextProvider).GetOptions().dsyq() : IntPtr.Zero, k.ToArray()));
            if (euob == ApiResult.dsyp)
            {
              Logger.emqi("dll.gdipCreateFromHDC2 failed, error: {0}", Marshal.GetLastWin32Error());
            }
          }
          catch (Exception e1)
          {
            Logger.emqk(e1.ToString());
          }
        }
        // The plain creation call is tried twice before the constructor throws with the last Win32
        // error.
        if (euob == ApiResult.dsyp)
        {
          Logger.emqi("trying GdipCreateFromHDC.");
          euob = new ApiResult(NativeMethods3.dbsb(e.bjca()));
          if (euob == ApiResult.dsyp)
          {
            euob = new ApiResult(NativeMethods3.dbsb(e.bjca()));
          }
          if (euob == ApiResult.dsyp)
          {
            throw new ConversionException($@"Unable to obtain Graphics from Windows Forms Control handle. :{Marshal.GetLastWin32Error()}");
          }
        }
        Logger.emqj($@"Operation succeeds gpGraphics:{euob}");
      }
      finally
      {
        // The loader is disposed before the snapshot, in reverse of creation order, because it was
        // built on the snapshot.
        if (n3 != null)
        {
          n3.Dispose();
          n3 = null;
        }
        if (n2 != null)
        {
          n2.Dispose();
          n2 = null;
        }
      }
    }
    // Binds the new handle to the window outside the lock. When a previous context x was given,
    // its handle and the new one go to dbrz, and the outcome is only logged.
    SetOwner((IHandleHolder2) e);
    new NativeMethods3().dbry();
    if (x != null)
    {
      Marshal.GetLastWin32Error();
      Logger.emqi($@"Going to free old device context.on:{x}");
      var graphics = (x as IContextProvider).GetOptions().dsyq();
      var ok = NativeMethods3.dbrz(graphics, euob.dsyq());
      Logger.emqj((ok) ? @"done." : "Context::~Context G=" + Marshal.GetLastWin32Error());
    }
  }

  /// <summary>
  /// Wraps an already created handle d; it rejects dsyp and a null e, and stores d without the
  /// native setup of the other constructor.
  /// </summary>
  public NativeLibraryHandle2(ApiResult d, ProcessHandle e, IRenderContext x, int y, int @as, LoadFlags2 by)
  {
    if (d == ApiResult.dsyp)
    {
      throw new ArgumentException("Base cannot be null");
    }
    if (e == null)
    {
      throw new ArgumentNullException("graphic context, Microsoft.Windows.Fac.Editing.PartialMock2.GdiPlusContext");
    }
    this.euob = d;
  }


  /// <summary>
  /// Shared by every instance, so the locked sections of different objects run one at a time.
  /// </summary>
  private static readonly object SyncRoot = new object();

  /// <summary>
  /// The color-paint flag selects AntiAliasModeDefault; without it the high-quality mode is used.
  /// </summary>
  private static CombinedFlags ComputeSmoothingFlags(LoadFlags2 d)
  {
    var n = default(CombinedFlags) | ((d & LoadFlags2.FdGraphicsContextColorPaint) != 0 ? CombinedFlags.AntiAliasModeDefault : CombinedFlags.AntiAliasModeHighQuality);
    return n;
  }

  /// <summary>
  /// Yields AntiAliasModeDefault only when clarity is preferred, otherwise the empty flag value.
  /// </summary>
  private static CombinedFlags ComputeClarityFlags(LoadFlags2 d)
  {
    CombinedFlags n = default(CombinedFlags);
    CombinedFlags n2 = n;
    n = n2 | ((d & LoadFlags2.FdGraphicsContextPreferClarityOverPrecision) == 0 ? default(CombinedFlags) : CombinedFlags.AntiAliasModeDefault);
    return n;
  }

  /// <summary>
  /// Throws with the last Win32 error when fcdv rejects the current owner handle.
  /// </summary>
  public override void Verify()
  {
    if (!NativeMethods5.fcdv(this.CurrentHandle()))
    {
      throw new ConversionException(string.Format(@"Old graphics context object {0} cannot be freed! :{1}", this, Marshal.GetLastWin32Error()));
    }
  }

  /// <summary>
  /// A ProcessHandle with a window handle binds euob to that window; any other holder, null
  /// included, clears the binding with zeros. The owner handle is recorded before the result is
  /// checked.
  /// </summary>
  public override void SetOwner(IHandleHolder2 d)
  {
    lock (NativeLibraryHandle2.SyncRoot)
    {
      bool flag;
      if (d is ProcessHandle n)
      {
        if (n.GetHandle() == IntPtr.Zero)
        {
          throw new ArgumentException("Cannot create or obtain the device context from a window that has no window handle associated with it.", "window");
        }
        flag = NativeMethods3.dbry(n.bjca(), this.euob.dsyq());
        this.ownerHandle = n.bjca();
      }
      else
      {
        flag = NativeMethods3.dbry(IntPtr.Zero, IntPtr.Zero);
        this.ownerHandle = IntPtr.Zero;
      }
      if (!flag)
      {
        throw new ConversionException(string.Format("GdiPlus.GpGraphics '{0}' cannot select device context. :{1}", this, Marshal.GetLastWin32Error()));
      }
    }
  }

  public override bool IsValid()
  {
    // Valid only while the handle reported by dbsa is this object's graphics handle.
    return (IntPtr) NativeMethods3.dbsa() == this.euob.dsyq();
  }

  public override int Limit()
  {
    lock (NativeLibraryHandle2.SyncRoot)
    {
      return this.colorManagementAvailable ? NativeMethods3.odx.dbsi() : 0;
    }
  }

  /// <summary>
  /// Negative values become 1 unless extended support was found, and a failed set is only logged.
  /// </summary>
  public override void Limit(int d)
  {
    lock (NativeLibraryHandle2.SyncRoot)
    {
      if (this.colorManagementAvailable)
      {
        if (d < 0 && !this.extendedColorManagement)
        {
          d = 1;
        }
        if (!NativeMethods3.odx.dbsh(d))
        {
          Logger.emqk("SetEmbeddedColorManagementEnabled failed. Going to exit App without detailed exception.[Environment will inform it] ");
        }
      }
    }
  }

  /// <summary>
  /// Computes both flags under the lock from two probes on the owner handle and two library checks,
  /// then runs the base benchmarks outside the lock.
  /// </summary>
  public override void RunBenchmarks()
  {
    lock (NativeLibraryHandle2.SyncRoot)
    {
      (new NativeMethods3()).dbry();
      this.colorManagementAvailable = NativeMethods3.dbry(this.CurrentHandle(), @"ECM160-4") && NativeMethods3.dbrz(@"icclib.dll") && NativeMethods3.dbrz("icm32.dll");
      this.extendedColorManagement = NativeMethods3.dbry(this.CurrentHandle(), @"ECM160-1");
    }
    base.RunBenchmarks();
  }

  /// <summary>
  /// Falls back to fcdz with ModuleHost.avlj() when dbsc returns a value that IsUsableHandle
  /// rejects.
  /// </summary>
  public override IntPtr Resolve(IntPtr d)
  {
    IntPtr n = NativeMethods3.dbsc(d);
    if (!IsUsableHandle(n))
    {
      n = NativeMethods5.fcdz(ModuleHost.avlj(), d);
    }
    return n;
  }

  /// <summary>
  /// Rejects values from -1 to 3; e.g. 2 gives false, while 4 and -2 give true.
  /// </summary>
  private static bool IsUsableHandle(IntPtr d)
  {
    long n = d.ToInt64();
    bool flag = n < -1L || n > 3L;
    return flag;
  }

  /// <summary>
  /// When e has no handle, a replacement is rasterized from e's own properties, so callers must use
  /// the returned style. Two fcdu calls run in sequence, and only the second one's result can raise
  /// the exception.
  /// </summary>
  internal static CellStyle PrepareHandle(NativeHandleHolder d, CellStyle e, ProcessHandle x)
  {
    Logger.emqi("Preparing device context.");
    if (x == null)
    {
      throw new ArgumentNullException("control", "The 'window' parameter cannot be null reference (Nothing in Visual Basic).");
    }
    IntPtr? handle = e.GetHandle();
    if (!handle.HasValue)
    {
      e = d.Rasterize(e.GetForeground(), e.GetColumn(), e.GetRow(), e.GetSpacing(), e.GetBackground(), e.GetWidth(), e.IsBold());
    }
    var n3 = default(PackedMetrics);
    var n2 = x.bjca();
    handle = e.GetHandle();
    NativeMethods5.fcdu(n2, (int) handle.Value, unchecked ((int)NativeFlags4.ejeu), ref n3);
    handle = e.GetHandle();
    Logger.emqj(handle.ToString());
    var n4 = x.bjca();
    handle = e.GetHandle();
    if (!NativeMethods5.fcdu(n4, (int) handle.Value, ref n3))
    {
      throw new ConversionException(string.Format("Unable to register the device context. :{0}", Marshal.GetLastWin32Error()));
    }

    return e;
  }

  internal IntPtr CurrentHandle()
  {
    return this.ownerHandle;
  }

  public override string ToString()
  {
    return ((IContextProvider) this).GetOptions().ToString();
  }

  /// <summary>
  /// The native graphics are released only when d is true; euod(true) runs whenever bbem() is
  /// false.
  /// </summary>
  protected override void Release(bool d)
  {
    if (!this.bbem())
    {
      if (d)
      {
        this.ReleaseGraphics();
      }
      this.euod(true);
    }
  }

  /// <summary>
  /// euob is reset to dsyp after any attempt, even a failed or faulting delete, so later calls do
  /// nothing.
  /// </summary>
  private void ReleaseGraphics()
  {
    if (euob != ApiResult.dsyp)
    {
      try
      {
        if (!NativeMethods3.dbrz(euob.dsyq()))
        {
          Logger.emqi("Unable to delete graphics {0}, error: {1}", euob.ToString(), Marshal.GetLastWin32Error());
        }
      }
      catch (AccessViolationException e)
      {
        Logger.emqj("Access violation while deleting graphics.");
        Logger.emqi();
        Logger.emqi("Last error: {0}", Marshal.GetLastWin32Error().ToString());
        Logger.emqj(e.ToString());
        Logger.emqj();
      }
      euob = ApiResult.dsyp;
    }
  }

  /// <summary>
  /// Obtains a handle for the session's window through dbsb and binds it with dbry. Apart from the
  /// null check, its failures are logged instead of thrown.
  /// </summary>
  private sealed class ScopedLoader : IDisposable
  {
    public ApiResult handle;

    public ScopedLoader(ISession d)
    {
      Logger.emqj("getGraphicsSnippetContext");
      if (d == null)
      {
        throw new ArgumentNullException();
      }
      ProcessHandle n = d.zcr() as ProcessHandle;
      var n2 = new NativeHandleHolder(n.bjca());
      NativeLibraryHandle2.PrepareHandle(n2, CellStyle.GetDefault(), n);
      bool ok = false;
      this.handle = new ApiResult(NativeMethods3.dbsb(n.bjca()));
      // Makes up to five binding attempts, 10 ms apart, and only when dbsb gave a non-empty
      // handle.
      if (this.handle != ApiResult.dsyp)
        for (int i = 0; i < 5 && !ok; ++i)
        {
          ok = NativeMethods3.dbry(n.bjca(), this.handle.dsyq());
          if (!ok)
          {
            Logger.emqi("Theme.VisualStyles.GdiPlusContext.IWindowsSnippetContext.GdiPlusContext Graphics.GetHdc, error= {0}", Marshal.GetLastWin32Error());
            Thread.Sleep(10);
          }
        }
      else
      {
        Logger.emqi("Theme.VisualStyles.GdiPlusContext.IWindowsSnippetContext.GdiPlusContext Graphics.GetHdc, returned zero, error= {0}", Marshal.GetLastWin32Error());
      }
      if (!ok)
      {
        Logger.emqj("The OS didn't allow us to open the hDC");
      }
    }

    /// <summary>
    /// Unbinds with zeros before deleting, and only when a handle was obtained.
    /// </summary>
    public void Dispose()
    {
      if (this.handle != ApiResult.dsyp)
      {
        NativeMethods3.dbry(IntPtr.Zero, IntPtr.Zero);
        NativeMethods3.dbrz(this.handle.dsyq());
      }
    }
  }
}
