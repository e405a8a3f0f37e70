/*
 * Disposable source that enumerates Aspose.Email MailMessage objects.
 */
using System;
using System.Collections.Generic;
using Aspose.Email;

internal interface IMailSource : IDisposable
{
    IEnumerable<MailMessage> GetMessages();
}
