/*
 * Returns a NameToCodeMap through GetNameMap.
 */
using Aspose.Font;

internal interface INameMapProvider {
    NameToCodeMap GetNameMap();
}
