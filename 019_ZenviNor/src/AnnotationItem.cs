/// <summary>
/// Holds a target with a label and a description.
/// </summary>
internal sealed class AnnotationItem : ImageOperation
{
    /// <summary>
    /// Plain holder of a target, a label and a description.
    /// </summary>
    private aais target;
    private string label;
    private string description;

    /// <summary>
    /// Gets or sets the target.
    /// </summary>
    public aais GetTarget() => this.target;
    /// <summary>
    /// All three values are stored as given, and none is checked for null.
    /// </summary>
    public void SetTarget(aais _P_0) => this.target = _P_0;

    /// <summary>
    /// Gets or sets the label.
    /// </summary>
    public string GetLabel() => this.label;
    public void SetLabel(string _P_0) => this.label = _P_0;

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    public string GetDescription() => this.description;
    public void SetDescription(string _P_0) => this.description = _P_0;
}
