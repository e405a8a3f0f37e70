/*
 * Holds the state of one view of a CacheNode's pixels: the buffer, its width, height and stride,
 * lock and dirty flags, and an offset and a length, each read through a plain getter. The owner is
 * fixed at construction. Setters exist only for the dirty flag, the offset and the length.
 * Disposing releases the buffer when it implements IDisposable, then runs the base cleanup.
 */
using System;

/// <internal/>
internal sealed class BitmapDataReader : ZenviNor.DisposableObject
{
    private readonly CacheNode owner;
    private PixelBuffer8<int> buffer;
    private int width;
    private int height;
    private int stride;
    private bool locked;
    private bool dirty;
    private int offset;
    private int length;
    /// <internal/>
    public BitmapDataReader(CacheNode parentImage)
    {
        owner = parentImage;
    }

    /// <internal/>
    public PixelBuffer8<int> GetBuffer()
    {
        return this.buffer;
    }

    /// <internal/>
    public int GetWidth()
    {
        return this.width;
    }

    /// <internal/>
    public int GetHeight()
    {
        return this.height;
    }

    /// <internal/>
    public int GetStride()
    {
        return this.stride;
    }

    /// <internal/>
    public bool IsLocked()
    {
        return this.locked;
    }

    /// <internal/>
    public bool IsDirty()
    {
        return dirty;
    }

    /// <internal/>
    public void SetPremultiplied(bool value)
    {
        // Writes the dirty flag that IsDirty reports.
        this.dirty = value;
    }

    /// <internal/>
    public int GetOffset()
    {
        return this.offset;
    }

    /// <internal/>
    public void SetRowIndex(int pixelWidth)
    {
        this.offset = pixelWidth;
    }

    /// <internal/>
    public int GetLength()
    {
        return this.length;
    }

    /// <internal/>
    public void SetPassCount(int pixelHeight)
    {
        this.length = pixelHeight;
    }

    /// <internal/>
    public CacheNode GetOwner()
    {
        return owner;
    }

    protected override /// <internal/>
    void ReleaseManagedResources()
    {
        // The buffer is released only when its runtime type implements IDisposable; a null or
        // non-disposable buffer is skipped by the null-conditional call.
        var disposable = this.buffer as IDisposable;
        disposable?.Dispose();

        base.ReleaseManagedResources();
    }

    private /// <internal/>
    void BlendPixel(byte[] overlayColor, byte[] backColor, byte[] decodeArray)
    {
        // Channel 0 of each array is alpha (0–255) and channels 1–3 are colour, with the overlay
        // composited over the background. With overlay alpha 255, inv is 0, so the result equals
        // the overlay.
        double inv = 1 - overlayColor[0] / 255.0;
        double alphaD = overlayColor[0] + backColor[0] * inv;
        byte alpha = (byte)Math.Round(alphaD);
        // When both alphas are 0 the combined alpha is 0, so all four output bytes are cleared
        // instead of dividing by zero.
        if (alpha == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                decodeArray[i] = 0;
            }
            return;
        }
        decodeArray[0] = alpha;
        // Each colour is the alpha-weighted sum divided by the combined alpha. For example,
        // overlay (alpha 128, channel 200) over background (alpha 255, channel 0) gives alphaD ≈
        // 255 and a channel of 25600/255 ≈ 100.
        decodeArray[1] = (byte)Math.Round((overlayColor[1] * overlayColor[0] + backColor[1] * backColor[0] * inv) / alphaD);
        decodeArray[2] = (byte)Math.Round((overlayColor[2] * overlayColor[0] + backColor[2] * backColor[0] * inv) / alphaD);
        decodeArray[3] = (byte)Math.Round((overlayColor[3] * overlayColor[0] + backColor[3] * backColor[0] * inv) / alphaD);
    }
}
