/// <summary>
/// Declares no fields or methods; its instances carry nothing beyond their type.
/// </summary>
internal class Sentinel
{
}
