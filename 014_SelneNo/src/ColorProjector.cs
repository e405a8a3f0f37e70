/*
 * Pulls a normalized Lab sample that fails the filter onto the lightness-to-chroma curve that
 * lmsGamut.Lerp gives for its hue. It converts the sample to LCh, scans 5000 lightness steps,
 * keeps the point nearest the original, and converts back with the hue unchanged.
 */
using System;

internal sealed class ColorProjector : IVectorTransformer
{
	public void Transform(float[] x, SampleFilter performMapping, IMatrixOperations lmsGamut)
	{
		// A true result leaves x untouched, so lmsGamut is checked only for samples that must
		// move.
		if (performMapping(x))
		{
			return;
		}
		if (lmsGamut == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312490722));
		}
		float[] array = new float[3];
		Array.Copy(x, array, array.Length);
		LabPelviliaConverter.DenormalizeLab(array);
		LabPelviliaConverter.LabToLch(array, array);
		float num = array[0];
		float num2 = array[1];
		float num3 = array[2];
		float num4 = 7000f;
		float num5 = 7000f;
		float num6 = 7000f;
		// For example, bounds of 0 and 100 give a step of 0.02, which samples 0, 0.02, and so on
		// up to 99.98.
		float num7 = (lmsGamut.__n7c2d2be7624552dd4fadb52d() - lmsGamut.__nf16cafe0505ed953a0f069d1()) / 5000f;
		float num8 = lmsGamut.__nf16cafe0505ed953a0f069d1();
		for (int i = 0; i < 5000; i++)
		{
			float num9 = lmsGamut.Lerp(num3, num8);
			float num10 = (float)Math.Sqrt((num8 - num) * (num8 - num) + (num9 - num2) * (num9 - num2));
			if (num10 < num6)
			{
				num6 = num10;
				num4 = num8;
				num5 = num9;
			}
			num8 += num7;
		}
		array[0] = num4;
		array[1] = num5;
		array[2] = num3;
		LabPelviliaConverter.LchToLab(array, array);
		LabPelviliaConverter.NormalizeLab(array);
		Array.Copy(array, x, array.Length);
	}
}
