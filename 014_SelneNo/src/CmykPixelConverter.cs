/*
 * Converts CMYK input to 24-bit RGB through a transform built from two profile streams: input from
 * ProfileProvider.bazv and output from bazw. When rzq is set, floats are scaled by 255 and written
 * in reverse order.
 */
using SelneNo;

internal sealed class CmykPixelConverter : CmsPixelConverter
{
	internal CmykPixelConverter() 
	{
		bjjj = PixelDataFormat.Cmyk;
		bjjb = PixelDataFormat.Rgb24Bpp;
		using (var inputContainer = ProfileProvider.bazv().GetStreamContainer())
		{
			using (var outputContainer = ProfileProvider.bazw().GetStreamContainer())
			{
				InitializeTransform(inputContainer, outputContainer, false, false);
				outputContainer.Stream.Dispose();
				inputContainer.Stream.Dispose();
			}
		}
	}

	protected unsafe override void WriteFloatsAsBytes(float[] input, byte* output) 
	{
		if (rzq)
		{
			// With rzs 3, input[0] lands in output[2] and input[2] in output[0].
			int l = rzs - 1;
			for (int i = 0; i < rzs; i++)
			{
				output[l--] = ToByte(input[i] * 255f);
			}
		}
		else
		{
			base.WriteFloatsAsBytes(input, output);
		}
	}
}
