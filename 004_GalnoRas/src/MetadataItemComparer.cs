/*
 * Callback that receives a first and a second metadata item and returns nothing.
 */
using GalnoRas.Redaction.Integration;

internal delegate void MetadataItemComparer(MetadataItem first, MetadataItem second);
