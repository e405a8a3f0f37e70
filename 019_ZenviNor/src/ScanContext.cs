/*
 * Holds the working state for one image: its size, colour mode, four plane buffers with strides,
 * tile settings and progressive or interleaved flags. Configure stores size and mode, then hands
 * off to the grayscale setup or to the RGB setup used for every other mode. WriteSegments splits
 * the same way. CheckForData decides in RGB mode whether plane 0 holds anything other than 255 in
 * its first byte of each 4-byte pixel, and caches a negative answer. Disposal disposes whichever
 * planes implement IDisposable before the base release.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ScanContext : ZenviNor.DisposableObject
{
    private readonly CacheNode source;
    /// <summary>
    /// Caches CheckForData's answer. isChecked is set only after a full scan finds nothing, so a
    /// true answer is rescanned on each call.
    /// </summary>
    private bool hasPendingData;
    private bool isChecked;
    private int width;
    private int height;
    /// <summary>
    /// The constructor creates four plane slots and four stride entries. The slots start null.
    /// </summary>
    private IList<byte>[] planes;
    private int[] strides;
    private byte[] buffer;
    private ColorMode colorMode;
    private int tileWidth;
    private int tileHeight;
    private int tileCount;
    private bool isInterleaved;
    private bool isProgressive;

    public ScanContext(CacheNode source)
    {
        this.source = source;
        SetPlanes(new IList<byte>[4]);
        SetStrides(new int[4]);
    }

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public IList<byte>[] GetPlanes()
    {
        return this.planes;
    }

    private void SetPlanes(IList<byte>[] value)
    {
        this.planes = value;
    }

    public int[] GetStrides()
    {
        return this.strides;
    }

    private void SetStrides(int[] value)
    {
        this.strides = value;
    }

    public byte[] GetBuffer()
    {
        return this.buffer;
    }

    public void SetBuffer(byte[] value)
    {
        this.buffer = value;
    }

    public ColorMode GetColorMode()
    {
        return this.colorMode;
    }

    private void SetColorMode(ColorMode value)
    {
        this.colorMode = value;
    }

    public int GetTileWidth()
    {
        return this.tileWidth;
    }

    public void SetTileWidth(int value)
    {
        this.tileWidth = value;
    }

    public int GetTileHeight()
    {
        return this.tileHeight;
    }

    public void SetTileHeight(int value)
    {
        this.tileHeight = value;
    }

    public int GetTileCount()
    {
        return this.tileCount;
    }

    public void SetTileCount(int value)
    {
        this.tileCount = value;
    }

    public bool GetIsInterleaved()
    {
        return this.isInterleaved;
    }

    public void SetIsInterleaved(bool value)
    {
        this.isInterleaved = value;
    }

    public bool GetIsProgressive()
    {
        return this.isProgressive;
    }

    public void SetIsProgressive(bool value)
    {
        this.isProgressive = value;
    }

    public CacheNode GetSource()
    {
        return this.source;
    }

    public void Configure(int width, int height, ColorMode colorMode)
    {
        // Size and mode are stored first, so they are in place when the mode-specific setup runs.
        SetHeight(height);
        SetWidth(width);
        SetColorMode(colorMode);
        // Grayscale is the only mode with its own setup. Every other ColorMode value goes to
        // ConfigureRgb.
        if (GetColorMode() == ColorMode.Grayscale)
        {
            ConfigureGrayscale();
            return;
        }

        ConfigureRgb();
    }

    public int ComputeOffset(int x, int y)
    {
        // Assumes four bytes per pixel in plane 0. With a stride of 400, pixel (3, 2) is at 2 *
        // 400 + 3 * 4 = 812.
        return y * GetStrides()[0] + x * 4;
    }

    public bool CheckForData()
    {
        // Only RGB mode scans. Any other mode returns the flag as last set by SetHasPendingData.
        if (GetColorMode() == ColorMode.Rgb && !this.isChecked)
        {
            // Checks indexes 0, 4, 8 and so on of plane 0. For bytes 255,0,0,0,254, index 4 holds
            // 254, so the result is true.
            for (int i = 0; i < GetPlanes()[0].Count; i += 4)
            {
                if (GetPlanes()[0][i] != 255)
                {
                    this.hasPendingData = true;
                    return true;
                }
            }

            // After a scan that finds nothing, later calls skip the loop and return
            // hasPendingData, including any value set since through SetHasPendingData.
            this.isChecked = true;
            this.hasPendingData = false;
            return false;
        }

        return this.hasPendingData;
    }

    public void SetHasPendingData(bool value)
    {
        this.hasPendingData = value;
    }

    public void WriteSegments(IList<int> segments)
    {
        // Splits the same way as Configure: grayscale, or the RGB path for every other mode.
        if (GetColorMode() == ColorMode.Grayscale)
        {
            WriteGrayscaleSegments(segments);
            return;
        }

        WriteRgbSegments(segments);
    }

    protected override void ReleaseManagedResources()
    {
        // The as-cast skips null slots and planes that do not implement IDisposable. The base
        // release runs after all planes are handled.
        foreach (IList<byte> plane in GetPlanes())
        {
            IDisposable disposable = plane as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        base.ReleaseManagedResources();
    }
}
