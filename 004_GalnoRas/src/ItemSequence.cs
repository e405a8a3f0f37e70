/*
 * Yields eight conversion processors in a fixed order, starting with ConverterDispatcher and
 * ending with EncryptionConverter. Because the method is an iterator, every enumeration creates
 * new instances.
 */
using System.Collections.Generic;

internal static class ItemSequence {
    public static IEnumerable<IConvertProcessor> ProduceItems() {
        yield return new ConverterDispatcher();
        yield return new WatermarkConverter2();
        yield return new ZoomConverter();
        yield return new ConversionHandlerRouter();
        yield return new PageRotationConverter();
        yield return new PdfOptimizingConverter();
        yield return new PdfOptionsMapper();
        yield return new EncryptionConverter();
    }
}
