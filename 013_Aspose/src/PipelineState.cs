/// <summary>
/// Groups the state one pipeline uses: a configuration, a cache, six separate value slots for
/// color, alpha, palette, index, mask and output data, a plane-buffer registry and a logger. The
/// constructor creates every member, and no field is reassigned afterwards, so each getter returns
/// the same member for the whole life of the object.
/// </summary>
internal sealed class PipelineState
{
    private ValueSlot _colorBuffer;
    private ValueSlot _alphaBuffer;
    private ValueSlot _paletteBuffer;
    private ValueSlot _indexBuffer;
    private ValueSlot _maskBuffer;
    private ValueSlot _outputBuffer;
    private PlaneBuffers _registry;
    private PipelineLogger _logger;
    private PipelineCache _cache;
    private PipelineConfiguration _configuration;

    public PipelineState()
    {
        _configuration = new PipelineConfiguration();
        _cache = new PipelineCache();
        _colorBuffer = new ValueSlot();
        _alphaBuffer = new ValueSlot();
        _paletteBuffer = new ValueSlot();
        _indexBuffer = new ValueSlot();
        _maskBuffer = new ValueSlot();
        _outputBuffer = new ValueSlot();
        _registry = new PlaneBuffers();
        _logger = new PipelineLogger();
    }

    public PipelineConfiguration GetConfiguration()
    {
        return _configuration;
    }

    public PipelineCache GetCache()
    {
        return _cache;
    }

    public ValueSlot GetColorBuffer()
    {
        return _colorBuffer;
    }

    public ValueSlot GetAlphaBuffer()
    {
        return _alphaBuffer;
    }

    public ValueSlot GetPaletteBuffer()
    {
        return _paletteBuffer;
    }

    public ValueSlot GetIndexBuffer()
    {
        return _indexBuffer;
    }

    public ValueSlot GetMaskBuffer()
    {
        return _maskBuffer;
    }

    public ValueSlot GetOutputBuffer()
    {
        return _outputBuffer;
    }

    public PlaneBuffers GetRegistry()
    {
        return _registry;
    }

    public PipelineLogger GetLogger()
    {
        return _logger;
    }
}
