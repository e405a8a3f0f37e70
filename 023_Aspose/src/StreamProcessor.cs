/*
 * Chooses a concrete processor from the descriptor's runtime type. The types are tested in a fixed
 * order, so a descriptor matching several gets the first match. The chosen processor receives the
 * descriptor and stream before Process runs, and unknown types throw FontException.
 */
using System.IO;

internal abstract class StreamProcessor
{
	protected FontBase descriptor;
	protected Stream baseStream;

	protected StreamProcessor()
	{
	}

	public abstract void Process();

	public static StreamProcessor Create(FontBase d, Stream v)
	{
		StreamProcessor h = null;
		if (d is DeflateDescriptor)
		{
			h = new DeflateProcessor();
		}
		else if (d is FontContext2)
		{
			h = new SfntWriter();
		}
		else if (d is Cache2)
		{
			h = new RawProcessor();
		}
		else if (d is FontFace)
		{
			h = new StoredProcessor();
		}
		else
		{
			throw new FontException(ResourceCache.Lookup(0x23917A51));
		}

		h.descriptor = d;
		h.baseStream = v;
		return h;
	}
}
