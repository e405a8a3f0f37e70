/// <summary>
/// Implements IConsumer for EndpointPair of ItemCatalog and ItemSlot, and declares only an empty
/// constructor.
/// </summary>
internal sealed class CertificateChainCache : IConsumer<EndpointPair<ItemCatalog, ItemSlot>> {
	public CertificateChainCache() {
	}
}
