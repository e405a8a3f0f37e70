/*
 * Reads a CmxImageSpec's fields from the state's reader. Encode runs cgvr and then ReadSpecData.
 * EncodeWithQuality runs only the one of those two steps that part selects. EncodeWithTag instead
 * passes the spec to bztz on the state's context.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class CmxImageSpecHandler : ComponentBase2, IEncoder<CmxImageSpec> {
	public CmxImageSpecHandler() {
	}

	public void Encode(StreamFilterState state, CmxImageSpec spec)
	{
		this.cgvr(state);
		this.ReadSpecData(state, spec);
	}

	/// <summary>
	/// Part 1 runs only cgvr and part 2 only ReadSpecData. Any other part value does nothing, and
	/// quality is not read.
	/// </summary>
	public void EncodeWithQuality(StreamFilterState state, CmxImageSpec spec, byte part, int quality)
	{
		switch (part)
		{
		case 1:
			this.cgvr(state);
			break;
		case 2:
			this.ReadSpecData(state, spec);
			break;
		}
	}

	public void EncodeWithTag(StreamFilterState state, CmxImageSpec spec, ushort tag)
	{
		state.GetContext().bztz(spec);
	}

	/// <summary>
	/// The fields are read in a fixed order: two awuc values, one awuf value, then two UInt16
	/// values. The second UInt16 is not stored on the spec and serves only as the cache index.
	/// </summary>
	private void ReadSpecData(StreamFilterState state, CmxImageSpec spec)
	{
		spec.BoundBox = state.GetReader().awuc();
		spec.CropBox = state.GetReader().awuc();
		spec.Matrix = state.GetReader().awuf();
		spec.ImageType = state.GetReader().ReadUInt16();
		ushort imageIndex = state.GetReader().ReadUInt16();
		// When the cache slot for imageIndex is null, Images keeps its previous value.
		if (state.GetCache().bryc()[imageIndex] != null)
		{
			spec.Images = state.GetCache().bryc()[imageIndex].ToArray();
		}
	}
}
