/*
 * Diffs two lists of document items by comparing their rendered images. DiffLists hands Align as
 * the pairing score and AreEqual as the equality test to SequenceDiffer2. Align scores a pair with
 * ImagesMatch, which shrinks both images to 16x16 thumbnails and compares how many pixels are
 * dark, allowing a difference of up to two.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

internal static class ImageComparison {
    /// <summary>
    /// Two nulls score 1, a single null scores -1, matching images score 1 and differing images
    /// score -10.
    /// </summary>
    private static int Align<T>(T a, T b) where T : IDocumentMetrics {
        if (a == null) {
            return b == null ? 1 : -1;
        }

        if (b == null) {
            return -1;
        }

        return (ImagesMatch(a.Content(), b.Content()) ? 1 : -10);
    }

    internal static bool AreEqual<T>(T a, T b) {
        return a.Equals(b);
    }

    public static System.Collections.Generic.List<T>[] DiffLists<T>(System.Collections.Generic.List<T> a, System.Collections.Generic.List<T> b) where T : IDocumentMetrics {
        return new SequenceDiffer2<T>(Align, AreEqual).cdbq(a, b);
    }

    private static bool ImagesMatch(Stream a, Stream b) {
        var arg1 = new List<bool>();
        var arg2 = new List<bool>();

        var size = new Size(16, 16);
        Bitmap bitmap1, bitmap2;
        // Each full-size bitmap is disposed as soon as its thumbnail exists.
        using (var full1 = new Bitmap(a)) bitmap1 = new Bitmap(full1, size);
        using (var full2 = new Bitmap(b)) bitmap2 = new Bitmap(full2, size);

        for (var y = 0; y < bitmap2.Height; y++) {
            for (var x = 0; x < bitmap2.Width; x++) {
                // A pixel counts as dark when its brightness is below 0.5.
                arg1.Add(bitmap1.GetPixel(y, x).GetBrightness() < 0.5);
                arg2.Add(bitmap2.GetPixel(y, x).GetBrightness() < 0.5);
            }
        }

        bitmap1.Dispose();
        bitmap2.Dispose();

        // The streams are rewound so the caller or a later comparison can read the content again.
        a.Position = 0;
        b.Position = 0;

        var on = arg1.FindAll(a0 => a0).Count;
        var on2 = arg2.FindAll(b0 => b0).Count;

        // Example: 100 dark pixels against 102 matches, while 100 against 103 does not.
        return BoolArrays.AnyTrue(new[]
        {
            on == on2,
            on + 1 == on2,
            on == on2 + 1,
            on + 2 == on2,
            on == on2 + 2
        });
    }
}
