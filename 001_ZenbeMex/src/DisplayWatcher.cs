/*
 * Keeps a list of the display devices attached to the desktop, with their current and available
 * modes, and applies a chosen mode to a device. The list is rebuilt at construction and again from
 * a registered settings-changed handler. RefreshDevices swaps the item list under a lock, carries
 * each device's state over from the previous list by device name, and makes the primary device the
 * current item.
 */
using System;
using System.Collections.Generic;

#pragma warning disable CS1591

internal sealed class DisplayWatcher : ItemCollectionBase
{
    private readonly object syncRoot = new object();

    public DisplayWatcher()
    {
        RefreshDevices();
        HandlerRegistry2.AddHandler(OnDisplaySettingsChanged);
    }

    public override sealed bool Evaluate(ControlContainer container, PageLayout4 layout)
    {
        FontRecord2 mode = null;
        if (layout != null)
        {
            mode = new FontRecord2
            {
                Reserved02 = layout.GetLeft(),
                Reserved03 = layout.GetTop(),
                Reserved01 = layout.GetTileCount(),
                DisplayFrequency = (int)layout.GetSpacing(),
                Orientation = 6029312
            };
        }
        // A null layout passes a null mode. Layout values go in as stored, without the scale
        // division that RefreshDevices applies, and a zero return counts as success.
        return NativeMethods2.ChangeDisplaySettings((string)container.DeviceName, mode, IntPtr.Zero, WindowFlags.FullScreen, IntPtr.Zero) == 0;
    }

    public override sealed bool Evaluate(ControlContainer container)
    {
        return Evaluate(container, null);
    }

    public void RefreshDevices()
    {
        // The lock keeps a handler-triggered refresh from interleaving with another rebuild of
        // items.
        lock (syncRoot)
        {
            // The old entries are kept so their state can be copied to matching new entries below.
            ControlContainer[] previous = items.ToArray();
            items.Clear();
            PageLayout4 current = null;
            List<PageLayout4> modes = new List<PageLayout4>();
            bool isPrimary = false;
            int deviceIndex = 0;
            int modeIndex = 0;
            NativeHeader device = new NativeHeader();
            // The post-increment happens before the body runs, and skipped devices still advance
            // it, so the logged deviceIndex is each device's enumeration position plus one.
            while (NativeMethods2.EnumDisplayDevices(null, deviceIndex++, device, 0))
            {
                if ((device.payload & EnumFlags.AttachedToDesktop) == 0)
                {
                    continue;
                }
                FontRecord2 mode = new FontRecord2();
                // Current settings are tried first, then registry settings; a device with neither
                // is skipped.
                if (NativeMethods2.EnumDisplaySettings(device.title.ToString(), EnumIndex.CurrentSettings, mode, 0) || NativeMethods2.EnumDisplaySettings(device.title.ToString(), EnumIndex.RegistrySettings, mode, 0))
                {
                    EnsureBitDepth(device, mode);
                    float scale = GetScale(ref mode);
                    current = new PageLayout4((int)(mode.Color.X / scale), (int)(mode.Color.Y / scale), (int)(mode.Reserved02 / scale), (int)(mode.Reserved03 / scale), mode.Reserved01, (float)mode.DisplayFrequency);
                    isPrimary = (device.payload & EnumFlags.PrimaryDevice) != 0;
                }
                else
                {
                    continue;
                }
                modes.Clear();
                modeIndex = 0;
                // The same mode object is reused for every listed mode; current was already built
                // from it, so overwriting it here does not change current.
                while (NativeMethods2.EnumDisplaySettings(device.title.ToString(), modeIndex++, mode, 0))
                {
                    EnsureBitDepth(device, mode);
                    float modeScale = GetScale(ref mode);
                    PageLayout4 item = new PageLayout4((int)(mode.Color.X / modeScale), (int)(mode.Color.Y / modeScale), (int)(mode.Reserved02 / modeScale), (int)(mode.Reserved03 / modeScale), mode.Reserved01, (float)mode.DisplayFrequency);
                    modes.Add(item);
                }
                ControlContainer entry = new ControlContainer(current, isPrimary, modes, current.GetBounds(), device.title);
                // If several old entries share the name, the state of the last one wins.
                foreach (ControlContainer old in previous)
                {
                    if ((string)old.DeviceName == (string)entry.DeviceName)
                    {
                        entry.SetState(old.GetState());
                    }
                }
                items.Add(entry);
                if (isPrimary)
                {
                    currentItem = entry;
                }
                Logger.Log(StringTable2.Lookup(-2077892606), new object[] { deviceIndex, entry.IsPrimary() ? StringTable2.Lookup(-2077892486) : StringTable2.Lookup(-2077892534), entry.GetModes().Count });
            }
        }
    }

    private float GetScale(ref FontRecord2 mode)
    {
        float result = 1f;
        if ((mode.Orientation & 0x20000) != 0)
        {
            // Example: Quality 144 gives a scale of 1.5, so a Color of 2880 by 1620 is stored as
            // 1920 by 1080.
            result = mode.Quality / 96f;
        }
        return result;
    }

    private static void EnsureBitDepth(NativeHeader device, FontRecord2 mode)
    {
        // A zero Reserved01 is logged and replaced with 32 before the value feeds PageLayout4.
        if (mode.Reserved01 == 0)
        {
            Logger.Log(StringTable2.Lookup(-2077892492), new object[] { device.title.ToString() });
            mode.Reserved01 = 32;
        }
    }

    private void OnDisplaySettingsChanged(object sender, EventArgs e)
    {
        RefreshDevices();
    }

    ~DisplayWatcher()
    {
        // Unregisters the handler added in the constructor.
        HandlerRegistry2.RemoveHandler(OnDisplaySettingsChanged);
    }
}
