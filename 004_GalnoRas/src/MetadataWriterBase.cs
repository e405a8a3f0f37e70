/*
 * Base for metadata writers that save to a stream or a file path. It holds the property set to
 * write and a fresh value formatter, and subclasses read both through protected getters.
 */
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;

internal abstract class MetadataWriterBase
{
    private ValueFormatter2 container;
    private IEnumerable<MetadataProperty> properties;

    internal abstract void Save(Stream inputStream);

    internal abstract void Save(string filePath);

    internal MetadataWriterBase(IEnumerable<MetadataProperty> properties)
	{
		// A null property collection is rejected before any state is set.
		Guard.ThrowIfNull((object)properties, "properties");
		SetProperties(properties);
		SetContainer(new ValueFormatter2());
	}

	protected ValueFormatter2 GetContainer() => container;

    private void SetContainer(ValueFormatter2 value)
    {
        this.container = value;
    }

    protected IEnumerable<MetadataProperty> GetProperties() => properties;

    private void SetProperties(IEnumerable<MetadataProperty> value)
    {
        this.properties = value;
    }
}
