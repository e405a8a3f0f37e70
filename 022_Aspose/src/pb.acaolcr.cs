/*
 * Keeps one process-wide, ordered list of image probes, seeded with five built-in decoders, and
 * picks a decoder for a stream. Detection and loading wrap the caller's stream in a
 * StreamContainer. Detection walks the list from the end, so a decoder registered later wins over
 * the earlier ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;

internal static class BlockFactory {
	private static readonly List<IImageProbe> decoders;

	static BlockFactory() {
		decoders = new List<IImageProbe>();
		decoders.Add(new GifImageLoader3());
		decoders.Add(new SecondFormatDecoder());
		decoders.Add(new ThirdFormatDecoder());
		decoders.Add(new GraphicControlExtensionReader());
		decoders.Add(new GifImageLoader());
	}

	public static IImageProbe[] GetAllDecoders() {
		return decoders.ToArray();
	}

	public static IImageProbe FindDecoderByTypeName(string typeName) {
		IImageProbe result = null;
		// The loop walks backward without stopping, so the last assignment is the lowest-index
		// decoder whose type name matches exactly.
		for (int i = decoders.Count - 1; i >= 0; i--) {
			IImageProbe loader = decoders[i];
			if (loader.GetType().Name != typeName) {
				continue;
			}

			result = loader;
		}

		return result;
	}

	public static IImageProbe DetectDecoder(Stream stream) {
		// It must be to return last match not first
		IImageProbe result = null;
		StreamContainer seekableStream = new StreamContainer(stream);
		try {
			for (int i = decoders.Count - 1; i >= 0; i--) {
				IImageProbe loader = decoders[i];
				// Each probe starts from the beginning of the stream. The stream is rewound once
				// more after the loop so loading also reads from the start.
				seekableStream.SeekBegin();
				if (loader.CanLoad(seekableStream) == false) {
					continue;
				}

				result = loader;
				break;
			}

			seekableStream.SeekBegin();
		} finally {
			seekableStream.Dispose();
		}

		return result;
	}

	public static IStreamSaver LoadImage(Stream stream, IColorPalette colorPalette) {
		IStreamSaver result = null;
		IImageProbe loader = DetectDecoder(stream);
		// When no decoder accepts the stream, the method returns null without loading anything.
		if (loader != null) {
			StreamContainer container = new StreamContainer(stream);
			try {
				result = loader.LoadWithPalette(container, colorPalette);
			} finally {
				container.Dispose();
			}
		}

		return result;
	}

	public static void RegisterDecoder(IImageProbe loader) {
		if (loader == null) {
			throw new ArgumentNullException(StringTable.DecodeString(2109621710));
		}

		decoders.Add(loader);
	}

	public static void UnregisterDecoder(IImageProbe loader) {
		if (loader == null) {
			throw new ArgumentNullException(StringTable.DecodeString(2109621749));
		}

		// This removes only the first equal entry, so an instance registered twice stays in the
		// list once.
		decoders.Remove(loader);
	}
}
