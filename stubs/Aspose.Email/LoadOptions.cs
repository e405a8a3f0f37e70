// Stands in for the e-mail library's load options: they name the format a message stream is read as.
namespace Aspose.Email
{
    public abstract class LoadOptions
    {
        internal abstract MailFormat Format { get; }
    }

    public class MsgLoadOptions : LoadOptions
    {
        internal override MailFormat Format { get { return MailFormat.Msg; } }
    }

    public class EmlLoadOptions : LoadOptions
    {
        internal override MailFormat Format { get { return MailFormat.Eml; } }
    }

    public class EmlxLoadOptions : LoadOptions
    {
        internal override MailFormat Format { get { return MailFormat.Emlx; } }
    }

    internal enum MailFormat
    {
        Eml,
        Emlx,
        Msg,
    }
}
