/// <summary>
/// Chooses an EGL framebuffer configuration that matches a requested color, depth, stencil and
/// multisample format, then reads back what the chosen configuration actually provides. The first
/// overload only unpacks a CodeResult into the detailed overload. That overload fills an attribute
/// template, asks EGL for a single matching config, and queries the config's real sizes to build a
/// new CodeResult.
/// </summary>
internal sealed class EglConfigSelector
{
    public EglConfigSelector()
    {
    }

    public CodeResult ChooseConfig(NativeDisplay display, CodeResult request, ConfigAttributes renderableType)
    {
        return ChooseConfig(display, request.GetColorFormat(), request.GetDepthSize(), request.GetStencilSize(), request.GetSampleCount(), request.GetAccumFormat(), request.GetBufferCount(), request.IsStereo(), renderableType);
    }

    public CodeResult ChooseConfig(NativeDisplay display, CodeRequest colorFormat, int depthSize, int stencilSize, int sampleCount, CodeRequest accumFormat, int bufferCount, bool isStereo, ConfigAttributes renderableType)
    {
        // A list of attribute key/value pairs closed by a final terminator. The value slots are
        // filled below and the first pair stays fixed.
        int[] template = new int[21]
        {
            12339,
            4,
            12352,
            0,
            12324,
            0,
            12323,
            0,
            12322,
            0,
            12321,
            0,
            12325,
            0,
            12326,
            0,
            12338,
            0,
            12337,
            0,
            12344
        };
        template[3] = (int)renderableType;
        template[5] = colorFormat.GetRed();
        template[7] = colorFormat.GetGreen();
        template[9] = colorFormat.GetBlue();
        template[11] = colorFormat.GetAlpha();
        // Negative depth, stencil or sample values are sent as 0.
        template[13] = ((depthSize > 0) ? depthSize : 0);
        template[15] = ((stencilSize > 0) ? stencilSize : 0);
        // A positive sample count sets this slot to 1 and the next slot to the count; with 0 both
        // stay 0.
        template[17] = ((sampleCount > 0) ? 1 : 0);
        template[19] = ((sampleCount > 0) ? sampleCount : 0);
        int[] attribList = template;
        nint displayHandle = display.GetHandle();
        nint[] configs = new nint[1];
        // Asks for at most one config. Either a failed call or zero matches throws with the EGL
        // error code.
        if (!EglNative.ChooseConfig(displayHandle, attribList, configs, configs.Length, out int configCount) || configCount == 0)
        {
            throw new DocumentProcessingException2(string.Format(StringTable2.Lookup(-2077892656), EglNative.GetError()));
        }
        nint config = configs[0];
        // The returned sizes are the chosen config's own values, which may differ from those
        // requested.
        EglNative.GetConfigAttrib(displayHandle, config, 12324, out var red);
        EglNative.GetConfigAttrib(displayHandle, config, 12323, out var green);
        EglNative.GetConfigAttrib(displayHandle, config, 12322, out var blue);
        EglNative.GetConfigAttrib(displayHandle, config, 12321, out var alpha);
        EglNative.GetConfigAttrib(displayHandle, config, 12325, out var depth);
        EglNative.GetConfigAttrib(displayHandle, config, 12326, out var stencil);
        EglNative.GetConfigAttrib(displayHandle, config, 12337, out var sampleCheck);
        EglNative.GetConfigAttrib(displayHandle, config, 12337, out sampleCount);
        // The sample count is kept only when the queried value is positive; otherwise 0. The
        // remaining settings are given fixed values.
        return new CodeResult(config, new CodeRequest(red, green, blue, alpha), depth, stencil, (sampleCheck > 0) ? sampleCount : 0, default(CodeRequest), 2, false);
    }
}
