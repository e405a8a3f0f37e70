/*
 * Base class for archive documents of MailMessage items, reporting Version 1.
 */
using System;
using Aspose.Email;

internal abstract class MailMessageSourceBase : ArchiveDocumentBase<MailMessage>
{
	public override int Version
	{
		get
		{
			return 1;
		}
	}
}
