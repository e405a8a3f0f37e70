/*
 * Linked-layer resource whose constructors both set the liFE source type. The array constructor
 * also validates the links. The indexer casts each stored link to PsdLinkedFileResource, and
 * GetVersionFor returns the signature for resource version 1 or less and a fixed value otherwise.
 */
using SelneNo.FileFormats.Psd.Layers.LayerResources;

internal sealed class LinkedDataResource2 : LinkedLayerResourceBase
{
	#region Constructors

	public LinkedDataResource2()
		: base((LinkedLayerData[])null)
	{
		SetSourceType(LinkDataSourceType.liFE);
	}

	public LinkedDataResource2(LinkedLayerData[] resources)
		: base(resources)
	{
		SetSourceType(LinkDataSourceType.liFE);
		ValidateLinks(resources);
	}

	#endregion

	#region Properties

	public override int GetVersion()
	{
		return 0x6c6e6b45;
	}

	#endregion

	#region Indexers
	public PsdLinkedFileResource this[int i] { get { return (PsdLinkedFileResource)GetLinks()[i]; } }
	#endregion

	#region Methods

	internal override int GetVersionFor(int resVersion)
	{
		if (resVersion <= 1)
			return GetSignature();
		return 0x38423634;
	}

	#endregion
}
