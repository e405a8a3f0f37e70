/*
 * Creates a Resource from a URI string and a font-required flag.
 */
using GalnoRas.Viewer.Results;

internal delegate Resource ResourceFactory3(string resourceUri, bool fontRequired);
