/*
 * Reports a value Type and formats an object value into a string under metadata indexing options.
 */
using System;
using GalnoRas.Search.Options;

internal interface IMetadataValueFormatter
{
	Type GetValueType();

	string FormatValue(MetadataIndexingOptions options, object value);
}
