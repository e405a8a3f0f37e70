/// <summary>
/// A four-part base preset with five fixed strings taken from StringTable.
/// </summary>
internal sealed class DefaultStringSet : FourPartBase
{
    internal DefaultStringSet() : base(StringTable.cgza(1247618134), StringTable.cgza(1247617244), StringTable.cgza(1247617072), StringTable.cgza(1247618945), StringTable.cgza(1247618775))
    {
    }
}
