/*
 * Barcode image exporter writing to a Stream in a chosen BarCodeImageFormat, with parameters,
 * settings and reset.
 */
using Aspose.BarCode.Generation;
using System.IO;

internal interface IImageExporter
{
    void Export(Stream p0, BarCodeImageFormat p1);

    BaseGenerationParameters Parameters();

    object Settings();

    void Reset();
}
