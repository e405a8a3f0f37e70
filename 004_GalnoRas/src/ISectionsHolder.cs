/*
 * Exposes a list of ComponentValue sections and a SimpleBlock2 header.
 */
using System.Collections.Generic;

internal interface ISectionsHolder
{
    List<ComponentValue> Sections();

    SimpleBlock2 Header();
}
