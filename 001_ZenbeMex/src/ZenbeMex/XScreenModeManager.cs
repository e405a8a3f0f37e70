/*
 * Discovers the screens of an X display at construction and applies display modes to them. Screens
 * come from Xinerama when that extension is present, active and reports any; otherwise there is
 * one record per X screen number. Each record is then filled with bounds, depth, refresh rate and
 * a mode list, first from per-screen size and rate tables and, if that fails, from a CRTC path.
 * The tables path also records which native size index each size and depth maps to, and the size
 * in use at load time; ApplyMode needs both. Matches uses the tables path when it loaded,
 * otherwise the CRTC branch.
 */
using System.Linq.Expressions;

namespace ZenbeMex
{
    internal sealed partial class XScreenModeManager : ChildContainerBase
    {
        private bool xineramaScreensLoaded;
        /// <summary>
        /// Set only when LoadScreenConfigurations finished without throwing; Matches then goes
        /// through ApplyMode.
        /// </summary>
        private bool screenConfigAvailable;
        /// <summary>
        /// Consulted only when screenConfigAvailable is false.
        /// </summary>
        private bool crtcConfigAvailable;
        /// <summary>
        /// One dictionary per loaded screen, appended in screen order but read by screen number.
        /// Each maps a size and depth (with x, y and rate fixed at 0) to its native size index; for
        /// a repeated size and depth, the first index seen is kept.
        /// </summary>
        private readonly System.Collections.Generic.List<System.Collections.Generic.Dictionary<CellBox, int>> sizeIndexes = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<CellBox, int>>();
        /// <summary>
        /// The native size index in use for each screen at load time; Matches with a null mode
        /// reapplies it.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<CacheRecord, int> currentSizeIndexes = new System.Collections.Generic.Dictionary<CacheRecord, int>();
        /// <summary>
        /// Native screen number for each record: 0 for every Xinerama screen, otherwise the
        /// record's position in the per-screen loop. The CRTC path keeps its own counter instead.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<CacheRecord, int> screenNumbers = new System.Collections.Generic.Dictionary<CacheRecord, int>();
        /// <summary>
        /// Root window handles gathered in screen order by LoadScreenConfigurations.
        /// </summary>
        private readonly System.Collections.Generic.List<nint> rootWindows = new System.Collections.Generic.List<nint>();
        public XScreenModeManager()
        {
            this.Initialize();
        }
        private void Initialize()
        {
            // Native calls during discovery run inside this HandleScope on the display from
            // ContextAllocator.cotr(); the scope is disposed when discovery ends.
            using (HandleScope scope = new HandleScope(ContextAllocator.cotr()))
            {
                System.Collections.Generic.List<CacheRecord> screens = new System.Collections.Generic.List<CacheRecord>();
                this.xineramaScreensLoaded = false;
                try
                {
                    // An exception from Xinerama is logged and treated as if there were no
                    // Xinerama screens.
                    this.xineramaScreensLoaded = this.TryLoadXineramaScreens(screens);
                }
                catch
                {
                    Logger.emqk(ZenbeMex.StringTable.cgza(1246014669));
                }
                // Fallback: one record per count from ContextAllocator.cott(), with aokh(true) set
                // on the record whose number equals NativeBuffer2.estv(display).
                if (!this.xineramaScreensLoaded)
                {
                    for (int screenNumber = 0; screenNumber < ContextAllocator.cott(); screenNumber++)
                    {
                        CacheRecord screen = new CacheRecord();
                        screen.aokh(screenNumber == NativeBuffer2.estv(ContextAllocator.cotr()));
                        screens.Add(screen);
                        this.screenNumbers.Add(screen, screenNumber);
                    }
                }
                try
                {
                    // Exceptions here are swallowed and leave screenConfigAvailable false. This is
                    // how a null size table, which makes GetSizes throw NotSupportedException,
                    // leads to the CRTC path.
                    this.screenConfigAvailable = this.LoadScreenConfigurations(screens);
                }
                catch
                {
                }
                if (!this.screenConfigAvailable)
                {
                    Logger.emqk(ZenbeMex.StringTable.cgza(1246014632));
                    try
                    {
                        // A CRTC failure is logged but not fatal; the screens keep whatever the
                        // loaders had already set on them.
                        this.crtcConfigAvailable = this.LoadCrtcConfigurations(screens);
                    }
                    catch
                    {
                    }
                    if (!this.crtcConfigAvailable)
                    {
                        Logger.emqk(ZenbeMex.StringTable.cgza(1246014591));
                    }
                }
                // The base collection is replaced in one step after all loading has finished.
                this.cchu.Clear();
                this.cchu.AddRange(screens);
                // FindDefault throws if no record returns true from aokm(), so construction fails
                // in that case.
                this.DefaultChild = FindDefault(screens);
            }
        }
        private static CacheRecord FindDefault(System.Collections.Generic.IEnumerable<CacheRecord> screens)
        {
            // Returns the first match in list order.
            foreach (CacheRecord screen in screens)
            {
                if (screen.aokm())
                {
                    return screen;
                }
            }
            throw new System.InvalidOperationException(ZenbeMex.StringTable.cgza(1246014522));
        }
        private bool TryLoadXineramaScreens(System.Collections.Generic.List<CacheRecord> screens)
        {
            int eventBase, errorBase;
            // Screens are read only when the extension answers the query and reports itself
            // active.
            if (XScreenModeManager.XineramaNative.QueryExtension(ContextAllocator.cotr(), out eventBase, out errorBase) && XScreenModeManager.XineramaNative.IsActive(ContextAllocator.cotr()))
            {
                System.Collections.Generic.IList<XScreenModeManager.ScreenInfo> screenInfos = XScreenModeManager.XineramaNative.GetScreens(ContextAllocator.cotr());
                bool isFirst = true;
                foreach (XScreenModeManager.ScreenInfo info in screenInfos)
                {
                    CacheRecord screen = new CacheRecord();
                    screen.aokh(new MessageHandler(info.XOrigin, info.YOrigin, info.Width, info.Height));
                    // Only the first Xinerama screen is given aokh(true).
                    if (isFirst)
                    {
                        screen.aokh(true);
                        isFirst = false;
                    }
                    screens.Add(screen);
                    this.screenNumbers.Add(screen, 0);
                }
            }
            // Returns false when Xinerama is missing, inactive or reports no screens, which
            // triggers the per-screen fallback.
            return screens.Count > 0;
        }
        private bool LoadScreenConfigurations(System.Collections.Generic.List<CacheRecord> screens)
        {
            foreach (CacheRecord screen in screens)
            {
                int screenNumber = this.screenNumbers[screen];
                nint rootWindow;
                NativeBuffer2.estk(ContextAllocator.cotr(), screenNumber, out rootWindow);
                this.rootWindows.Add(rootWindow);
                System.Collections.Generic.List<CellBox> modes = new System.Collections.Generic.List<CellBox>();
                this.sizeIndexes.Add(new System.Collections.Generic.Dictionary<CellBox, int>());
                // Each valid size contributes every pairing of its usable rates with this screen's
                // depths.
                int[] depths = GetDepths(screenNumber);
                int sizeIndex = 0;
                ArgbQuad[] sizes = GetSizes(screenNumber);
                foreach (ArgbQuad size in sizes)
                {
                    // A size with a zero Alpha or Red is logged and skipped, and sizeIndex is still
                    // advanced for it.
                    if (size.Alpha == 0 || size.Red == 0)
                    {
                        Logger.emqi(ZenbeMex.StringTable.cgza(1246012407), new object[]
                            {
                                size, 
                                screenNumber
                            });
                    }
                    else
                    {
                        short[] rates = null;
                        // Rates are read for this size's position in the native table, which
                        // sizeIndex tracks.
                        rates = NativeBuffer2.estk(ContextAllocator.cotr(), screenNumber, sizeIndex);
                        foreach (short rate in rates)
                        {
                            // A zero rate is kept only when it is the sole rate. Example: rates
                            // {0} with depths {24, 32} give two modes at rate 0; rates {60, 75}
                            // with the same depths give four modes.
                            if (rate != 0 || rates.Length == 1)
                            {
                                foreach (int depth in depths)
                                {
                                    modes.Add(new CellBox(0, 0, size.Alpha, size.Red, depth, (float)rate));
                                }
                            }
                        }
                        // Each size and depth pair is keyed once with rate 0, so ApplyMode can
                        // find the size index whatever rate is requested.
                        foreach (int depth in depths)
                        {
                            CellBox key = new CellBox(0, 0, size.Alpha, size.Red, depth, 0.0f);
                            if (!this.sizeIndexes[screenNumber].ContainsKey(key))
                            {
                                this.sizeIndexes[screenNumber].Add(key, sizeIndex);
                            }
                        }
                    }
                    sizeIndex++;
                }
                float refreshRate = GetRefreshRate(screenNumber);
                int defaultDepth = GetDefaultDepth(screenNumber);
                nint config = NativeBuffer2.esue(ContextAllocator.cotr(), NativeBuffer2.estk(ContextAllocator.cotr(), screenNumber));
                try
                {
                    ushort rotation;
                    int currentSize = NativeBuffer2.estl(config, out rotation);
                    // Bounds are taken from the current native size only while the record still
                    // holds MessageHandler.enld, so bounds already set from Xinerama are kept.
                    if (screen.aokg() == MessageHandler.enld)
                    {
                        // The current size index refers to the native size table.
                        ArgbQuad currentSizeEntry = sizes[currentSize];
                        screen.aokh(new MessageHandler(0, 0, currentSizeEntry.Alpha, currentSizeEntry.Red));
                    }
                    screen.aokh(defaultDepth);
                    screen.aokh(refreshRate);
                    screen.aokh(modes);
                    this.currentSizeIndexes.Add(screen, currentSize);
                }
                finally
                {
                    // The configuration handle is freed even if reading it throws.
                    NativeBuffer2.esuc(config);
                }
            }
            // Returns true only after every screen is filled; a failure along the way throws
            // instead of returning false.
            return true;
        }
        private bool LoadCrtcConfigurations(System.Collections.Generic.List<CacheRecord> screens)
        {
            int majorVersion, minorVersion;
            try
            {
                // A false version query or a missing native library makes the CRTC path report
                // failure without touching the screens.
                if (!ContextAllocator.cott(ContextAllocator.cotr(), out majorVersion, out minorVersion))
                {
                    return false;
                }
            }
            catch (System.DllNotFoundException)
            {
                return false;
            }
            int screenNumber = 0;
            Logger.emqk(ZenbeMex.StringTable.cgza(1246012324) + majorVersion.ToString() + ZenbeMex.StringTable.cgza(1247084107) + minorVersion.ToString());
            foreach (CacheRecord screen in screens)
            {
                int modeCount; nint modesPointer;
                // Screens are addressed here by the local counter, not by screenNumbers.
                ContextAllocator.cotr(ContextAllocator.cotr(), screenNumber, out modeCount, out modesPointer);
                Logger.emqk(modeCount.ToString() + ZenbeMex.StringTable.cgza(1246012297) + screenNumber.ToString());
                nint[] modePointers = new nint[modeCount];
                // The native mode list is an array of pointers; they are copied out, and each one
                // is marshalled to a ContextAllocator.lkf.
                System.Runtime.InteropServices.Marshal.Copy(modesPointer, modePointers, 0, modeCount);
                ContextAllocator.lkf modeInfo = default(ContextAllocator.lkf);
                int left, top;
                ContextAllocator.cotr(ContextAllocator.cotr(), screenNumber, out left, out top);
                System.Collections.Generic.List<CellBox> modes = new System.Collections.Generic.List<CellBox>();
                for (int modeIndex = 0; modeIndex < modeCount; modeIndex++)
                {
                    modeInfo = (ContextAllocator.lkf)System.Runtime.InteropServices.Marshal.PtrToStructure(modePointers[modeIndex], typeof(ContextAllocator.lkf));
                    // Every CRTC mode gets depth 24 and its position from the screen's left and
                    // top. The rate is couc*1000/(coul*coug); for example, 148500, 2200 and 1125
                    // give 60.
                    modes.Add(new CellBox(left, top, (int)modeInfo.coud, (int)modeInfo.coui, 24, modeInfo.couc*1000f/(modeInfo.coul*modeInfo.coug)));
                }
                screen.aokh(modes);
                int clock; ContextAllocator.lkg crtcInfo;
                ContextAllocator.cotr(ContextAllocator.cotr(), screenNumber, out clock, out crtcInfo);
                // Height comes from couu unless it is 0, in which case couv is used.
                screen.aokh(new MessageHandler(left, top, (int)crtcInfo.couq, (int)(crtcInfo.couu == 0 ? crtcInfo.couv : crtcInfo.couu)));
                screen.aokh(GetDefaultDepth(screenNumber));
                // The screen's rate uses the same formula with clock, coux and cout.
                screen.aokh(clock*1000f/(crtcInfo.coux*crtcInfo.cout));
                screenNumber++;
            }
            return true;
        }
        private static int[] GetDepths(int screenNumber)
        {
            return NativeBuffer2.estv(ContextAllocator.cotr(), screenNumber);
        }
        private static ArgbQuad[] GetSizes(int screenNumber)
        {
            ArgbQuad[] sizes = null;
            sizes = ZenbeMex.NativeBuffer2.ests(ZenbeMex.ContextAllocator.cotr(), screenNumber);
            // A null table throws NotSupportedException, which Initialize catches.
            if (sizes == null)
            {
                throw new System.NotSupportedException(ZenbeMex.StringTable.cgza(1246012264));
            }
            return sizes;
        }
        private static float GetRefreshRate(int screenNumber)
        {
            short rate = 0;
            // Reads the rate from a configuration opened on the screen's root window, and frees
            // that configuration before returning.
            nint config = ZenbeMex.NativeBuffer2.esue(ZenbeMex.ContextAllocator.cotr(), ZenbeMex.NativeBuffer2.estk(ZenbeMex.ContextAllocator.cotr(), screenNumber));
            rate = ZenbeMex.NativeBuffer2.esue(config);
            ZenbeMex.NativeBuffer2.esuc(config);
            return rate;
        }
        private static int GetDefaultDepth(int screenNumber)
        {
            return (int)ZenbeMex.NativeBuffer2.estq(ZenbeMex.ContextAllocator.cotr(), screenNumber);
        }
        private bool ApplyMode(ZenbeMex.CacheRecord screen, ZenbeMex.CellBox mode)
        {
            int status, sizeIndex, screenNumber;
            nint rootWindow, config;
            short rate;
            ushort rotation;
            int currentSize;
            bool applied;
            using (ZenbeMex.HandleScope scope = new ZenbeMex.HandleScope(ZenbeMex.ContextAllocator.cotr()))
            {
                // Throws KeyNotFoundException for a record that was not seen during discovery.
                screenNumber = this.screenNumbers[screen];
                rootWindow = ZenbeMex.NativeBuffer2.estk(ZenbeMex.ContextAllocator.cotr(), screenNumber);
                config = ZenbeMex.NativeBuffer2.esue(ZenbeMex.ContextAllocator.cotr(), rootWindow);
                currentSize = ZenbeMex.NativeBuffer2.estl(config, out rotation);
                if (mode != null)
                {
                    // Looks up the size index with rate 0, as LoadScreenConfigurations stored it,
                    // so a size and depth pair that was never listed throws KeyNotFoundException.
                    sizeIndex = this.sizeIndexes[screenNumber][new ZenbeMex.CellBox(0, 0, mode.dnzt(), mode.dnzu(), mode.dnzv(), 0.0f)];
                }
                else
                {
                    // A null mode restores the size index recorded at load time.
                    sizeIndex = this.currentSizeIndexes[screen];
                }
                ZenbeMex.Logger.emqi(ZenbeMex.StringTable.cgza(1246012225), new object[]
                    {
                        screenNumber, 
                        currentSize, 
                        sizeIndex
                    });
                status = 0;
                // The rate is truncated to short: 59.94 becomes 59, and 0.5 becomes 0, which
                // selects the call without a rate.
                rate = (short)(mode != null ? mode.dnzw() : 0.0f);
                if (rate > 0)
                {
                    // The rotation read from the current configuration is passed back unchanged.
                    status = ZenbeMex.NativeBuffer2.estk(ZenbeMex.ContextAllocator.cotr(), config, rootWindow, sizeIndex, rotation, rate, System.IntPtr.Zero);
                }
                else
                {
                    status = ZenbeMex.NativeBuffer2.estk(ZenbeMex.ContextAllocator.cotr(), config, rootWindow, sizeIndex, rotation, System.IntPtr.Zero);
                }
                // A nonzero status is logged together with the mode; the result counts as success
                // only for status 0.
                if (status != 0)
                {
                    ZenbeMex.Logger.emqi(ZenbeMex.StringTable.cgza(1246012183), new object[]
                        {
                            mode, 
                            (neq)status
                        });
                }
                ZenbeMex.NativeBuffer2.esuc(config);
                applied = status == 0;
            }
            return applied;
        }
        private static bool ApplyCrtcMode(ZenbeMex.CacheRecord screen, ZenbeMex.CellBox mode)
        {
            return false;
        }
        public sealed override bool Matches(CacheRecord screen, CellBox mode)
        {
            // The tables path takes priority. The CRTC branch returns ApplyCrtcMode's result,
            // which is false.
            if (this.screenConfigAvailable)
            {
                return this.ApplyMode(screen, mode);
            }
            return this.crtcConfigAvailable && ApplyCrtcMode(screen, mode);
        }
        public sealed override bool Matches(CacheRecord screen)
        {
            // A null mode reapplies the screen's size recorded at load time.
            return this.Matches(screen, null);
        }
        private static partial class XineramaNative
        {
            /// <summary>
            /// Bindings into libXinerama; QueryScreens is private and yields a native pointer plus
            /// a count.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("libXinerama", EntryPoint = "XineramaQueryExtension")]
            public static extern bool QueryExtension(nint display, out int eventBase, out int errorBase);
            [System.Runtime.InteropServices.DllImport("libXinerama", EntryPoint = "XineramaQueryVersion")]
            public static extern int QueryVersion(nint display, out int majorVersion, out int minorVersion);
            [System.Runtime.InteropServices.DllImport("libXinerama", EntryPoint = "XineramaIsActive")]
            public static extern bool IsActive(nint display);
            [System.Runtime.InteropServices.DllImport("libXinerama", EntryPoint = "XineramaQueryScreens")]
            private static extern nint QueryScreens(nint display, out int count);
        }
        /// <summary>
        /// Sequential layout with Pack=1 makes this exactly one int followed by four shorts, 12
        /// bytes in declared order; reordering the fields changes what is marshalled.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
        private struct ScreenInfo
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public int ScreenNumber;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public short XOrigin;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public short YOrigin;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public short Width;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public short Height;
        }
    }
}
