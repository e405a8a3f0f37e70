/// <summary>
/// Produces a new ID3V2MlltFrame instance on every CreateFrame call.
/// </summary>
internal sealed class MlltFrameFactory : Id3FrameBase
{
	public override GalnoRas.Metadata.Formats.Audio.ID3V2TagFrame CreateFrame()
	{
		return new GalnoRas.Metadata.Formats.Audio.ID3V2MlltFrame();
	}
}
