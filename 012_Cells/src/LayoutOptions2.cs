/*
 * Holds layout flags and text fields that callers set directly, and turns sizeText into two pixel
 * sizes through the Descriptor.
 */
using System;

internal sealed class LayoutOptions2
{
    [TrackedAttribute]
    private Descriptor descriptor;
    #region Fields
    internal bool primaryFlag;
    internal bool secondaryFlag;
    internal bool tertiaryFlag;
    internal string sizeText;
    private float[] sizes;
    internal string titleText;
    internal string captionText;
    internal string noteText;
    internal string commentText;
    internal string labelText;
    internal string footerText;
    internal string headerText;

    #endregion

    internal LayoutOptions2(Descriptor descriptor)
    {
        this.descriptor = descriptor;
    }

    /// <summary>
    /// Gets the two sizes parsed from the size text.
    /// </summary>
    public float[] GetSize()
    {
        // Computed once and cached, so later changes to sizeText are not seen. A null sizeText
        // throws on Split.
        if (sizes == null)
        {
            sizes = new float[2];
            string[] arr = sizeText.Split(' ');
            // Only exactly two parts split on single spaces are converted, as in "10pt 20pt".
            // Otherwise both sizes stay 0.
            if (arr.Length == 2)
            {
                for (int i = 0; i < 2; i++)
                {
                    sizes[i] = descriptor.ToPixels(arr[i].Trim());
                }
            }
        }
        return sizes;
    }
}
