/*
 * Appends a named item to a metadata list, creating the list when null is given, and reads a named
 * item back as a bool or an int, giving null when it is missing or unparsable.
 */
using System.Collections.Generic;
internal static class MetadataHelpers {
	public static System.Collections.Generic.IList<GalnoRas.Parser.Data.MetadataItem> AddMetadata(System.Collections.Generic.IList<GalnoRas.Parser.Data.MetadataItem> items, string name, object value) {
		System.Collections.Generic.IList<GalnoRas.Parser.Data.MetadataItem> result;
		if(items != null) {
			result = items;
		} else {
			System.Collections.Generic.IList<GalnoRas.Parser.Data.MetadataItem> created = new System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem>();
			result =created;
		}
		// The value is stored as its ToString text, so a null value throws NullReferenceException;
		// callers must keep the returned list when they passed null.
		result.Add(new GalnoRas.Parser.Data.MetadataItem(name,value.ToString()));
		return result;
	}
	public static bool? GetBoolMetadata(MetadataGroup group, string name) {
		GalnoRas.Parser.Data.MetadataItem item = group.FindItem(name);
		if(item != null) {
			// bool.TryParse ignores case and surrounding whitespace, so " TRUE " reads as true.
			bool parsed;if( bool.TryParse(item.Value, out parsed) ) {
			return parsed;
			}
		} 
		return null;
	}
	public static int? GetIntMetadata(MetadataGroup group, string name) {
		GalnoRas.Parser.Data.MetadataItem item = group.FindItem(name);
		if(item != null) {
			// Numbers outside the int range fail TryParse and give null too.
			int parsed;if( int.TryParse(item.Value,out parsed) ) {
			return parsed;
			}
		} 
		return null;
	}
}
