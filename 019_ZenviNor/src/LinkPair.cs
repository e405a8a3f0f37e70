/// <summary>
/// Holds two independent references, a JpegScanDecoder and a CodestreamState, each with its own
/// getter and setter; both start null and nothing links one to the other.
/// </summary>
internal sealed class LinkPair
{
    private JpegScanDecoder primaryLink;

    private CodestreamState secondaryLink;

    public JpegScanDecoder GetPrimaryLink()
    {
        return (primaryLink);
    }

    public void SetPrimaryLink(JpegScanDecoder a)
    {
        ((this) . primaryLink)=a;
    }

    public CodestreamState GetSecondaryLink()
    {
        return (secondaryLink);
    }

    public void SetSecondaryLink(CodestreamState a)
    {
        ((this) . secondaryLink)=a;
    }
}
