/*
 * Delegate that writes a search network node through a node context, using a key holder.
 */
using GalnoRas.Search.Scaling;

internal delegate void SearchNodeWriter(SearchNetworkNode node, NodeContext writer, IKeyHolder keyHolder);
