/*
 * Pixel-loader adapter that accepts both 32-bit and 64-bit pixel batches. Process and Process64
 * each pack this instance, the area, the pixel array and the two start points into an array. They
 * hand that array to the bridge invoker, each with its own key string, and do no pixel work
 * themselves.
 */
using SelneNo;

internal sealed class PixelLoaderAdapter : PartialArgb32LoaderAdapter, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
    /// <summary>
    /// The cast throws InvalidCastException if the loader held by the base class does not implement
    /// the 64-bit interface.
    /// </summary>
    private IPartialArgb64PixelLoader GetArgb64Loader()
    {
        return (IPartialArgb64PixelLoader)GetLoader();
    }

    public override void Process(Rectangle rArea, int[] pixels, Point pDstStart, Point pSrcStart)
    {
        // The argument order, with this first and then area, pixels, destination start and source
        // start, must match what the invoked target expects.
        object[] args = new object[5];
        args[0] = this;
        args[1] = rArea;
        args[2] = pixels;
        args[3] = pDstStart;
        args[4] = pSrcStart;
        Resources.GetBridgeInvoker().Execute(Resources.OpenResource(), "q(jib1,CU$", args);
    }


    /// <summary>
    /// 64 bit pixel processing method.
    /// </summary>
    /// <param name="rArea">Destination rectangle</param>
    /// <param name="pixels">Input data</param>
    /// <param name="pDstStart">Destination start position</param>
    /// <param name="pSrcStart">Source start position</param>
    public void Process64(Rectangle rArea, long[] pixels, Point pDstStart, Point pSrcStart)
    {
        object[] args = new object[5];
        args[0] = this;
        args[1] = rArea;
        args[2] = pixels;
        args[3] = pDstStart;
        args[4] = pSrcStart;
        Resources.GetBridgeInvoker().Execute(Resources.OpenResource(), "[PK`t1,CU)", args);
    }
}
