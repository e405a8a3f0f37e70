/*
 * Wraps the linked resources of an email message as embedded objects, taking them from the
 * message's top-level collection and from each alternate view, and keeps the list and the message
 * in step. Additions go to the message's top-level resources, and removals are passed back to the
 * message through OnItemRemoving.
 */
using Aspose.Email;
using Aspose.Email.Mime;
using GalnoRas.Watermark.Common;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Email
{
	[ComVisible(false)]
	public class EmailEmbeddedObjectCollection : RemoveOnlyListBase<EmailEmbeddedObject>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly EmailContent _owner;

		internal EmailEmbeddedObjectCollection(EmailContent owner)
		{
			_owner = owner;
			AddLinkedResources(owner.GetMailMessage().LinkedResources);
			foreach (AlternateView alternateView in owner.GetMailMessage().AlternateViews)
				AddLinkedResources(alternateView.LinkedResources);
		}

		public void Add(byte[] fileContent, string name)
		{
			EvaluationLimits.ValidatePartChange();
			ArgumentGuard2.RequireNotNullOrEmpty("name", name);

			// The new resource reads from this stream, so it goes to the owner through
			// AddDisposable rather than being closed here. A null fileContent makes the
			// MemoryStream constructor throw.
			var stream = new MemoryStream(fileContent);
			_owner.AddDisposable(stream);
			var attachment = new LinkedResource(stream, MediaTypeNames.ParseName(name));
			// Only the file-name part of name is kept, e.g. "img/logo.png" becomes "logo.png". The
			// new resource goes to the top-level collection and never to an alternate view.
			attachment.ContentType.Name = Path.GetFileName(name);
			_owner.GetMailMessage().LinkedResources.Add(attachment);
			GetItems().Add(new EmailEmbeddedObject(_owner, attachment));
		}

		internal override void OnItemRemoving(EmailEmbeddedObject item)
		{
			// Tries the top-level resources first, then each alternate view, and stops at the
			// first collection that removes it. If no collection holds the resource, the message
			// is left unchanged.
			if (_owner.GetMailMessage().LinkedResources.Remove(item.GetLinkedResource()))
				return;
			foreach (AlternateView alternateView in _owner.GetMailMessage().AlternateViews)
			{
				if (alternateView.LinkedResources.Remove(item.GetLinkedResource()))
					return;
			}
		}

		private void AddLinkedResources(LinkedResourceCollection resources)
		{
			foreach (LinkedResource linkedResource in resources)
				GetItems().Add(new EmailEmbeddedObject(_owner, linkedResource));
		}
	}
}
