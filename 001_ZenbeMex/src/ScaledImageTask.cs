/*
 * Copies an image from one Shape2 to another and multiplies every byte of its 32-bit ARGB pixels
 * by a factor. A factor of exactly 1 copies the encoded bytes unchanged. ExecuteAsync scales at
 * once when there is no dependency or the dependency has completed; otherwise it chains the
 * scaling after the dependency's task.
 */
using System;
using System.Drawing.Imaging;
using System.Threading.Tasks;
internal sealed class ScaledImageTask : ProcessTask {
    private readonly ProcessTask dependency;
    private readonly Shape2 source;
    private readonly Shape2 target;
    private readonly float factor;
    internal ScaledImageTask(ProcessTask dependency, Shape2 source, Shape2 target, float factor) : base(source, target) {
        this.dependency = dependency;
        this.source = source;
        this.target = target;
        this.factor = factor;
    }
    internal static void ScaleImage(Shape2 source, Shape2 target, float factor) {
        if (factor == 1f) {
            target.SetImageBytes(source.GetImageBytes());
            return;
        }
        System.IO.MemoryStream imageStream = new System.IO.MemoryStream(source.GetImageBytes());
        try {
            Bitmap2 original = new Bitmap2(imageStream);
            try {
                // Redrawing into a new 32bpp ARGB bitmap of the same size and resolution gives a
                // fixed four-bytes-per-pixel layout, whatever the source format was.
                Bitmap2 scaled = new Bitmap2(original.GetWidth(), original.GetHeight(), original.GetHorizontalResolution(), original.GetVerticalResolution(), PixelFormat.Format32bppArgb);
                try {
                    original.DrawTo(original.GetBounds(), scaled, scaled.GetBounds());
                    PixelBuffer pixels = null;
                    int count;
                    byte value;
                    int index;
                    try {
                        pixels = scaled.LockPixels();
                        // All four bytes of every pixel in the 32bpp buffer are visited; for a
                        // 10x10 image, bytes 0..399 are scaled.
                        for (count = scaled.GetWidth() * scaled.GetHeight() * 4, index = 0; index < count; index++) {
                            value = pixels.GetByte(index);
                            // The cast truncates the float product. With factor 0.5, 200 becomes
                            // 100 and 255 becomes 127.
                            pixels.SetByte(index, (byte)(factor * value));
                        }
                    } finally {
                        // The null-conditional call covers the case where LockPixels throws before
                        // pixels is set.
                        pixels?.Unlock();
                    }
                    byte[] encoded = ImageEncoder3.Encode(scaled, false);
                    target.SetImageBytes(encoded);
                    return;
                } finally {
                    ((IDisposable)scaled).Dispose();
                }
            } finally {
                ((IDisposable)original).Dispose();
            }
        } finally {
            ((IDisposable)imageStream).Dispose();
        }
    }
    protected override Task ExecuteAsync() {
        if (dependency == null || dependency.IsCompleted()) {
            this.Run();
            return Task.CompletedTask;
        }
        // The continuation runs once the dependency's task finishes, whatever its final state. The
        // returned task completes only after scaling.
        return dependency.GetTask().ContinueWith(new Action<Task>(this.Run));
    }
    private void Run() {
        ScaleImage(source, target, factor);
    }
    /// <summary>
    /// This overload matches Action&lt;Task&gt; for ContinueWith and ignores the antecedent.
    /// </summary>
    private void Run(Task previous) {
        this.Run();
    }
}
