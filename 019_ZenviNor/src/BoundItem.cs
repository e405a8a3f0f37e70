/// <summary>
/// Holds a container kind and a LoadOptions2 value for subclasses; CreateState returns the stored
/// kind and ApplyState overwrites it, with no checks.
/// </summary>
internal abstract class BoundItem : DepthNode
{
    private DepthNode.ContainerKind state;
    private LoadOptions2 settings;

    public override DepthNode.ContainerKind CreateState() => this.state;

    public override void ApplyState(DepthNode.ContainerKind value) => this.state = value;

    public LoadOptions2 GetSettings() => this.settings;

    public void SetSettings(LoadOptions2 settings) => this.settings = settings;
}
