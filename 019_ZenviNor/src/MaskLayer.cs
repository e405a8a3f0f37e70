/*
 * Wraps an image source and a colour palette as a layer and finds the PsdLayer paired with it in
 * its owning document. IsIndexed asks that paired layer, so it needs an owning document and a
 * non-negative index to give a result.
 */
using ZenviNor;

[MarkerAttribute]
internal sealed class MaskLayer : ImageHost
	{
	internal MaskLayer(ImageSource source, IColorPalette palette)
		{
		this.aqgx(source);
		this.csrg(palette);
		}

	public override bool IsIndexed
		{
		get
			{
			var layer = this.GetSelectedColor();
			var indexed = layer.aqgq();
			return indexed;
			}
		}

	public PsdLayer GetSelectedColor()
		{
		var document = this.csre() as PsdDocument;
		if (document == null)
			{
			return null;
			}

		var indices = new LayerTreeHelper(document).cfhz(this);

		// Only the second value of the helper's lookup is used. A negative value means there is no
		// paired layer, and the method returns null.
		var index = indices[1];
		if (index < 0)
			{
			return null;
			}
		else
			{
			return (PsdLayer)document.aakx()[index];
			}
		}

	internal static MaskLayer Create(ImageSource source, IColorPalette palette)
		{
		var layer = new MaskLayer(source, palette);
		var options = new IImageOption[2];
		options[0] = new NamedEffect(ResourceStrings.uvc(-646566922));
		options[1] = new AdjustmentEffect(ChannelType.Alpha, ChannelMode.Transparency);
		layer.aqfd(options);
		layer.aqff(ResourceStrings.uvc(-646566922));
		layer.aqgg(LayerAttribute.Bit4Useful | LayerAttribute.PixelDataIrrelevant);
		layer.aqgc(255);
		layer.__nd1549a9fda0f27bcec645b31(BlendMode.Normal);
		return layer;
		}
	}
