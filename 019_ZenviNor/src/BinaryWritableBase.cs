/// <summary>
/// Abstract base whose subclasses write a given KindedBase item through a supplied BinaryWriter.
/// </summary>
internal abstract class BinaryWritableBase
{
	internal abstract void WriteTo(KindedBase item, System.IO.BinaryWriter writer);
}
