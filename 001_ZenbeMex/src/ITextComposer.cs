/*
 * Composes a string from a request and a set of font specs.
 */
using System.Collections.Generic;

internal interface ITextComposer
{
    string Compose(ComposeRequest request, IEnumerable<FontSpec> fonts);
}
