/// <summary>
/// Compares float arrays element by element, so arrays with equal contents act as one key in hash
/// collections. The hash starts at 17 and folds in each element as num * 23 plus its bits.
/// </summary>
internal sealed class FloatArrayComparer : System.Collections.Generic.IEqualityComparer<float[]>
{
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
            // Hashes the bit pattern of each float, with -0.0 taken as 0.0 as Equals does.
            num = num * 23 + System.BitConverter.ToInt32(System.BitConverter.GetBytes(obj[i] == 0f ? 0f : obj[i]), 0);
        }
        return num;
    }
}
