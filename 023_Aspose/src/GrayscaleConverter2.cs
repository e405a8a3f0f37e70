/*
 * Converts 3-byte blue, green, red pixels into one float luminance per pixel. Each value is
 * written as the four BitConverter bytes, so each output row is four times iWidth bytes.
 */
using System;
using System.Text;

sealed class GrayscaleConverter2 : PixelConverter4
{
	public GrayscaleConverter2()
	{
	}

	protected override void LQiFd(byte[] bBuffer, int iStart, int iSourceStride, int iWidth, int iHeight, byte[] bDestBuffer, int iDestOffset, int iDestStride)
	{
		for (int h = 0; h < iHeight; h++)
		{
			// Source rows advance by the field u rather than iSourceStride.
			int iSourceIndex = iStart + this.u * h;
			int iDestindex = (h * iDestStride) + iDestOffset;

			int iMemberIndex = iSourceIndex;

			for (int i = 0; i < iWidth; i++)
			{
				byte bBlue = bBuffer[iMemberIndex++];
				byte bGreen = bBuffer[iMemberIndex++];
				byte bRed = bBuffer[iMemberIndex++];

				// Uses 0.2126, 0.7152 and 0.0722 weights, so white gives about 255.0.
				byte[] bTemp = BitConverter.GetBytes((float)((0.2126F * bRed) + (0.7152F * bGreen) + (0.0722F * bBlue)));

				Buffer.BlockCopy(bTemp, 0, bDestBuffer, iDestindex, bTemp.Length);
				iDestindex += bTemp.Length;
			}
		}
	}
}
