/*
 * The constructor fills the reader's state through three xsw calls in order: a callback host, then
 * source.adak(), then ASCII text decoded from the bytes agku returns.
 */
using System.Collections.Generic;
using System.Text;

internal sealed partial class EmbeddedProfileReader
{
	#region --- Fields ---

	private KeyedNodeBase node;

	private List<CodecFactoryBase> factories;

	private byte[] data;

	private string text;

	private CallbackHost host;
	#endregion

	#region --- Constructors ---

	public EmbeddedProfileReader(KeyedNodeBase date, CallbackHost baseLayerData, PathSource universalLayerData, ProfileHint[] reservedLayerData)
	{
		node = date;
		DataSource source = date.acjm() as DataSource;
		// If the source's entries include nonAffineTransformMatrix, a new host is built over that
		// named group with the path source and the hints. Otherwise the caller's host is kept.
		if (source.iez().pit("nonAffineTransformMatrix"))
		{
			xsw(new CallbackHost(new ResourceRegistry(source.iez().aepn("nonAffineTransformMatrix") as NamedResourceGroup, universalLayerData, reservedLayerData)));
		}
		else
		{
			xsw(baseLayerData);
		}
		xsw(source.adak());
		xsw(Encoding.ASCII.GetString(agku()));
	}
	#endregion
}
