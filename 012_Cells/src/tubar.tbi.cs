/*
 * Keeps a set of distinct bytes in the Bytes array, tests membership by linear search and adds or
 * removes a single value through SetValue. Zero is never accepted, and HasDefault checks for the
 * value 1.
 */
using System;

sealed class ByteSet : ByteEncodingBase
{
	public static readonly byte DefaultValue = 1;
	
	private static byte[] CreateSingle(byte b)
	{
		byte[] array = new byte[1];
		array[0] = b;
		
		return array;
	}
	
	public bool HasDefault()
	{
		bool result = ContainsValue(DefaultValue);
		return result;
	}
	
	public bool ContainsValue(byte b)
	{
        bool result = Array.IndexOf<byte>(Bytes, b) >= 0;

        return result;
    }

    /// <summary>
    /// A true flag adds the value and a false flag removes it; when the value is already present or
    /// absent as requested, nothing changes, so no duplicates arise.
    /// </summary>
    private void SetValue(byte value, bool flag) 
    {
        if (value == 0) 
        {
            // Zero is rejected whether adding or removing.
            throw new ArgumentException(StringPool.Lookup(-188291560), StringPool.Lookup(-188291350));
        }
        int num = Array.IndexOf<byte>(Bytes, value);

        if (num >= 0 == flag) 
        {
            return;
        }

        if (flag) 
        {
            Bytes = ByteUtil.Append(Bytes, value);
            return;
        }

        // Removal copies around the found index: Bytes {1, 3, 5} with 3 found at index 1 becomes
        // {1, 5}.
        byte[] array = new byte[Bytes.Length - 1];
        Array.Copy(Bytes, 0, array, 0, num);
        Array.Copy(Bytes, num + 1, array, num, array.Length - num);
        Bytes = array;
    }
}
