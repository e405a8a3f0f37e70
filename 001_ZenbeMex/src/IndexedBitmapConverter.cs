/*
 * Builds a 32-bit grayscale image from a loaded source, then combines it pixel by pixel into
 * bitmaps passed to Apply. The constructor stores the layout options, sets the awio size from two
 * looked-up settings, grows awip to at least awiq in each dimension, and then calls LoadSource.
 * LoadSource takes one of two paths: a ByteReader3 source is drawn row by row by CreateGrayImage,
 * while a BitmapStreamSource must be 8bpp indexed and goes through ConvertIndexedBitmap. Both
 * paths turn each index into gray with the subclass's MapIndexToGray. awin is given true or false
 * according to the outcome, and Apply does nothing unless awit reports true.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

abstract partial class IndexedBitmapConverter : IStyleApplier {
    /// <summary>
    /// Subclasses map an index to a gray byte; both loading paths call this once per pixel.
    /// </summary>
    protected abstract byte MapIndexToGray(int p0);
    internal IndexedBitmapConverter(ILayoutOptions d, TrimmingStream e, DocumentLoader x) {
        SetTargetImage(d);
        d.awio(new Size(e.etwy().bcix(StringTable2.Lookup(-2076915841), d.awip().Width), e.etwy().bcix(StringTable2.Lookup(-2076915861), d.awip().Height)));
        // Takes the larger value per dimension, e.g. awip 100x50 and awiq 80x60 become 100x60.
        d.awip(new Size(Math.Max(d.awip().Width, d.awiq().Width), Math.Max(d.awip().Height, d.awiq().Height)));
        // Runs last because loading reads the target options set above.
        LoadSource(e, x);
    }
    bool isReady;
    protected bool IsReady() {
        return isReady;
    }
    void SetReady(bool d) {
        isReady = d;
    }
    ILayoutOptions targetImage;
    protected ILayoutOptions GetTargetImage() {
        return targetImage;
    }
    void SetTargetImage(ILayoutOptions d) {
        targetImage = d;
    }
    Bitmap2 resultImage;
    protected Bitmap2 GetResultImage() {
        return resultImage;
    }
    void SetResultImage(Bitmap2 d) {
        resultImage = d;
    }
    /// <summary>
    /// Walks awir Width*Height pixels in linear order, merging each pixel of d with the matching
    /// result pixel and writing the merged value back into d.
    /// </summary>
    public void Apply(Bitmap2 d) {
        if (!GetTargetImage().awit()) {
            return;
        }
        PixelBuffer x = null;
        PixelBuffer y = null;
        try {
            x = d.cvgm();
            y = GetResultImage().cvgm();
            int by = GetTargetImage().awir().Width * GetTargetImage().awir().Height;
            for(int fy = 0; fy < by; fy++) {
                var @do = y.dmjg(fy);
                // The source's dmjg, dmji and dmjh values and the result's dmjg value are passed
                // in that order.
                var em = MapArgbPixel(x.dmjg(fy), x.dmji(fy), x.dmjh(fy), @do);
                x.dmjf(fy, em.A, em.R, em.G, em.B);
            }
        }
        finally {
            // Both buffers are released even if the loop throws; the null checks cover a failure
            // inside cvgm.
            if (x != null)
                x.dmjf();
            if (y != null)
                y.dmjf();
        }
    }
    /// <summary>
    /// By default the fourth argument becomes alpha and the first three become red, green and blue.
    /// </summary>
    protected virtual Color MapArgbPixel(byte d, byte e, byte x, byte y) {
        return Color.FromArgb(y, d, e, x);
    }
    /// <summary>
    /// True only when the collection has exactly two entries whose bzec values are 1 and then 0; a
    /// null provider gives false.
    /// </summary>
    static bool HasTwoFrameTiming(CollectionProvider d) {
        if (d == null)
            return false;
        ItemList<BitmapSourceBase> e = d.GetCollection();
        if (e.bfbq() == 2) {
            e = d.GetCollection();
            if (((FrameTiming)(object)e[0]).bzec() == 1L)
                return ((FrameTiming)(object)d.GetCollection()[1]).bzec() == 0L;
        }
        return false;
    }
    void LoadSource(TrimmingStream d, DocumentLoader e) {
        try {
            d.SetSink(e);
            BitmapSourceBase y = d.aahs();
            var @as = y as ByteReader3;
            if (@as != null) {
                // The reader path reads a level byte from the settings and passes it to awin with
                // the reader before the image is drawn.
                byte @do = ShapeConverter2.ReadLevel(d.etwy());
                GetTargetImage().awin(@as, @do);
                SetResultImage(CreateGrayImage());
                GetTargetImage().awin(true);
            }
            else {
                var by = y as BitmapStreamSource;
                if (by != null) {
                    SetResultImage(ConvertIndexedBitmap(by));
                    GetTargetImage().awin(true);
                }
                else {
                    // Any other source type is marked as failed and skips the resize step.
                    GetTargetImage().awin(false);
                    return;
                }
            }
            var x = GetResultImage();
            // Rescales to the awir size only when width or height differs, and disposes the
            // unscaled image afterwards.
            if (x.cbow() != GetTargetImage().awir().Width || x.cbox() != GetTargetImage().awir().Height) {
                try {
                    SetResultImage(x.cvfz(x.cvgf(), GetTargetImage().awir(), x.cboy(), x.cboz()));
                }
                finally {
                    x.Dispose();
                }
            }
        }
        catch (ImageException ) {
            // Both converters wrap their errors in ImageException, so a conversion failure lands
            // here and is recorded instead of propagating.
            GetTargetImage().awin(false);
        }
    }
    Bitmap2 CreateGrayImage() {
        var @try = GetTargetImage().awiq();
        var @new = new Bitmap2 (@try.Width, @try.Height, 96f, 96f, PixelFormat.Format32bppRgb);
        PixelBuffer x = null;
        try {
            x = @new.cvgm();
            for (int y = 0; y < GetTargetImage().awiq().Height; y++) {
                // Each row's indices come from a fresh pooled array, which is disposed before the
                // next row.
                using (PooledArray<int> row = GetTargetImage().awix().eree) {
                    var @do = row.GetBuffer();
                    for (int d = 0; d < GetTargetImage().awiq().Width; d++) {
                        var by = MapIndexToGray(@do[d]);
                        // Writes at the linear offset y*Width+d with alpha 255.
                        x.dmjf(y * GetTargetImage().awiq().Width + d, 0xff, by, by, by);
                    }
                }
            }
        }
        catch (Exception ex) {
            throw new ImageException(StringTable2.Lookup(-2077086416), ex);
        }
        finally {
            if (x != null)
                x.dmjf();
        }
        return @new;
    }
    Bitmap2 ConvertIndexedBitmap(BitmapStreamSource d) {
        var e = d.GetBitmap().cvge();
        // Rejects a null bitmap and any format other than 8bpp indexed, with a different message
        // for each case.
        if (e?.PixelFormat != PixelFormat.Format8bppIndexed) {
            throw new ImageException(e == null ? StringTable2.Lookup(-2077086309) : string.Format(StringTable2.Lookup(-2077086388), e.PixelFormat));
        }
        var @new = new Bitmap2 (e.Width, e.Height, 96f, 96f, PixelFormat.Format32bppRgb);
        BitmapData x = null;
        PixelBuffer d1 = null;
        try {
            d1 = @new.cvgm();
            x = e.LockBits(new Rectangle(0, 0, e.Width, e.Height), ImageLockMode.ReadOnly, e.PixelFormat);
            // Stride can be negative; its absolute value is the row length in bytes including
            // padding, e.g. 12 for a 10-pixel-wide 8bpp image.
            var bx = Math.Abs(x.Stride);
            byte[] @by = new byte[bx * e.Height];
            Marshal.Copy(x.Scan0, @by, 0, @by.Length);
            for (int y = 0; y < e.Height; y++) {
                // Each row starts at y*stride, so padding bytes are skipped; with stride 12, row 2
                // starts at byte 24.
                var row = new SpanView<byte>(@by, y * bx, e.Width);
                for (var column = 0; column < e.Width; column++) {
                    // The result width equals e.Width, since the result was created from it.
                    var   pixelIndex = y * @new.cbow() + column;
                    var   gray = MapIndexToGray(row[column]);
                    d1.dmjf(pixelIndex, 0xff, gray, gray, gray);
                }
            }
        }
        catch (Exception d2) {
            throw new ImageException(StringTable2.Lookup(-2077086279), d2);
        }
        finally {
            if (d1 != null) {
                d1.dmjf();
            }
            // Unlocks only if LockBits succeeded.
            if (x != null && e != null) {
                e.UnlockBits(x);
            }
        }
        return @new;
    }
}
