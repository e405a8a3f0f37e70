/*
 * Presets options with four entry strings, Path "pdf", and both Verbose and Strict turned on.
 */
using System.Collections.Generic;

internal sealed class DefaultOptionList : ParseOptions
{
    public DefaultOptionList()
    {
        Entries = new List<string>(new string[4]
        {
            "pdf",
            "DGN",
            "DWG",
            "SVG"
        });
        Path = "pdf";
        Verbose = true;
        Strict = true;
    }
}
