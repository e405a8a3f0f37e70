/*
 * Renders an image element into a DrawingGroup by one of two paths. Inputs for which bhoi, bhok or
 * bhol is true are painted directly by BitmapPainter. Other inputs first go through ByteEncoder
 * and, if it yields bytes, are wrapped again and painted from those bytes. RenderToBytes runs only
 * the encoding step.
 */
using System.Drawing;

internal sealed class ImageRenderer3
{
	public ImageRenderer3(RenderContext4 context)
	{
		this.context = context;
	}

	public DrawingGroup RenderToImage(ImageElement element, bool flag)
	{
		SizeF sizeF = default(SizeF);
		RenderInput input = new RenderInput(element.atzh(), flag);
		DrawingGroup result = this.RenderFrame(input, element.atzf(), element.atzg());
		// The element's size is replaced with the input's bhop size only when both width and
		// height of atzg are negative.
		if (element.atzg().Width < 0f)
		{
			sizeF = element.atzg();
			if (sizeF.Height < 0f)
			{
				SizeF sizeF2 = input.bhop();
				element.atzd(new SizeF(sizeF2.Width, sizeF2.Height));
			}
		}
		return result;
	}

	public DrawingGroup RenderFrame(RenderInput input, PointF location, SizeF size)
	{
		ImageStream stream = new ImageStream(input);
		RenderPass pass;
		if (input.bhoi() || input.bhok() || input.bhol())
		{
			pass = new RenderPass(stream, this.context);
			BitmapPainter painter = new BitmapPainter(stream, pass);
			painter.asfi(location, size);
		}
		else
		{
			pass = new RenderPass(stream, this.context);
			ByteEncoder encoder = new ByteEncoder(stream, pass);
			encoder.wsz(location, size);
			byte[] array = encoder.wuw();
			// When the encoder returns null nothing is painted, and the result comes from the
			// encoding pass itself.
			if (array != null)
			{
				ImageStream stream2 = new ImageStream(new RenderInput(array, input.bhoy()));
				pass = new RenderPass(stream2, this.context);
				BitmapPainter painter2 = new BitmapPainter(stream2, pass);
				painter2.asfi(location, size);
			}
		}
		// Copies buni from whichever RenderPass ran last, so it reflects the second pass when
		// re-encoded bytes were painted.
		this.wasCompressed = pass.buni;
		return pass.bunk();
	}

	public byte[] RenderToBytes(ImageElement element)
	{
		RenderInput input = new RenderInput(element.atzh(), false);
		ImageStream stream = new ImageStream(input);
		// For inputs of the direct-paint kind there is no encoding step, so null is returned.
		if (input.bhoi() || input.bhok() || input.bhol())
		{
			return null;
		}
		RenderPass pass = new RenderPass(stream, this.context);
		ByteEncoder encoder = new ByteEncoder(stream, pass);
		encoder.wsz(element.atzf(), element.atzg());
		return encoder.wuw();
	}

	private RenderContext4 context;

	internal bool wasCompressed;
}
