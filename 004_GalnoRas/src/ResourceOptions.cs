/*
 * Read-only save format, resource load base URI and resource save folder.
 */
using GalnoRas.Assembly;

internal interface ResourceOptions
{
	FileFormat SaveFormat { get; }

	string ResourceLoadBaseUri { get; }

	string ResourceSaveFolder { get; }
}
