/// <summary>
/// Reads a text into Notes, then an integer into DataVersion, in that order.
/// </summary>
internal sealed class LayerPropertiesUpdater : NamedObject2
{
    protected override void ReadFields()
    {
        Dictionary.Notes = ReadText();
        Dictionary.DataVersion = new int?(ReadInt());
    }
}
