/// <summary>
/// Reads the node's entry from the location the resolver finds for the certificate chain. A null
/// resolution throws CodecException.
/// </summary>
internal static class PartBytesExporter
{
	internal static byte[] ExportPartBytes(NodeBase2 node, CertificateChain chain, IPathResolver resolver)
	{
		return EntryResolver.ReadEntry(resolver.Resolve(chain) ?? throw new CodecException(StringTable2.Lookup(-2077971109)), node);
	}
}
