/*
 * Builds an Aspose complex-barcode generator from the codetext that a source supplies. It exposes
 * the generator's parameters and the generator itself, and saves the barcode image to a stream in
 * a chosen format. Reset disposes the generator and clears the field, so Reset must come after
 * every other call.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Aspose.BarCode.Generation;

internal sealed class ComplexBarcodeWriter : IImageExporter
{
	private Aspose.BarCode.ComplexBarcode.ComplexBarcodeGenerator generator;

	internal ComplexBarcodeWriter(IComplexBarcodeSource source)
	{
		// The codetext is read once, here, so later changes in the source do not reach this
		// generator.
		SetGenerator(new Aspose.BarCode.ComplexBarcode.ComplexBarcodeGenerator(source.GetComplexCodetext()));
	}

	private Aspose.BarCode.ComplexBarcode.ComplexBarcodeGenerator GetGenerator()
	{
		return generator;
	}

	private void SetGenerator(Aspose.BarCode.ComplexBarcode.ComplexBarcodeGenerator value)
	{
		generator = value;
	}

	[SpecialName]
	public BaseGenerationParameters Parameters()
	{
		return GetGenerator().Parameters;
	}

	[SpecialName]
	public object Settings()
	{
		return GetGenerator();
	}

	public void Reset()
	{
		((System.ComponentModel.Component)GetGenerator()).Dispose();
		// After this, GetGenerator returns null and any later Parameters or Export call throws on
		// it.
		SetGenerator(null);
	}

	public void Export(Stream stream, BarCodeImageFormat format)
	{
		GetGenerator().Save(stream, format);
	}
}
