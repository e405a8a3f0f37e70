/*
 * Validates the source and node, then opens a stream chosen by the node's payload and rewinds it.
 * It returns the stream together with the payload.
 */
using System.IO;
internal sealed class CompressedStreamOpener {
	public StreamContext OpenDecompressed(Stream source, SizedNode node) {
		OptionsValidator.ValidateStreamOptions(source, node);
		Stream result = new ntk().bwhw(node.GetPayload()).__nc73d2753b8eed824f0afc89a(source, node);
		StreamUtilities2.ResetPosition(result);
		return new StreamContext(result, node.GetPayload());
	}
}
