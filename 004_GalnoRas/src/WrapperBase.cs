/*
 * Wraps a DocumentNode of type T0 and an optional parent IMailExporter, forwarding exporter,
 * output mode and message access to that parent. Content is a new T0, the result of the parent's
 * ExportTo on a new T0, or an instance passed in. Only the constructors taking content create the
 * children list.
 */
using System;
using System.Collections.Generic;

internal abstract class WrapperBase<T0> : IMailExporter where T0 : DocumentNode, new()
{
    protected readonly T0 content;
    protected readonly IMailExporter parent;
    protected readonly System.Collections.Generic.List<IMailExporter> children;

    protected WrapperBase()
    {
        this.content = new T0();
    }

    protected WrapperBase(IMailExporter parent)
    {
        this.parent = parent;
        // The parent's export result is cast back to T0, so a result of another type throws
        // InvalidCastException.
        this.content = (T0)(object)parent.ExportTo(new T0());
    }

    protected WrapperBase(T0 content)
    {
        this.content = content;
        this.children = new System.Collections.Generic.List<IMailExporter>();
    }

    protected WrapperBase(T0 content, IMailExporter parent) : this(content)
    {
        this.parent = parent;
        this.children = new System.Collections.Generic.List<IMailExporter>();
    }

    internal virtual CssClassList3 GetClassList()
    {
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual CssTextCollection Exporter()
    {
        // These forwarders need a parent; wrappers built without one throw NullReferenceException
        // here.
        return this.parent.Exporter();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual GalnoRas.Editor.Options.MailMessageOutput OutputMode()
    {
        return this.parent.OutputMode();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual Aspose.Email.MailMessage Message()
    {
        return this.parent.Message();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual void SetMessage(Aspose.Email.MailMessage message)
    {
        this.parent.SetMessage(message);
    }

    protected System.Boolean IsFormat(GalnoRas.Editor.Options.MailMessageOutput format)
    {
        System.Boolean result = false;
        if (this.OutputMode().GetType() != format.GetType())
            return result;
        // Format 0 must match the mode exactly; any other format matches when it shares at least
        // one bit with the mode, e.g. mode 3 with format 2.
        if ((int)format == 0)
        {
            return this.OutputMode() == format;
        }
        else
        {
            return (this.OutputMode() & format) != 0;
        }
    }
}
