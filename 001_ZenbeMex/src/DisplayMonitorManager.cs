using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the list of attached display monitors and their supported modes up to date.
/// </summary>
internal sealed class DisplayMonitorManager : DisplayMonitorBase
{
    /// <summary>
    /// Serializes RefreshMonitors, which runs from the constructor and again from the
    /// display-change handler.
    /// </summary>
    readonly object syncLock = new object();

    /// <summary>
    /// Initializes a new instance and subscribes to display changes.
    /// </summary>
    public DisplayMonitorManager()
    {
        // The list is filled before the handler is registered, so the first refresh never overlaps
        // a change notification.
        RefreshMonitors();
        qoi.dqvo(new EventHandler(OnDisplaySettingsChanged));
    }

    /// <summary>
    /// Applies the given display mode to the monitor.
    /// </summary>
    public override bool aory(MonitorInfo monitor, ModeSettings settings)
    {
        // A null mode is passed through when no settings are given, which is how the one-argument
        // overload restores the default.
        DeviceMode devMode = null;

        if (settings != null)
        {
            devMode = new DeviceMode();
            devMode.cxqx = settings.dnzt();
            devMode.cxqy = settings.dnzu();
            devMode.cxqw = settings.dnzv();
            devMode.cxra = (int)settings.dnzw();
            devMode.cxql = 6029312;
        }

        // Success is reported only when the call returns 0; any other result counts as failure.
        return NativeDisplay.fcdu((string)monitor.aokc, devMode, IntPtr.Zero, ChangeFlags2.FullScreen, IntPtr.Zero) == 0;
    }

    /// <summary>
    /// Restores the monitor's default display mode.
    /// </summary>
    public override bool aory(MonitorInfo monitor)
    {
        return aory(monitor, null);
    }

    /// <summary>
    /// Enumerates all attached display adapters and repopulates the monitor list.
    /// </summary>
    public void RefreshMonitors()
    {
        lock (syncLock)
        {
            // Take a snapshot before clearing, so that state held by the old entries can be
            // carried over to new entries with the same aokc.
            MonitorInfo[] oldList = cchu.ToArray();
            cchu.Clear();

            ModeSettings currentSettings = null;
            List<ModeSettings> modes = new List<ModeSettings>();
            bool isPrimary = false;
            int adapterIndex = 0;
            int modeIndex = 0;

            DisplayAdapter adapter = new DisplayAdapter();
            // adapterIndex is post-incremented here, so the value logged below is one more than
            // the index just queried (the first adapter logs 1).
            while (NativeDisplay.fcdu(null, adapterIndex++, adapter, 0))
            {
                // Only adapters attached to the desktop are listed; all others are skipped without
                // a log line.
                if ((adapter.bvxg & DeviceStateFlags.AttachedToDesktop) != 0)
                {
                    DeviceMode devMode = new DeviceMode();

                    // Current settings first, registry settings as fallback.
                    if (NativeDisplay.fcdu(adapter.bvxe.ToString(), DisplayModeIndex.CurrentSettings, devMode, 0) ||
                        NativeDisplay.fcdu(adapter.bvxe.ToString(), DisplayModeIndex.RegistrySettings, devMode, 0))
                    {
                        // Runs before any use of cxqw, so a zero depth never reaches ModeSettings.
                        EnsureColorDepth(adapter, devMode);

                        // Each size and position is divided by cxqv / 96 when that flag is set.
                        // For example, cxqv 144 gives 1.5, so 2880 becomes 1920. The result is
                        // truncated to int.
                        float scaleFactor = GetScaleFactor(ref devMode);

                        currentSettings = new ModeSettings((int)(devMode.cxqm.bqku / scaleFactor),
                                                           (int)(devMode.cxqm.bqkv / scaleFactor),
                                                           (int)(devMode.cxqx / scaleFactor),
                                                           (int)(devMode.cxqy / scaleFactor),
                                                           devMode.cxqw,
                                                           (float)devMode.cxra);

                        isPreferredAdapter(adapter, ref isPrimary);
                    }
                    else
                    {
                        continue;
                    }

                    // The mode index restarts at 0 for each adapter. The same DeviceMode instance
                    // is reused for every mode query.
                    modes.Clear();
                    modeIndex = 0;

                    // Enumerate all modes supported by the adapter.
                    while (NativeDisplay.fcdu(adapter.bvxe.ToString(), modeIndex++, devMode, 0))
                    {
                        EnsureColorDepth(adapter, devMode);

                        float modeScaleFactor = GetScaleFactor(ref devMode);

                        ModeSettings mode = new ModeSettings((int)(devMode.cxqm.bqku / modeScaleFactor),
                                                             (int)(devMode.cxqm.bqkv / modeScaleFactor),
                                                             (int)(devMode.cxqx / modeScaleFactor),
                                                             (int)(devMode.cxqy / modeScaleFactor),
                                                             devMode.cxqw,
                                                             (float)devMode.cxra);
                        modes.Add(mode);
                    }

                    MonitorInfo newItem = new MonitorInfo(currentSettings, isPrimary, modes, currentSettings.dnzs(), adapter.bvxe);

                    // Old and new entries are matched by their aokc string, so state kept per
                    // monitor survives a refresh.
                    foreach (MonitorInfo oldItem in oldList)
                    {
                        if ((string)oldItem.aokc == (string)newItem.aokc)
                        {
                            newItem.aokg(oldItem.aokq());
                        }
                    }

                    cchu.Add(newItem);

                    // If more than one adapter reports the primary flag, the last one wins.
                    if (isPrimary)
                    {
                        cchv = newItem;
                    }

                    Logger.emqi(StringTable.cgza(1246018175), new object[]
                    {
                        adapterIndex,
                        newItem.aokm() ? StringTable.cgza(1246018103) : StringTable.cgza(1246018119),
                        newItem.aokn().Count
                    });
                }
            }
        }
    }

    static void isPreferredAdapter(DisplayAdapter adapter, ref bool isPrimary)
    {
        isPrimary = (adapter.bvxg & DeviceStateFlags.PrimaryDevice) != 0;
    }

    /// <summary>
    /// Returns the scale factor of the display mode.
    /// </summary>
    float GetScaleFactor(ref DeviceMode devMode)
    {
        float scaleFactor = 1.0f;

        // Without flag bit 0x00020000 the factor stays 1.0 and values pass through unscaled.
        if ((devMode.cxql & 0x00020000) != 0)
        {
            scaleFactor = devMode.cxqv / 96.0f;
        }

        return scaleFactor;
    }

    static void EnsureColorDepth(DisplayAdapter adapter, DeviceMode devMode)
    {
        // A reported depth of 0 is logged and replaced with 32.
        if (devMode.cxqw == 0)
        {
            Logger.emqi(StringTable.cgza(1246018081), new object[] { adapter.bvxe.ToString() });
            devMode.cxqw = 32;
        }
    }

    /// <summary>
    /// Called when the display settings change.
    /// </summary>
    void OnDisplaySettingsChanged(object sender, EventArgs e)
    {
        RefreshMonitors();
    }

    /// <summary>
    /// Removes the handler registered in the constructor.
    /// </summary>
    ~DisplayMonitorManager()
    {
        qoi.dqvp(new EventHandler(OnDisplaySettingsChanged));
    }
}

/// <summary>
/// Immutable size value with a scale mode.
/// </summary>
internal sealed class ScaleOption
{
    readonly ScaleMode mode;
    readonly double size;

    /// <summary>
    /// Creates new immutable value with size and mode.
    /// </summary>
    /// <param name="value">Base size.</param>
    /// <param name="unit">Scale mode.</param>
    public ScaleOption(double value, ScaleMode unit)
    {
        size = value;
        mode = unit;
    }

    /// <summary>
    /// Creates copy of this instance.
    /// </summary>
    /// <returns>Copy of current instance with all properties filled.</returns>
    internal ScaleOption Clone()
    {
        // Both fields are read-only value types, so the shallow copy is fully independent of this
        // instance.
        return (ScaleOption)MemberwiseClone();
    }

    /// <summary>
    /// Resolves the extent for the given run format.
    /// </summary>
    public int ResolveExtent(RunFormat format)
    {
        // Absolute truncates the base size to int (10.7 becomes 10) before vfr and doubles the
        // result. Relative scales format.dhda() by the factor that ValueParser.bjre returns. Any
        // other mode returns format.dhda() unchanged.
        switch (mode)
        {
            case ScaleMode.Absolute:
                {
                    vfr value = new vfr((int)GetBaseSize());
                    return (int)(value.enbm() * 2d);
                }

            case ScaleMode.Relative:
                return (int)(ValueParser.bjre(GetBaseSize()) * format.dhda());

            case ScaleMode.Default:
            default:
                return format.dhda();
        }
    }

    /// <summary>
    /// Gets the scale mode.
    /// </summary>
    public ScaleMode GetScaleMode()
    {
        return mode;
    }

    /// <summary>
    /// Returns true if the mode is the default one.
    /// </summary>
    public bool IsDefaultMode()
    {
        return mode == ScaleMode.Default;
    }

    /// <summary>
    /// Gets the base size.
    /// </summary>
    public double GetBaseSize()
    {
        return size;
    }
}
