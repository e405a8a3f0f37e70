internal partial class ImageHeader2 : ImageHeaderBase
{
    private int colorSpaceType;
    private TripleBlockParser endpoints;
    private int gammaRed;
    private int gammaGreen;
    private int gammaBlue;
    private int intent;
    private int profileData;
    private int profileSize;
    private int reserved;
    internal ImageHeader2()
    {
    }

    /// <summary>
    /// Reads each optional block only when the array is long enough and stops at the first one that
    /// is missing; BitConverter uses the machine's byte order.
    /// </summary>
    internal ImageHeader2(byte[] data) : base(data)
    {
        // Under 52 bytes, only the base parse applies.
        if (data.Length < 52)
        {
            return;
        }

        this.SetRedMask(System.BitConverter.ToInt32(data, 40));
        this.SetGreenMask(System.BitConverter.ToInt32(data, 44));
        this.SetBlueMask(System.BitConverter.ToInt32(data, 48));
        if (data.Length < 56)
        {
            return;
        }

        this.SetAlphaMask(System.BitConverter.ToInt32(data, 52));
        // Example: a 100-byte array sets all four masks but leaves the color space, endpoints and
        // gamma unset.
        if (data.Length < 108)
        {
            return;
        }

        this.colorSpaceType = System.BitConverter.ToInt32(data, 56);
        // Receives the whole array, not a slice.
        this.endpoints = new TripleBlockParser(data);
        this.gammaRed = System.BitConverter.ToInt32(data, 96);
        this.gammaGreen = System.BitConverter.ToInt32(data, 100);
        this.gammaBlue = System.BitConverter.ToInt32(data, 104);
    }
}
