/// <summary>
/// Abstract base whose only member creates a decoder typed as PsdResource.
/// </summary>
[TagAttribute("This class not in use. Remove this attribute when this class in use.")]
internal abstract class UnusedCodecBase
{
    public abstract PsdResource CreateDecoder();
}
