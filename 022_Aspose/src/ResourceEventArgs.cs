/*
 * Event arguments carrying one document writer; it stays null until SetItem is called.
 */
using System;

internal sealed class ResourceEventArgs : EventArgs
{
	IAiDocumentWriter item;

	public ResourceEventArgs()
	{
	}

	public IAiDocumentWriter GetItem()
	{
		return item;
	}

	public void SetItem(IAiDocumentWriter drj)
	{
		item = drj;
	}
}
