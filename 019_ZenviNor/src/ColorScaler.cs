/// <summary>
/// Sets each colour channel to black or white against a lightness threshold.
/// </summary>
internal sealed class ColorScaler : BufferTransform {

    /// <summary>The lightness value</summary>
    private float lightnesValue;

    /// <summary>Initializes a new instance of the <see cref="ColorScaler"/> class.</summary>
    /// <param name="lightnesValue">The lightness value.</param>
    public ColorScaler(float lightnesValue) {
        // Turns a 0–1 fraction into the byte scale. For example, 0.5 becomes a threshold of 127.5.
        this.lightnesValue = (lightnesValue * (255.0F));

    }

    /// <summary>Processes the specified input color.</summary>
    ///<param name="inputColor">Input color.</param>
    ///<returns>Returns the processed color.</returns>
    protected override Color3 ProcessInternal(Color3 inputColor) {
        // Alpha is copied as it is; each of red, green and blue is thresholded on its own, so the
        // result can be any of eight pure colours.
        Color3 currentTrueColor = new Color3(inputColor.GetAlpha(), this.ApplyLightnesValue(inputColor.GetRed()), this.ApplyLightnesValue(inputColor.GetGreen()), this.ApplyLightnesValue(inputColor.GetBlue()));
        return currentTrueColor;
    }

    /// <summary>Applies the lightnes value.</summary>
    /// <param name="color">The color.</param>
    /// <returns>The <see cref="byte"/>.</returns>
    private byte ApplyLightnesValue(byte color) {
        float val = color;
        // A channel below the threshold becomes 0; one equal to or above it becomes 255. With
        // 127.5, 127 gives 0 and 128 gives 255.
        if (val < this.lightnesValue) {
            return 0;
        }
        else {
            return (byte)255;
        }

    }
}
