/// <summary>
/// Normal-mode blender whose Blend passes r2 to BlendChannels last, after b0 and b1.
/// </summary>
internal sealed class NormalBlendFunction : BlendModeBase
{
	public NormalBlendFunction()
		: base(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Normal)
	{
	}

	public override byte Blend(byte r0, byte r1, byte r2, byte b0, byte b1)
	{
		return BlendChannels(r0, r1, b0, b1, r2);
	}
}
