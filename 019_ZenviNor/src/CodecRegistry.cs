/*
 * Keeps a static, ordered list of image codecs and uses it to choose a codec for a stream. The
 * static constructor fills the list with five built-in codecs, and Register and Unregister change
 * it at run time. Detect probes the codecs from the end of the list back to the start, so a codec
 * registered later is tried first. Load runs Detect and then reads the stream with the codec it
 * finds. GetAll gives callers a snapshot of the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;

internal static class CodecRegistry
{
	/// <summary>
	/// Order matters: both lookups walk the list from its end, so later entries take priority over
	/// earlier ones.
	/// </summary>
	private static readonly List<IPaletteReader> codecs;

	static CodecRegistry()
	{
		codecs = new List<IPaletteReader>();
		codecs.Add(new GifImageLoader());
		codecs.Add(new VectorCodec());
		codecs.Add(new GifCommentFormat());
		codecs.Add(new GifGraphicControlExtension2());
		codecs.Add(new GifImageLoader2());
	}

	public static IPaletteReader[] GetAll()
	{
		// ToArray returns a copy, so callers can't add or remove registry entries through the
		// result.
		return codecs.ToArray();
	}

	/// <summary>
	/// Because the loop runs downward and stops at the first match, the match with the highest
	/// index, the latest registered, wins. It returns null if no type name matches.
	/// </summary>
	public static IPaletteReader FindByName(string a)
	{
		IPaletteReader result = null;
		for (int index = codecs.Count - 1; index >= 0; index--)
		{
			IPaletteReader codec = codecs[index];
			if (codec.GetType().Name == a)
			{
				result = codec;
				break;
			}
		}
		return result;
	}

	public static IPaletteReader Detect(Stream a)
	{
		IPaletteReader result = null;
		StreamContainer streamContainer = new StreamContainer(a);
		try
		{
			// The loop walks downward like FindByName, so with two codecs that both accept a
			// stream, the one registered last is chosen.
			for (int index = codecs.Count - 1; index >= 0; index--)
			{
				IPaletteReader codec = codecs[index];
				// Each probe starts at offset zero, so reading done by one codec's CanRead doesn't
				// shift the position the next codec sees.
				streamContainer.SeekBegin();
				if (codec.CanRead(streamContainer))
				{
					result = codec;
					break;
				}
			}
			// The stream is rewound again after the loop, so the caller's stream is at its start
			// whether or not a codec matched.
			streamContainer.SeekBegin();
		}
		finally
		{
			streamContainer.Dispose();
		}
		return result;
	}

	public static IStreamWriter Load(Stream a, IColorPalette b)
	{
		IStreamWriter result = null;
		// Returns null without reading when no registered codec accepts the stream.
		IPaletteReader codec = Detect(a);
		if (codec != null)
		{
			StreamContainer streamContainer = new StreamContainer(a);
			try
			{
				result = codec.Read(streamContainer, b);
			}
			finally
			{
				streamContainer.Dispose();
			}
		}
		return result;
	}

	public static void Register(IPaletteReader a)
	{
		IPaletteReader item = a;
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923687171));
		}
		// Duplicates aren't checked, so the same codec can appear more than once.
		codecs.Add(item);
	}

	public static void Unregister(IPaletteReader a)
	{
		IPaletteReader item = a;
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923687230));
		}
		// List.Remove removes only the first equal entry, and does nothing if the codec isn't
		// registered.
		codecs.Remove(item);
	}
}
