using System;
using GalnoRas.Metadata.Formats.Audio;

/// <summary>
/// Represents an ID3v2 tag frame, the data of which is read as a private frame.
/// </summary>
internal sealed class Id3PrivateFrameReader : Id3FrameBase {
	/// <summary>
	/// Creates the private frame from the frame data.
	/// </summary>
	/// <returns>The private frame.</returns>
	public override ID3V2TagFrame __nda7df8387145e0ffeec7b0c8() {
		int skipped;
		// The owner identifier is an ISO-8859-1 string at offset 0. The skipped byte count tells
		// where it ends, and the remainder of the frame, possibly empty, becomes the private data.
		string owerIdentifier = Id3TextCodec.DecodeStringWithLength(frameData, ID3V2EncodingType.ISO8859_1, 0, out skipped);
		byte[] data = new byte[frameData.Length - skipped];
		Array.Copy(frameData, skipped, data, 0, data.Length);
		return new ID3V2PrivateFrame(owerIdentifier, data);
	}
}
