using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// Has no members of its own. It only fixes the mode given to the base class.
/// </summary>
internal sealed class PinLightBlend : BlendFunction
{
	//Pin Light blend mode
	public PinLightBlend() 
		: base(BlendMode.PinLight)
	{
	}    
}
