/*
 * Exposes the messages of a personal storage file as container items. The constructor loads the
 * storage from the source's stream, and each enumeration creates a PstMessageEnumerator over that
 * storage. OpenItem extracts one message by item name and saves it into a new in-memory stream
 * that is rewound to the start. ReleaseResources disposes the storage and clears the field, after
 * which items can no longer be opened.
 */
using System.IO;

internal sealed class PstContainer: DocumentBase, IContainerReader
{
	private Aspose.Email.Storage.Pst.PersonalStorage storage;
	public PstContainer(SourceInfo source, ConversionContext context): base(source, context)
	{
		storage = MailLoader.LoadPersonalStorage(source.OpenStream());
	}
	public override bool IsValid(string value)
	{
		string text = value;
		// Accepts only an exact, case-sensitive match with one resource string.
		if (text == ResourceStrings.Get(844098235))
		{
			return true;
		}
		return false;
	}
	public override System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.ContainerItem> GetEncoding()
	{
		PstContainer container = this;
		// The returned collection only creates the message enumerator when enumeration starts, so
		// the storage must still be open then.
		return new PstContainer.ItemCollection(container);
	}
	public Stream OpenItem(GalnoRas.Parser.Data.ContainerItem item)
	{
		MemoryStream output = new MemoryStream();
		Aspose.Email.Mapi.MapiMessage message = storage.ExtractMessage(item.Name);
		// A name that matches no message yields null instead of an exception, so callers must
		// check the result.
		if (message == null)
		{
			return null;
		}
		message.Save(StreamHelpers.PassThroughStream(output));
		message.Dispose();
		output.Position = 0L;
		return output;
	}
	protected override void ReleaseResources(bool disposing)
	{
		if (disposing && storage != null)
		{
			storage.Dispose();
			storage = null;
		}
		base.ReleaseResources(disposing);
	}
	private sealed class ItemCollection: System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.ContainerItem>, System.Collections.IEnumerable
	{
		private readonly PstContainer owner;
		public ItemCollection(PstContainer container)
		{
			owner = container;
		}
		public System.Collections.Generic.IEnumerator<GalnoRas.Parser.Data.ContainerItem> GetEnumerator()
		{
			PstContainer.ItemCollection collection = this;
			return new PstMessageEnumerator(collection.owner.storage, collection.owner);
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
