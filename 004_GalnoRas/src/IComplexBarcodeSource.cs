/*
 * Supplies an Aspose.BarCode complex codetext object through a single getter.
 */
using Aspose.BarCode.ComplexBarcode;

internal interface IComplexBarcodeSource
{
    IComplexCodetext GetComplexCodetext();
}
