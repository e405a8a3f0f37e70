/*
 * Holds image decoding settings (raw data settings, pixel format, a premultiplied flag and a
 * JpegDecodingContext container) behind get/set pairs, and supports copying through ICloneable.
 */
using SelneNo;
using System;

internal abstract class ImageDataSettingsBase : System.ICloneable {
    /// <summary>
    /// Protected so subclasses can set it without calling SetDataContainer.
    /// </summary>
    protected JpegDecodingContext dataContainer;
    private RawDataSettings rawDataSettings;
    private PixelFormat pixelFormat;
    private bool premultiplied;

    protected ImageDataSettingsBase() {
    }

    public SelneNo.RawDataSettings GetRawDataSettings() {
        return this.rawDataSettings;
    }

    public void SetRawDataSettings(SelneNo.RawDataSettings value) {
        this.rawDataSettings = value;
    }

    public JpegDecodingContext GetDataContainer() {
        return this.dataContainer;
    }

    public void SetDataContainer(JpegDecodingContext value) {
        this.dataContainer = value;
    }

    public SelneNo.PixelFormat GetPixelFormat() {
        return this.pixelFormat;
    }

    public void SetPixelFormat(SelneNo.PixelFormat value) {
        this.pixelFormat = value;
    }

    public bool IsPremultiplied() {
        return this.premultiplied;
    }

    public void SetPremultiplied(bool value) {
        this.premultiplied = value;
    }

    /// <summary>
    /// MemberwiseClone keeps the runtime subclass but copies fields shallowly, so a clone shares
    /// every reference-typed field with the original.
    /// </summary>
    public ImageDataSettingsBase CloneSettings() {
        return (ImageDataSettingsBase)this.MemberwiseClone();
    }

    System.Object System.ICloneable.Clone() {
        return this.CloneSettings();
    }
}
