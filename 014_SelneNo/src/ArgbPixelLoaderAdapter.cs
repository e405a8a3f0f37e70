/// <summary>
/// Adapts a 64-bit partial loader. Each Process64 call forwards the pixels to the wrapped loader
/// and then lets the filler fill the rectangle. The 32-bit Process is rejected outright.
/// </summary>
internal sealed class ArgbPixelLoaderAdapter : SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader {
    private readonly IRectangleFiller filler;

    private readonly SelneNo.IPartialArgb64PixelLoader loader;

    public ArgbPixelLoaderAdapter(IRectangleFiller filler, SelneNo.IPartialArgb64PixelLoader loader)
    {
        this.filler = filler;
        this.loader = loader;
    }

    public void Process(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        throw new System.NotSupportedException();
    }

    public void Process64(SelneNo.Rectangle rectangle, long[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        // For an IStateful loader, the object from eF2S0xZXFKgpu is taken before forwarding. If
        // either step throws, that object goes to sWngON8WqoD5jYJ2Ka3jSRn and the exception is
        // rethrown.
        if (!(loader is IStateful))
        {
            ProcessAndForward(rectangle, pixels, start, end);
        }
        else
        {
            IStateful stateful = (IStateful)loader;
            object state = stateful.eF2S0xZXFKgpu();
            try
            {
                ProcessAndForward(rectangle, pixels, start, end);
            }
            catch
            {
                stateful.sWngON8WqoD5jYJ2Ka3jSRn(state);
                throw;
            }
        }
    }

    public void ProcessAndForward(SelneNo.Rectangle rectangle, long[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        // The loader runs first, so Fill receives the array only after the loader has processed
        // it.
        loader.Process64(rectangle, pixels, start, end);
        filler.Fill(rectangle, pixels);
    }
}
