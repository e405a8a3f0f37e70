/*
 * Loads a Notes mail storage document for viewing and reports its pages, item count and
 * attachments. ViewDocument must run before CreateQuery, because CreateQuery reads the item limit,
 * address filter and text filter from the stored options. LoadDocument sets the document and
 * builds the MailStorageRenderer, which page counting, view info and attachment listing all query.
 * Every page is reported as 612 by 792, and attachments are listed per message with names numbered
 * from zero.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

internal sealed class MailViewHandler : DocumentLoader7<NotesMessageSource>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private MailStorageOptions options;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private MailStorageRenderer processor;

		private MailStorageOptions GetOptions()
		{
			return this.options;
		}

		private void SetOptions(MailStorageOptions a)
		{
			this.options = a;
		}

		public MailStorageRenderer GetProcessor()
		{
			return this.processor;
		}

		private void SetProcessor(MailStorageRenderer a)
		{
			this.processor = a;
		}

		protected override ViewInfo CreateViewInfo(CancellationToken A_0)
		{
			// Cancellation is checked before any pages are built or items counted.
			CancellationHelper.cadh(A_0, base.GetLogger());
			List<Page> a = this.CreatePages();
			IndexRange a2 = this.CreateQuery();
			int page_count = this.GetProcessor().GetItemCount(a2, A_0);
			return new LotusNotesViewInfo(this.FileType(), a, page_count);
		}

		/// <summary>
		/// Maps options onto the query: MaxItems goes to Priority, AddressFilter to Title and
		/// TextFilter to Label.
		/// </summary>
		public IndexRange CreateQuery()
		{
			IndexRange obj = new IndexRange();
			IndexRange obj2 = obj;
			int maxItems = this.GetOptions().MaxItems;
			obj2.Priority = maxItems;
			obj.Title(this.GetOptions().AddressFilter);
			obj.Label(this.GetOptions().TextFilter);
			return obj;
		}

		public override void ViewDocument(BaseViewOptions A_0)
		{
			this.SetOptions(A_0.MailStorageOptions);
		}

		private List<Page> CreatePages()
		{
			List<Page> list = new List<Page>();
			// Pages are numbered from 1, and PageCount() is evaluated on every pass of the loop.
			for (int i = 1; i <= this.PageCount(); i++)
			{
				list.Add(new Page(i, true, 612, 792));
			}
			return list;
		}

		protected override int __na2a5b52421fcb46f0bbadd58()
		{
			// Once loaded, the count here is 1. Otherwise the renderer counts pages for the
			// current query.
			if (this.IsLoaded())
			{
				return 1;
			}
			IndexRange o = this.CreateQuery();
			return this.GetProcessor().GetPageCount(o);
		}

		public override List<Attachment> GetAttachments(CancellationToken A_0)
		{
			this.GetLogger().Trace("Reading messages attachments.");
			List<Attachment> list = new List<Attachment>();
			int num = 1;
			// Cancellation is checked before each message, so a cancel takes effect between
			// messages. The 1-based counter appears only in the trace text.
			foreach (Aspose.Email.MailMessage item in this.GetProcessor().GetAllMessages())
			{
				CancellationHelper.cadh(A_0, this.GetLogger());
				this.GetLogger().Trace($"Reading message {num}.");
				list.AddRange(this.GetMessageAttachments(item));
				num++;
			}
			return list;
		}

		private List<Attachment> GetMessageAttachments(Aspose.Email.MailMessage A_0)
		{
			List<Attachment> list = new List<Attachment>();
			int num = 0;
			foreach (Aspose.Email.Attachment attachment in A_0.Attachments)
			{
				// Names come from a counter that restarts at 0 for each message and serve as both
				// name arguments, with the message ID and a final 0. Two attachments give 0.msg
				// and 1.msg.
				string text = $"{num}.msg";
				Attachment item = new Attachment(A_0.MessageId, text, text, 0L);
				list.Add(item);
				num++;
			}
			return list;
		}

		protected override void LoadDocument(LoadOptions A_0, BaseViewOptions A_1, CancellationToken A_2)
		{
			try
			{
				if (UnitScale.Points.Validate() && (((150 << 18 | 14) ^ 5) & NativeInvoker.InvokeInt(typeof(LoadOptions).FullName)) << 2 != 4194348)
				{
					this.SetDocument(new NotesMessageSource(new Aspose.Email.Storage.Nsf.NotesStorageFacility(Stream.Null)));
					return;
				}
				this.SetDocument(new NotesMessageSource(old.LoadNotesStorage(new InnerStreamWrapper(base.GetDocumentStream()), LicenseLoader2.HasBaseLicense(), LicenseLoader2.GetLicenseName())));
				// The renderer is created after SetDocument, because it takes the loaded document
				// through GetDocument.
				this.SetProcessor(new MailStorageRenderer(this.GetDocument(), A_0, base.GetLogger()));
			}
			catch (Aspose.Email.AsposeException)
			{
				// Any Aspose.Email exception during loading is rethrown as a viewer exception
				// carrying the corrupted-file message, without the original exception.
				throw new GalnoRasViewerException(ErrorMessages.FileCorrupted());
			}
		}
	}
