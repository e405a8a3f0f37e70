/// <summary>
/// Holds one private Vector3F value and implements IMaskData with a parameterless constructor.
/// </summary>
internal sealed class BindingHolder: IMaskData
{
    private Vector3F vector;
    public BindingHolder()
    {
    }
}
