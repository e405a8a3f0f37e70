/// <summary>
/// Turns rows of CMYK pixels, each ChannelsCount bytes wide, into 4-byte RGBA. Because nC is 1 -
/// C/255, each output channel works out to C * K / 255; for example, C 255 with K 128 gives 128.
/// Clamp keeps the value within 0 to 255 before the byte cast. Alpha is the fifth source byte when
/// ChannelsCount is 5, and 255 otherwise.
/// </summary>
internal sealed class CmykToRgbConverter5 : RowConverterBase
{
  protected override void ConvertCmykRows(byte[] src, int index, int scanlineStride, int width, int height, byte[] intData, int destStride, int normalScanlineStride)
	{
		bool hasAlphaChannel = (ckbp.ChannelsCount == 5);
		for (int rowCounter = 0; rowCounter < height; rowCounter++)
		{
			int cMin = index + ckbn * rowCounter;
			int destIndex = rowCounter * normalScanlineStride + destStride;
			for (int colCounter = 0; colCounter < width; colCounter++)
			{
				int c = colCounter * ckbp.ChannelsCount + cMin;
				double nC = 1 - ((double)src[c++] / 255); //make it normal. 
				double nM = 1 - ((double)src[c++] / 255);
				double nY = 1 - ((double)src[c++] / 255);
				double nK = 1 - ((double)src[c++] / 255);
				
				intData[destIndex++] = (byte)(Clamp(255 * (1 - nC) * (1 - nK), 0, 255));
				intData[destIndex++] = (byte)(Clamp(255 * (1 - nM) * (1 - nK), 0, 255));
				intData[destIndex++] = (byte)(Clamp(255 * (1 - nY) * (1 - nK), 0, 255));

				intData[destIndex++] = (byte)(hasAlphaChannel ? src[c] : 255);
			}
		}
	}

	private static double Clamp(double value, double minvalue, double maxvalue)
	{

		if (value < minvalue)
			return minvalue;
		else
			if(value > maxvalue)
				return maxvalue;

		return value;
	}
}
