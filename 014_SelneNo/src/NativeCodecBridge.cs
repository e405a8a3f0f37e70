/// <summary>
/// Each method packs its arguments into an object array and passes it to cxrw, on an object
/// returned by Resources, together with Resources.OpenResource() and a fixed selector string. The
/// result is cast to bool for the two checks and to byte[] for the transform.
/// </summary>
internal static class NativeCodecBridge
{
    internal static bool ExecuteNativeCheck(byte[] b1, byte[] b2, byte[] b3, byte[] b4)
    {
        return (bool)Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "0/GFB1,CU]", new object[] { b1, b2, b3, b4 });
    }

    internal static bool ExecuteNativeVerify(byte[] b1, byte[] b2, byte[] b3, byte[] b4)
    {
        return (bool)Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "=#2Zj1,CUe", new object[] { b1, b2, b3, b4 });
    }

    internal static byte[] ExecuteNativeTransform(byte[] a, byte[] b, int c)
    {
        return (byte[])Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "2`!9J1,CUM", new object[] { a, b, c });
    }
}
