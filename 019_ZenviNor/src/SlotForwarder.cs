/// <summary>
/// Each getter and SetRoot pass straight to the inner context given to the constructor, without
/// caching, and SetLabel is left abstract for subclasses. The constructor accepts a null context,
/// in which case the first forwarded call throws NullReferenceException.
/// </summary>
internal abstract class SlotForwarder : ISceneContext
{
    private ISceneContext inner;

    public abstract void SetLabel(string depthBuffer);

    public SlotForwarder(ISceneContext baseDevice)
    {
        this.inner = baseDevice;
    }

    public CameraState GetCamera()
    {
        return this.inner.GetCamera();
    }

    public LightSet GetLights()
    {
        return this.inner.GetLights();
    }

    public ContextHolder13 GetContext()
    {
        return this.inner.GetContext();
    }

    public OperandStack GetTextures()
    {
        return this.inner.GetTextures();
    }

    public FontCollection GetFonts()
    {
        return this.inner.GetFonts();
    }

    public ILogger GetLayers()
    {
        return this.inner.GetLayers();
    }

    public ItemHolder3 GetViewports()
    {
        return this.inner.GetViewports();
    }

    public void SetRoot(SegmentedBuffer stencilState)
    {
        this.inner.SetRoot(stencilState);
    }
}
