/*
 * Registers two bindings in the inherited adhe collection, each pairing a getter lambda, a setter
 * delegate, a value type and two names, so code holding the descriptors can read and write the two
 * private fields without knowing their types. The getters and setters only move references, with
 * no checks or copies.
 */
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed class EntryRegistration : SettingsBase
{
	public EntryRegistration()
	{
		// The setter casts the incoming object to NameWrapper, so a value of another type throws
		// InvalidCastException while null passes through and clears the field.
		this.adhe.Add(new BindingDescriptor(() => GetMainEntry(), delegate(object value)
		{
			this.SetMainEntry((NameWrapper)value);
		}, typeof(NameWrapper), new string[]
		{
			StringTable.DecodeString(2109649917),
			StringTable.DecodeString(2109649901)
		}));
		// Same pattern as above for the second field, with a cast to PropertyBindingSet.
		this.adhe.Add(new BindingDescriptor(() => GetSecondaryEntry(), delegate(object value)
		{
			this.SetSecondaryEntry((PropertyBindingSet)value);
		}, typeof(PropertyBindingSet), new string[]
		{
			StringTable.DecodeString(2109649426),
			StringTable.DecodeString(2109500516)
		}));
	}

	public NameWrapper GetMainEntry()
	{
		return mexifExData;
	}

	public void SetMainEntry(NameWrapper value)
	{
		mexifExData = value;
	}

	public PropertyBindingSet GetSecondaryEntry()
	{
		return mexifGpsData;
	}

	public void SetSecondaryEntry(PropertyBindingSet value)
	{
		mexifGpsData = value;
	}

	private NameWrapper mexifExData;

	private PropertyBindingSet mexifGpsData;
}
