/// <summary>
/// Builds a 256-entry lookup table that maps input i to Gamma × i + Brightness × 255. Each value is
/// rounded by adding 0.5 and truncating, then clamped to 0–255. GetBytes rebuilds and replaces
/// Table on every call. For example, Gamma 1 and Brightness 0.1 add 26, so 0 maps to 26 and 240
/// maps to 255.
/// </summary>
internal sealed class ToneCurve : IDataBlock
{
    public float Brightness;
    public byte[] Table;
    public float Gamma;

    public ToneCurve(float p_Gamma, float p_Brightness)
    {
        Gamma = p_Gamma;
        Brightness = p_Brightness;
    }

    public byte[] GetBytes()
    {
        CreateBrightness();
        return Table;
    }

    private void CreateBrightness()
    {
        Table = new byte[256];

        float b = (Brightness * 255) + 0.5f;
        for (int i = 0; i <= 255; i++)
        {
            int res = (int)(Gamma * i + b);
            if (res < 0)
            {
                res = 0;
            }
            else if (res > 255)
            {
                res = 255;
            }
            Table[i] = (byte)(255 & res);
        }
    }
}
