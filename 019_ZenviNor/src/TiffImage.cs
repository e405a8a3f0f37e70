/*
 * Keeps an ordered list of raster frames that together form one multi-page TIFF image, plus one
 * active frame and a byte order used for saving. A frame joins only if it has no owner or already
 * belongs to this image, and it then gets this image as owner; removing or replacing a frame
 * clears its owner. Resolution, interleave, EXIF and drawing through the nested proxy all act on
 * the active frame, so one must be set before those calls. Saving writes a header and then every
 * frame in list order with the stored byte order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Represents class for working with Tiff and Bigtiff file formats.
/// </summary>
internal sealed class TiffImage :
    CompositeLayer, IRenderableEntity, ISceneNode
{
    /// <summary>
    /// Sets up the list and the little-endian default before the null check, so the fields are set
    /// even when the constructor throws.
    /// </summary>
    public TiffImage (TiffRasterImage frame) {
        this.frames = new System.Collections.Generic.List<TiffRasterImage>();
        this.byteOrder = ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
        if (frame == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923765498));
        }
        // Attaching must come before SetActiveFrame, which rejects frames not owned by this image.
        this.AttachFrame(frame);
        // The image takes its byte order from the frame's directory, overriding the little-endian
        // default.
        this.byteOrder = frame.GetDirectory().GetByteOrder();
        this.SetActiveFrame(frame);
        // The proxy holds only a weak reference back to this image and sends drawing to the active
        // frame.
        this.SetDataSource(new TiffImage.TiffImageProxy(this));
        this.SetAutoSaved(false);
    }
    /// <summary>
    /// An empty array is accepted. It leaves no active frame and keeps the little-endian byte
    /// order, so ActiveFrame() throws until a frame is set.
    /// </summary>
    public TiffImage (TiffRasterImage[] newFrames) {
        this.frames = new System.Collections.Generic.List<TiffRasterImage>();
        this.byteOrder = ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
        if (newFrames == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923765493));
        }
        if (newFrames.Length != 0) {
            this.AddFrames(newFrames);
            this.SetActiveFrame(newFrames[0]);
            // Reads the byte order from the first frame, which has just been made active.
            this.byteOrder = ActiveFrame().GetDirectory().GetByteOrder();
        }
        this.SetDataSource(new TiffImage.TiffImageProxy(this));
        this.SetAutoSaved(false);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override ImageFormat5 GetFileFormat() {
        return ImageFormat5.Tiff;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsSynchronized() {
        // Interleaving is read from the active frame's directory, so it follows whichever frame is
        // active.
        return this.ActiveFrame().GetDirectory().GetInterleaved();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetSynchronized(bool value) {
        ActiveFrame().GetDirectory().SetInterleaved(value);
        // After the directory flag changes, the frame is asked to refresh its owner's directory.
        ActiveFrame().RefreshOwnerDirectory();
    }
    public ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder GetByteOrder() {
        VerifyNotDisposed();
        return this.byteOrder;
    }
    public void SetByteOrder(ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder value) {
        VerifyNotDisposed();
        // The new byte order is used only the next time SaveData creates a writer.
        this.byteOrder = value;
        this.SetCacheEnabled(true);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override double GetHorizontalResolution() {
        // Falls back to the base value when the directory has no X resolution.
        if (ActiveFrame().GetDirectory().GetXresolution() == null) {
            return base.GetHorizontalResolution();
        }
        return ActiveFrame().GetDirectory().GetXresolution().Value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetHorizontalResolution(double value) {
        // Keeps the current vertical value, or the base one when the directory has none, because
        // SetResolution always writes both axes.
        if (ActiveFrame().GetDirectory().GetYresolution() != null)
            this.SetResolution(value, ActiveFrame().GetDirectory().GetYresolution().Value);
        else
            this.SetResolution(value, base.GetVerticalResolution());
        this.SetCacheEnabled(true);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override double GetVerticalResolution() {
        if (ActiveFrame().GetDirectory().GetYresolution() == null) {
            return base.GetVerticalResolution();
        }
        return ActiveFrame().GetDirectory().GetYresolution().Value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetVerticalResolution(double value) {
        // Mirrors SetHorizontalResolution: the current or base horizontal value is kept and only
        // the vertical one is replaced.
        if (ActiveFrame().GetDirectory().GetXresolution() != null)
            this.SetResolution(ActiveFrame().GetDirectory().GetXresolution().Value, value);
        else
            this.SetResolution(base.GetHorizontalResolution(), value);
        this.SetCacheEnabled(true);
    }
    /// <summary>
    /// Throws when no frame is active, for example after construction from an empty array or after
    /// managed resources are released.
    /// </summary>
    public TiffRasterImage ActiveFrame() {
        VerifyNotDisposed();
        if (this.activeFrame == null) {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923765488));
        }
        return this.activeFrame;
    }
    /// <summary>
    /// Null clears the active frame. A non-null frame must be owned by this image, but it is not
    /// checked against the list.
    /// </summary>
    public void SetActiveFrame(TiffRasterImage frame) {
        VerifyNotDisposed();
        if (frame != null) {
            if (!object.ReferenceEquals(frame.GetOwner(), this)) {
                throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923765049));
            }
        }
        this.activeFrame = frame;
    }
    /// <summary>
    /// Returns a copy, so changing the array does not change the frame list.
    /// </summary>
    public TiffRasterImage[] GetFrames() {
        VerifyNotDisposed();
        TiffRasterImage[] result = new TiffRasterImage[this.frames.Count];
        this.frames.CopyTo(result, 0);
        return result;
    }
    public ZenviNor.Exif.ExifData GetExif() {
        // Reads the field directly, so unlike ActiveFrame() it makes neither the disposed check
        // nor the null check.
        return this.activeFrame.GetExif();
    }
    public void SetExif(ZenviNor.Exif.ExifData value) {
        this.activeFrame.SetExif(value);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetChildCount() {
        // Counts by building a full copy of the frame list.
        return GetFrames().Length;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CadRasterImage2[] GetChildren() {
        CadRasterImage2[] result = GetFrames();
        return result;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CadRasterImage2 GetFirstChild() {
        // The first child is the active frame, which need not be frames[0].
        return ActiveFrame();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsMultiPage2() {
        return base.IsMultiPage2();
    }
    /// <summary>
    /// Prefers the active frame's directory, then the first frame's directory, and throws when
    /// there are no frames.
    /// </summary>
    public override ImageBase CreateDefaultSource() {
        if (this.activeFrame != null) {
            return this.activeFrame.GetDirectory();
        }
        if (this.GetChildren() != null && GetChildren().Length != 0) {
            return GetFrames()[0].GetDirectory();
        }
        throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923765118));
    }
    public void Render(RasterCanvas canvas) {
        if (canvas == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923765170));
        }
        // Wraps the canvas in a new frame and appends it. The active frame is left as it was.
        this.AttachFrame(new TiffRasterImage(canvas));
    }
    public void RefreshFrames() {
        // Iterates over a copy, so the frame list itself is not enumerated during the calls.
        foreach (TiffRasterImage c in GetFrames()) {
            c.AlignResolutions();
        }
    }
    public override void SetResolution(double x, double y) {
        ActiveFrame().GetDirectory().SetXresolution(new ZenviNor.FileFormats.Tiff.TiffRational(System.Convert.ToUInt32(x)));
        ActiveFrame().GetDirectory().SetYresolution(new ZenviNor.FileFormats.Tiff.TiffRational(System.Convert.ToUInt32(y)));
    }
    public override void ApplyBorder(bool expand, ZenviNor.Color color) {
        // The lock is taken before WaitSyncOperation. The finally block releases the sync
        // operation even if darkening a frame throws.
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                foreach (TiffRasterImage image in GetFrames())
                {
                    image.Darken(expand, color);
                }
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }
    /// <summary>
    /// A frame already owned by this image is accepted and added again, so the list can then hold
    /// it twice.
    /// </summary>
    public void AttachFrame(TiffRasterImage frame) {
        VerifyNotDisposed();
        if (frame.GetOwner() == null || object.ReferenceEquals(frame.GetOwner(), this)) {
            frame.SetOwner(this);
            this.frames.Add(frame);
        }
        else
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923765165));
    }
    /// <summary>
    /// Clones every non-null frame of the source and attaches the clone, so the source's frames
    /// keep their owner. Null entries are skipped.
    /// </summary>
    public void CopyFramesFrom(TiffImage source) {
        int num = source.frames.Count;
        for (int i = 0; i < num; i++) {
            TiffRasterImage frame = source.frames[i];
            if (frame != null) {
                TiffRasterImage item = TiffRasterImage.CloneImage(frame);
                this.AttachFrame(item);
            }
        }
    }
    /// <summary>
    /// Checks every entry for null and for a foreign owner before changing any owner, so a bad
    /// entry leaves the image unchanged.
    /// </summary>
    public void AddFrames(TiffRasterImage[] newFrames) {
        VerifyNotDisposed();
        if (newFrames == null) {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923765200));
        }
        for (int i = 0; i < newFrames.Length; i++) {
            if (newFrames[i] == null) {
                throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923765231));
            }
            if (!object.ReferenceEquals(newFrames[i].GetOwner(), this) && newFrames[i].GetOwner() != null) {
                throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923765165));
            }
        }
        foreach (TiffRasterImage frame in newFrames) {
            frame.SetOwner(this);
        }
        this.frames.AddRange(newFrames);
    }
    /// <summary>
    /// The index must be an existing position from 0 to Count-1. For example, with three frames,
    /// 0–2 are accepted and 3, the append position, is rejected.
    /// </summary>
    public void InsertFrame(int index, TiffRasterImage frame) {
        VerifyNotDisposed();
        if (frame == null) {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923764793));
        }
        if (!object.ReferenceEquals(frame.GetOwner(), this) && frame.GetOwner() != null) {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923765165));
        }
        if (this.frames.Count <= index || index < 0) {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923764781));
        }
        this.frames.Insert(index, frame);
        frame.SetOwner(this);
    }
    /// <summary>
    /// Uses the same index range as InsertFrame. The old frame is returned with its owner cleared.
    /// </summary>
    public TiffRasterImage ReplaceFrame(int index, TiffRasterImage frame) {
        VerifyNotDisposed();
        if (frame == null) {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923764793));
        }
        if (!object.ReferenceEquals(frame.GetOwner(), this) && frame.GetOwner() != null) {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923765165));
        }
        if (this.frames.Count <= index || index < 0) {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923764802));
        }
        frame.SetOwner(this);
        TiffRasterImage result = this.frames[index];
        this.frames.RemoveAt(index);
        this.frames.Insert(index, frame);
        // If the replaced frame was active, frames[0] becomes active; when index is 0, that is the
        // new frame.
        if (object.ReferenceEquals(ActiveFrame(), result)) {
            this.SetActiveFrame(this.frames[0]);
        }
        result.SetOwner((TiffImage)null);
        return result;
    }
    /// <summary>
    /// Checks the index first, then refuses the active frame, then refuses to remove the only
    /// remaining frame.
    /// </summary>
    public TiffRasterImage RemoveFrameAt(int index) {
        this.VerifyNotDisposed();

        if (index < 0 || index >= this.frames.Count)
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923764802));

        TiffRasterImage frame = frames[index];

        if (object.ReferenceEquals(ActiveFrame(), frame))
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923764854));

        if (this.frames.Count > 1)
            this.frames.RemoveAt(index);
        else
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923764875));

        frame.SetOwner((TiffImage)null);

        return frame;
    }
    /// <summary>
    /// A null frame throws ArgumentNullException, and a frame not owned by this image throws
    /// ArgumentOutOfRangeException. The active frame and the last remaining frame are refused as in
    /// RemoveFrameAt.
    /// </summary>
    public void RemoveFrame (TiffRasterImage frame) {
        VerifyNotDisposed();

        if (frame == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923764909));
        }
        if (!object.ReferenceEquals(frame.GetOwner(), this))
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923764904), ResourceStrings2.GetString(-923764947));
        }
        if (object.ReferenceEquals(ActiveFrame(), frame))
        {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923764854));
        }
        if (this.frames.Count > 1)
        {
            // List.Remove takes out only the first occurrence of the frame.
            this.frames.Remove(frame);
            frame.SetOwner((TiffImage)null);
        }
        else
        {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923764875));
        }
    }
    /// <summary>
    /// The target size is given in pixels at this image's DPI and is converted to each frame's own
    /// DPI. For example, width 1000 at 100 DPI is 10 units, which becomes 3000 pixels for a 300 DPI
    /// frame; the +0.5 rounds.
    /// </summary>
    public void ResizeFrames(int width, int height, ImageTransform transform) {
        double num = (double)width / (double)base.GetDpiX();
        double num2 = (double)height / (double)base.GetDpiY();
        foreach (TiffRasterImage frame in this.frames) {
            int newWidth = (int)((num * (double)frame.GetDpiX()) + 0.5);
            int newHeight = (int)((num2 * (double)frame.GetDpiY()) + 0.5);
            frame.Resize(newWidth, newHeight, transform);
        }
    }
    /// <summary>
    /// This and the following overrides pass their arguments unchanged to the base class.
    /// </summary>
    public override void ApplyTransformAt(int a, ImageTransform b)
    {
        base.ApplyTransformAt(a, b);
    }
    public override void ApplyOffset(int a, ImageTransform b)
    {
        base.ApplyOffset(a, b);
    }
    public override void RotateFlip(ZenviNor.RotateFlipType a)
    {
        base.RotateFlip(a);
    }
    public override void LoadPixelsWithPalette(DocumentModel pType, int colorsCount, ZenviNor.IColorPalette paletteSpecified)
    {
        base.LoadPixelsWithPalette(pType, colorsCount, paletteSpecified);
    }
    public override void AdjustBrightness(float angle, bool expandImage, ZenviNor.Color fill)
    {
        base.AdjustBrightness(angle, expandImage, fill);
    }
    public override void FillRect(ZenviNor.Rectangle area)
    {
        base.FillRect(area);
    }
    public override void FillRect(int startX, int startY, int width, int height)
    {
        base.FillRect(startX, startY, width, height);
    }
    public override void Binarize(byte threshold)
    {
        base.Binarize(threshold);
    }
    public override void Commit()
    {
        base.Commit();
    }
    public override void SetScale(double a, int b)
    {
        base.SetScale(a, b);
    }
    public override void Reset()
    {
        base.Reset();
    }
    public override void SetColor(float x)
    {
        base.SetColor(x);
    }
    public override void SetColor(float hue, float saturation, float brightness)
    {
        base.SetColor(hue, saturation, brightness);
    }
    public override void SetIndex(int brightness)
    {
        base.SetIndex(brightness);
    }
    public override void SetAlpha(float a)
    {
        base.SetAlpha(a);
    }
    public override void RenderRegion(ZenviNor.Rectangle rect, IDrawOptions type)
    {
        base.RenderRegion(rect, type);
    }
    public override void ResizeCore(int width, int height, ImageTransform method)
    {
        base.ResizeCore(width, height, method);
    }
    public override void ResizeCore(int width, int height, ExportOptions2 scaleAlgorithm)
    {
        base.ResizeCore(width, height, scaleAlgorithm);
    }
    /// <summary>
    /// EnsureCacheEntry runs before writing. The stream container is disposed when the using block
    /// ends, and the writer uses the stored byte order.
    /// </summary>
    protected override void SaveData(System.IO.Stream stream)
    {
        VerifyNotDisposed();
        this.EnsureCacheEntry();
        using (ZenviNor.StreamContainer outContainer = new ZenviNor.StreamContainer(stream))
        {
            ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamWriter stream2 = TiffStreamFactory.CreateWriter(outContainer, this.byteOrder);
            WriteFrames(stream2);
        }
    }
    /// <summary>
    /// Every frame is disposed and the list and active frame are cleared before the base release
    /// runs.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        this.VerifyNotDisposed();
        foreach (TiffRasterImage image in frames) {
            image.Dispose();
        }
        frames.Clear();
        activeFrame = null;
        base.ReleaseManagedResources();
    }
    /// <summary>
    /// Intentionally empty: resizing this image triggers no notification here.
    /// </summary>
    protected override void NotifyResized(int a, int b)
    {
    }
    /// <summary>
    /// The user data is set on the image and then copied to each frame.
    /// </summary>
    internal override void SetUserData(object a)
    {
        base.SetUserData(a);
        foreach (TiffRasterImage frame in frames) {
            frame.SetUserData(a);
        }
    }
    /// <summary>
    /// Writing starts at position 0 with the header, then goes through the frames in list order.
    /// Only the last frame is flagged as final, and RaiseChanged and DisposeChild bracket each
    /// frame's write.
    /// </summary>
    private void WriteFrames(ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamWriter writer)
    {
        VerifyNotDisposed();
        writer.Position = 0L;
        TiffDirectory.WriteTiffHeader(writer);
        for (int i = 0; i < this.frames.Count; i++) {
            TiffRasterImage frame = this.frames[i];
            this.RaiseChanged(i, frame);
            TiffRasterImage.WriteTiffImage(frame, writer, i == this.frames.Count - 1, frame.GetDirectory(), frame.GetExif(),
                frame.GetImageBlock(), frame.GetBounds());
            this.DisposeChild(i, frame);
        }
    }
    private sealed class TiffImageProxy:
        IBoundsHandler, IRegionRenderer
    {
        /// <summary>
        /// A weak reference lets the proxy exist without keeping the image alive.
        /// </summary>
        public TiffImageProxy (TiffImage owner) {
            this.ownerRef = new TypedWeakReference<TiffImage>(owner);
        }
        [System.Runtime.CompilerServices.SpecialName]
        public bool GetIsEmpty()
        {
            // GetIsEmpty and GetRegion skip the disposed check that Draw and Render make.
            return ownerRef.Get().activeFrame.GetIsEmpty();
        }
        [System.Runtime.CompilerServices.SpecialName]
        public RenderOptions6 GetRegion()
        {
            return ownerRef.Get().activeFrame.GetRegion();
        }
        public void Draw(ZenviNor.Rectangle a, IRegionFiller b) {
            var tiff = this.ownerRef.Get();
            tiff.VerifyNotDisposed();
            tiff.activeFrame.Draw(a, b);
        }
        public void Render(ZenviNor.Rectangle a, RenderOptions6 b, IRenderOptions2 c) {
            var tiff = this.ownerRef.Get();
            tiff.VerifyNotDisposed();
            tiff.activeFrame.Render(a, b, c);
        }

        private TypedWeakReference<TiffImage> ownerRef;
    }

    /// <summary>
    /// List order is the order in which frames are written by WriteFrames.
    /// </summary>
    private System.Collections.Generic.List<TiffRasterImage> frames;
    /// <summary>
    /// Little-endian by default; the constructors replace it with the first frame's order, and
    /// SetByteOrder can change it.
    /// </summary>
    private ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder byteOrder;
    /// <summary>
    /// May be null, in which case ActiveFrame() throws.
    /// </summary>
    private TiffRasterImage activeFrame;
}
