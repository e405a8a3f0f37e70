internal sealed class FloatArrayComparer : System.Collections.Generic.IEqualityComparer<float[]>
{
    /// <summary>
    /// Uses exact float comparison, so NaN never equals NaN, and null arrays throw.
    /// </summary>
    public bool Equals(float[] x, float[] y)
    {
        if (x.Length != y.Length)
        {
            return false;
        }
        for (int i = 0; i < x.Length; i++)
        {
            if (x[i] != y[i])
            {
                return false;
            }
        }
        return true;
    }

    public int GetHashCode(float[] obj)
    {
        int num = 17;
        for (int i = 0; i < obj.Length; i++)
        {
            // Hashes the raw bit pattern of each float, so 0.0 and -0.0 hash apart even though
            // Equals treats them as equal.
            num = num * 23 + System.BitConverter.ToInt32(System.BitConverter.GetBytes(obj[i]), 0);
        }
        return num;
    }
}
