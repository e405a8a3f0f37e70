internal abstract partial class DictionaryObjectReaderBase : ObjectReaderBase {
	/// <summary>
	/// Subclasses supply the registry that code 35 entries are looked up in by description.
	/// </summary>
	public abstract Registry2<CodedValue> GetObjectFactory();

	public override CodedValue ReadObject(IValueAccessor accessor, StyleResolver resolver) {
		// Code 12 yields the empty primitive, code 35 must match a registry entry or an
		// unknown-entry exception is thrown, and every other code goes to the base reader.
		short code = accessor.GetShortValue();
		switch (code) {
			case 12:
				return StyleCatalog.Primitives2.Empty;
			case 35:
				CodedValue value = GetObjectFactory().Find(accessor.GetDescription());
				if (value == null) {
					throw CreateUnknownEntryException(accessor.GetDescription());
				}
				return value;
			default:
				return base.ReadObject(accessor, resolver);
		}
	}
}
