/*
 * Pairs a file header with a Configuration. One constructor builds a header of kind
 * RecordKind2.Configuration from four fields; the other reads the configuration from a stream once
 * its header is known. The save override writes the header first and the configuration after it.
 */
using GalnoRas.Search.Scaling.Configuring;
using System.IO;

internal sealed class ConfiguredIndex : ContentSerializer
{
	private Configuration configuration;

	public ConfiguredIndex(int field1, int field2, int field3, int field4, Configuration configuration)
		: base(new FileHeader(field1, field2, field3, field4, RecordKind2.Configuration))
	{
		SetConfiguration(configuration);
	}

	public ConfiguredIndex(FileHeader header, Stream stream)
		: base(header)
	{
		SetConfiguration(new Configuration(stream));
	}

	public Configuration GetConfiguration()
	{
		return configuration;
	}

	private void SetConfiguration(Configuration value)
	{
		configuration = value;
	}

	public override void __n805860f32ba0bbbba2e99c4e(Stream stream)
	{
		__n805860f32ba0bbbba2e99c4e().Save(stream);
		GetConfiguration().Write(stream);
	}
}
