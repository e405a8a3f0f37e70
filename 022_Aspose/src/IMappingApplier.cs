/*
 * Applies mappings from a source dictionary to a target dictionary through an image resource
 * writer.
 */
using System.Collections;

internal interface IMappingApplier {
    [AutoporterFlag(true)]
    void ApplyMappings(ImageResourceWriter writer, IDictionary source, IDictionary target);
}
