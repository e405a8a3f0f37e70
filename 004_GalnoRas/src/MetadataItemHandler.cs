/*
 * Callback that receives a metadata redactor and a metadata item.
 */
using GalnoRas.Redaction.Integration;

internal delegate void MetadataItemHandler(MetadataRedactor redactor, MetadataItem item);
