/*
 * Holds image encoding settings on top of GraphicBase: color type, color depth, bit depth index,
 * alpha flag and interlace. They can come from defaults, from another instance or from a blp. The
 * color depth is stored unchecked. GetColorDepth maps it at read time onto the depths allowed for
 * the current color type, using the static tables.
 */
using System;

internal sealed class PngImageSettings : GraphicBase {
    private static readonly byte[] indexedDepths;
    private static readonly byte[] grayscaleDepths;
    private static readonly byte[] truecolorDepths;
    private int bitDepthIndex;
    private byte colorDepth;
    private l colorType;
    private bool hasAlpha;
    private ahu interlace;

    public PngImageSettings() {
        this.bitDepthIndex = 6;
        this.colorDepth = 8;
        this.colorType = l.Truecolor;
    }

    public PngImageSettings(PngImageSettings other) : base(other) {
        this.bitDepthIndex = 6;
        this.colorDepth = 8;
        this.colorType = l.Truecolor;

        // The setters clamp the bit depth index. The color depth copied is other's normalized
        // value from GetColorDepth, not its raw stored byte.
        this.SetBitDepthIndex(other.GetBitDepthIndex());
        this.SetColorType(other.GetColorType());
        this.SetInterlace(other.GetInterlace());
        this.SetHasAlpha(other.GetHasAlpha());
        this.SetBorderStyle(other.GetBorderStyle());
        this.SetColorDepth(other.GetColorDepth());
        this.Outline = other.Outline;
    }

    internal PngImageSettings(blp settings) {
        this.bitDepthIndex = 6;
        this.colorDepth = 8;
        this.colorType = l.Truecolor;

        this.SetColorType(settings.ambr());
        this.SetColorDepth(settings.ambq());
        this.Outline = settings.ilq();

        // Alpha is on only when pjf() is exactly 1.
        this.SetHasAlpha(settings.pjf() == 1);
        this.SetBitDepthIndex(settings.amca());

        if (settings.amce()) {
            this.SetBorderStyle(new BorderStyle(settings.ambv(), settings.amcc()));
        }

        // Runs after the bordered case above, so for indexed color ambw() replaces any border
        // style set there.
        if (settings.ambr() == l.IndexedColor) {
            this.SetBorderStyle(settings.ambw());
        }
    }

    static PngImageSettings() {
        PngImageSettings.indexedDepths = new byte[] { 1, 2, 4, 8 };
        PngImageSettings.grayscaleDepths = new byte[] { 8 };
        PngImageSettings.truecolorDepths = new byte[] { 8, 16 };
    }

    public l GetColorType() {
        return this.colorType;
    }

    public void SetColorType(l value) {
        this.colorType = value;
    }

    public bool GetHasAlpha() {
        return this.hasAlpha;
    }

    public void SetHasAlpha(bool value) {
        this.hasAlpha = value;
    }

    public ahu GetInterlace() {
        return this.interlace;
    }

    public void SetInterlace(ahu value) {
        this.interlace = value;
    }

    public int GetBitDepthIndex() {
        return this.bitDepthIndex;
    }

    public void SetBitDepthIndex(int value) {
        // Clamped to 0..10: 12 becomes 10 and -3 becomes 0.
        this.bitDepthIndex = Math.Max(0, Math.Min(value, 10));
    }

    public byte GetColorDepth() {
        // Normalization happens on read, so changing the color type later changes what this
        // returns without touching the stored byte.
        return NormalizeDepth(this.colorDepth, this.GetColorType());
    }

    public void SetColorDepth(byte value) {
        this.colorDepth = value;
    }

    /// <summary>
    /// Returns depth if the type's table holds it. If the table has a single entry, that entry is
    /// returned. Otherwise the nearest entry is returned, with ties going to the larger. Indexed 3
    /// gives 4 (2 and 4 are both 1 away), Truecolor 12 gives 16, Truecolor 32 gives 16, and
    /// Grayscale 0 gives 1. Other color types throw.
    /// </summary>
    private static byte NormalizeDepth(byte depth, l type) {
        byte[] allowed;

        switch (type) {
        case l.Grayscale:
        case l.IndexedColor:
            allowed = PngImageSettings.indexedDepths;
            break;
        case l.GrayscaleWithAlpha:
            allowed = PngImageSettings.grayscaleDepths;
            break;
        case l.Truecolor:
        case l.TruecolorWithAlpha:
            allowed = PngImageSettings.truecolorDepths;
            break;
        default:
            throw new ArgumentOutOfRangeException(box.ptz(2079537336), string.Format(box.ptz(2079537331), type));
        }

        if (Array.IndexOf(allowed, depth) >= 0) {
            return depth;
        } else if (allowed.Length == 1) {
            return allowed[0];
        }

        byte best = allowed[0];
        int bestDistance = Math.Abs(depth - best);

        foreach (byte candidate in allowed) {
            int distance = Math.Abs(depth - candidate);
            if (distance < bestDistance || (distance == bestDistance && candidate > best)) {
                bestDistance = distance;
                best = candidate;
            }
        }

        return best;
    }
}
