/// <summary>
/// Accepts every decode start without checks, and reads each segment by delegating to
/// ReadMainHeader with the same reader, context and state.
/// </summary>
internal sealed class PermissiveValidator : Jpeg2000DecoderBase
{
	public PermissiveValidator() : base() { }
	public override bool TryStartDecode(RenderContext2 context, CodestreamReader reader) { return true; }
	public override bool TryReadSegment(CodestreamReader reader, RenderContext2 context, ref ChunkState state)
	{
		return ReadMainHeader(reader, context, ref state);
	}
}
