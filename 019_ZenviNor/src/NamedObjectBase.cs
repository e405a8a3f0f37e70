/// <summary>
/// Payload writer base whose subclasses supply a name.
/// </summary>
internal abstract class NamedObjectBase : PayloadWriter6 {

	internal abstract string GetName();
}
