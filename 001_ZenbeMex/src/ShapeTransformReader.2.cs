/*
 * Holds a loader, hub and service provider, tests whether a stream's properties name a particular
 * descriptor, and reads six-number transforms from item collections.
 */
using System;

internal sealed class ShapeTransformReader
{
	private readonly DocumentLoader loader;
	private readonly ServiceHub hub;
	private readonly IServiceProvider serviceProvider;

	public ShapeTransformReader(DocumentLoader loader, ServiceHub hub, IServiceProvider serviceProvider)
	{
		this.loader = loader;
		this.hub = hub;
		this.serviceProvider = serviceProvider;
	}

	private static bool HasExpectedDescriptor(TrimmingStream stream)
	{
		// True only if the key exists, its value is a Descriptor and that descriptor's name
		// matches; each test guards the cast in the next.
		return stream.GetProperties().Items().ContainsKey(StringTable2.Lookup(-2077001845))
			&& (object)stream.GetProperties().Items()[StringTable2.Lookup(-2077001845)] is Descriptor
			&& ((Descriptor)(object)stream.GetProperties().Items()[StringTable2.Lookup(-2077001845)]).GetName().Equals(StringTable2.Lookup(-2077085853));
	}

	private float[] ReadTransformValues(NamedItemCollection items)
	{
		float[] values = null;
		if (items.Items().ContainsKey(StringTable2.Lookup(-2077084213)))
		{
			CollectionProvider provider = (object)items.Items()[StringTable2.Lookup(-2077084213)] as CollectionProvider;
			if (provider != null)
			{
				// A missing key or a value that is not a CollectionProvider returns null instead
				// of an array.
				values = new float[6];
				for (int i = 0; i < 6; i++)
				{
					// Each entry is cast to FrameTiming and its value is narrowed to float.
					values[i] = (float)((FrameTiming)(object)provider.GetCollection()[i]).GetValue();
				}
			}
		}
		return values;
	}
}
