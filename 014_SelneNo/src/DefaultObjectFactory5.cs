/// <summary>
/// A factory whose CreateObject returns a new AcdsTypeRecord on each call.
/// </summary>
[Label]
internal sealed class DefaultObjectFactory5 : ObjectFactory3 {	public DefaultObjectFactory5() {
	}

	public CadNamedObjectBase CreateObject() {
		return new AcdsTypeRecord();
	}
}
