/*
 * Adapts a PackageDocument to MetadataSource: entry names come from the package's first entry, and
 * each reader is a DocumentStreamParser over the part fetched by name.
 */
using System;
using System.Collections.Generic;
internal sealed class SourceWrapper : MetadataSource {
	private PackageDocument package;
	#region Constructors
	public SourceWrapper(PackageDocument package) {
		if(package == null) {
			throw new System.ArgumentNullException(ResourceStrings.azv(844075382));
		} 
		this.package = package;
	}
	#endregion
	protected override void ReleaseResources(bool disposing) {
		if(disposing) {
			package = null;
		} 
		base.ReleaseResources(disposing);
	}
	protected override ArchiveEntryBase CreateReader(string name) {
		return new DocumentStreamParser(package.__n9f5fd41ccdedc4e1c088aa48(name));
	}
	protected override System.Collections.Generic.IEnumerator<string> GetEntries() {
		return package.Entries()[0].fin().GetEnumerator();
	}
}
