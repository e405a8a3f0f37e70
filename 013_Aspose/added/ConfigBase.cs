/// <summary>
/// Options for loading an image: whether errors in the data are ignored or tolerated, and the object the options came
/// with.
/// </summary>
internal class ConfigBase
{
    private bool lenient;

    public bool IgnoreErrors { get; set; }

    public object Source { get; set; }

    public void SetLenient(bool value)
    {
        this.lenient = value;
    }
}
