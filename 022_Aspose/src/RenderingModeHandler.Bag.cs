/*
 * Picks a renderer from the layer's rendering mode and may create an image context.
 */
using System;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class RenderingModeHandler : ImageSourceBase5
{
	private DashStyle2 layerStyle;

	private ImageRenderer renderer;

	private ImageContextBase imageContext;

	internal RenderingModeHandler(ChannelSource stream, DashStyle2 layer) : base(stream)
	{
		layerStyle = layer;

		// Both channel-reference modes get a LabeledObject named Patch, and TextFilled gets a
		// ReaderWrapper. Passthrough leaves renderer null, and any other mode throws
		// InvalidOperationException.
		switch (layer.afth())
		{
			case RenderingMode.ChannelReferenceRaster:
			case RenderingMode.DefinitelyChannelReferenceRaster:
				renderer = new LabeledObject(stream, "Patch");
				break;
			case RenderingMode.TextFilled:
				renderer = new ReaderWrapper(stream);
				break;
			case RenderingMode.Passthrough:
				break;
			default:
				throw new InvalidOperationException("Incorrect layer type exception");
		}

		// The image context is created only when Host.aeyv returns true.
		if(Host.aeyv())
		{
			imageContext = new ImageContextBase(stream);
		}
	}
}
