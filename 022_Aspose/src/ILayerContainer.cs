/*
 * Holds a raw byte payload alongside a settable array of layers.
 */
using System;
using Aspose.PSD.FileFormats.Psd.Layers;

internal interface ILayerContainer {
    Byte[] GetPayload();
    void SetPayload(Byte[] payload);
    Layer[] Layers {
        get;
        set;
    }
}
