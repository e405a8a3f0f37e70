/*
 * Pulls typed values out of a layer's processed result, and UnwrapObject returns null for a null
 * layer. Both extract methods accept only a SavedState whose Index equals its hash code XORed with
 * three integers derived from a fixed array. Any other input gives the default RefValue or null.
 */
using System;

internal static class ValueExtractor
{
	public static object UnwrapObject(LayerBase layer)
	{
		object result = null;
		if (layer != null)
		{
			result = ((IProcessor)layer).Process();
		}
		return result;
	}

	public static RefValue ExtractValue(LayerBase layer)
	{
		object obj = ValueExtractor.UnwrapObject(layer);
		return ValueExtractor.ExtractNumericValue(obj);
	}

	public static RefValue ExtractNumericValue(object value)
	{
		RefValue result = default(RefValue);
		SavedState state = value as SavedState;
		if (state != null)
		{
			int[] array = new int[] { 75211, 258, 75157, 19088815, 33379411, 135771144, 2 };
			int first = array[0] * array[1] - array[2];
			int second = array[3] + array[4];
			int third = array[5] / array[6];
			int check = state.GetHashCode() ^ first ^ second ^ third;
			if (check == state.Index)
			{
				// The Key is returned as the value kind.
				result = (RefValue)state.Key;
			}
		}
		return result;
	}

	public static ByteBuffer3 ExtractBinaryPayload(object value)
	{
		SavedState state = value as SavedState;
		ByteBuffer3 result = null;
		if (state != null)
		{
			int[] array = new int[] { 154634248, 8, 607530, 7606189, 44254507, 10142, 6693, 5166 };
			int first = array[0] / array[1];
			int second = array[2] + array[3] + array[4];
			int third = array[5] * array[6] + array[7];
			int check = state.GetHashCode() ^ first ^ second ^ third;
			if (check == state.Index)
			{
				object[] values = state.Value as object[];
				RefValue kind = (RefValue)state.Key;
				// A binary payload also needs Key equal to Binary and a non-empty object array
				// whose first element is a byte array.
				if (values != null && values.Length != 0 && kind == RefValue.Binary && values[0] is byte[])
				{
					byte[] bytes = (byte[])values[0];
					result = new ByteBuffer3();
					result.Data = bytes;
				}
			}
		}
		return result;
	}
}
