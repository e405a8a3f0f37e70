/*
 * Holds five ListHolder stores and exposes each one twice: through typed accessors, and through a
 * BindingDescriptor added to Bindings. Each descriptor pairs an object-typed getter and setter
 * with the list type and two names taken from StringTable. Code that works through Bindings
 * reaches the fields only via the private *Object wrappers. These return the typed value as an
 * object, or cast the incoming object back to its list type. Every typed setter is an overload of
 * SetDbwStore, so the compiler picks the target field from the element type of the ListHolder
 * argument.
 */
using System;

internal sealed class ExtensionRegistry : SettingsBase
{
	private ListHolder<EntryRegistration> dbwStore;

	private ListHolder<BindingRegistry> fdjStore;

	private ListHolder<MetadataRecord2> ecStore;

	private ListHolder<PropertyBindingSet3> gctStore;

	private ListHolder<ExtensionEntry> escStore;

	public ExtensionRegistry()
	{
		// The type passed with each getter and setter pair is the type that setter casts to, so a
		// value read through one descriptor can be written back through the same descriptor.
		Bindings.Add(new BindingDescriptor(new Provider<object>(GetDbwStoreObject), new Action<object>(SetDbwStoreObject), typeof(ListHolder<EntryRegistration>), new string[2] { StringTable.DecodeString(2109649555), StringTable.DecodeString(2109497394) }));
		Bindings.Add(new BindingDescriptor(new Provider<object>(GetFdjStoreObject), new Action<object>(SetFdjStoreObject), typeof(ListHolder<BindingRegistry>), new string[2] { StringTable.DecodeString(2109649565), StringTable.DecodeString(2109649586) }));
		Bindings.Add(new BindingDescriptor(new Provider<object>(GetEcStoreObject), new Action<object>(SetEcStoreObject), typeof(ListHolder<MetadataRecord2>), new string[2] { StringTable.DecodeString(2109649594), StringTable.DecodeString(2109652018) }));
		Bindings.Add(new BindingDescriptor(new Provider<object>(GetGctStoreObject), new Action<object>(SetGctStoreObject), typeof(ListHolder<PropertyBindingSet3>), new string[2] { StringTable.DecodeString(2109649582), StringTable.DecodeString(2109652026) }));
		Bindings.Add(new BindingDescriptor(new Provider<object>(GetEscStoreObject), new Action<object>(SetEscStoreObject), typeof(ListHolder<ExtensionEntry>), new string[2] { StringTable.DecodeString(2109649606), StringTable.DecodeString(2109649653) }));
	}

	public ListHolder<EntryRegistration> GetDbwStore()
	{
		return dbwStore;
	}

	public void SetDbwStore(ListHolder<EntryRegistration> value)
	{
		dbwStore = value;
	}

	public ListHolder<BindingRegistry> GetFdjStore()
	{
		return fdjStore;
	}

	/// <summary>
	/// This overload is chosen by its ListHolder&lt;BindingRegistry&gt; parameter and writes
	/// fdjStore.
	/// </summary>
	public void SetDbwStore(ListHolder<BindingRegistry> value)
	{
		fdjStore = value;
	}

	public ListHolder<MetadataRecord2> GetEcStore()
	{
		return ecStore;
	}

	public void SetDbwStore(ListHolder<MetadataRecord2> value)
	{
		ecStore = value;
	}

	public ListHolder<PropertyBindingSet3> GetGctStore()
	{
		return gctStore;
	}

	public void SetDbwStore(ListHolder<PropertyBindingSet3> value)
	{
		gctStore = value;
	}

	public ListHolder<ExtensionEntry> GetEscStore()
	{
		return escStore;
	}

	public void SetDbwStore(ListHolder<ExtensionEntry> value)
	{
		escStore = value;
	}

	private object GetDbwStoreObject()
	{
		return GetDbwStore();
	}

	/// <summary>
	/// The cast fails for any object that is not a ListHolder&lt;EntryRegistration&gt;; each setter
	/// below behaves the same way with its own list type.
	/// </summary>
	private void SetDbwStoreObject(object value)
	{
		SetDbwStore((ListHolder<EntryRegistration>)value);
	}

	private object GetFdjStoreObject()
	{
		return GetFdjStore();
	}

	private void SetFdjStoreObject(object value)
	{
		// Resolves to the SetDbwStore overload that assigns fdjStore.
		SetDbwStore((ListHolder<BindingRegistry>)value);
	}

	private object GetEcStoreObject()
	{
		return GetEcStore();
	}

	private void SetEcStoreObject(object value)
	{
		SetDbwStore((ListHolder<MetadataRecord2>)value);
	}

	private object GetGctStoreObject()
	{
		return GetGctStore();
	}

	private void SetGctStoreObject(object value)
	{
		SetDbwStore((ListHolder<PropertyBindingSet3>)value);
	}

	private object GetEscStoreObject()
	{
		return GetEscStore();
	}

	private void SetEscStoreObject(object value)
	{
		SetDbwStore((ListHolder<ExtensionEntry>)value);
	}
}
