/*
 * Yields the two conversion processors in a fixed order, creating new instances on each
 * enumeration.
 */
using System.Collections.Generic;

internal static class ItemSequences {
    public static IEnumerable<IConvertProcessor> GetItems() {
        yield return new ConverterStepFour();
        yield return new PageDescriptionSizer();
    }
}
