/*
 * Each element carries a name, an optional document and a required context, plus a private
 * key/value store for its properties. All three constructors run the private one first, so the
 * context is checked and the store is built before any name or document is set. SetValue,
 * QueueRequest and SetNewId each post an item to the context's report sink. The item is built from
 * the element's current name, so the name must be set before any of these is called.
 */
using System.Collections.Generic;

internal abstract class NamedElement
{
    private readonly Dictionary<string, object> propertiesValue;
    private string id;
    private ValueFormatter doc;
    private ReportBuilder2 editor;

    protected NamedElement(string id, ReportBuilder2 editor)
        : this(editor)
    {
        // A null or empty id is rejected, so elements built this way always have a non-empty name.
        if (string.IsNullOrEmpty(id))
        {
            throw new System.ArgumentException("id");
        }

        this.InitId(id);
    }

    protected NamedElement(ValueFormatter doc, ReportBuilder2 editor, bool isCreation)
        : this(editor)
    {
        if (doc == null)
        {
            throw new System.ArgumentNullException("doc");
        }

        this.InitDoc(doc);
        // When isCreation is false no id is assigned, and GetName returns null until something
        // else sets it.
        if (isCreation)
            this.SetNewId();
    }

    private NamedElement(ReportBuilder2 editor)
    {
        if (editor == null)
        {
            throw new System.ArgumentNullException("editor");
        }

        // This is a virtual call made from the base constructor. An override therefore runs before
        // the derived constructor body and must not rely on derived fields.
        this.propertiesValue = this.CreateValueStore();
        this.InitEditor(editor);
    }

    public string GetName()
    {
        return this.id;
    }

    public ValueFormatter GetDocument()
    {
        return this.doc;
    }

    protected ReportBuilder2 GetContext()
    {
        return this.editor;
    }

    private void InitId(string id)
    {
        this.id = id;
    }

    private void InitDoc(ValueFormatter doc)
    {
        this.doc = doc;
    }

    private void InitEditor(ReportBuilder2 editor)
    {
        this.editor = editor;
    }

    protected virtual Dictionary<string, object> CreateValueStore()
    {
        return new Dictionary<string, object>();
    }

    protected void ClearValues()
    {
        this.propertiesValue.Clear();
    }

    protected void SetValue(string name, object value)
    {
        object oldValue;
        // Setting a value equal to the stored one (by object.Equals) is a no-op with no report. A
        // new key is always reported, even when the value is null.
        if (this.propertiesValue.TryGetValue(name, out oldValue))
        {
            if (object.Equals(oldValue, value))
            {
                return;
            }
        }

        // The change is reported before it is stored. If the sink throws, the store keeps the old
        // value.
        this.GetContext().GetReportSink().AddMember(new ContextualException(this.GetName(), name, value));
        this.propertiesValue[name] = value;
    }

    protected T GetValue<T>(string name)
    {
        if (this.propertiesValue.TryGetValue(name, out var result))
        {
            // A missing key yields default(T). A stored value of another type throws
            // InvalidCastException on the cast.
            return (T)result;
        }
        else
        {
            return default(T);
        }
    }

    protected TEntity CreateChild<TEntity>(
        string id,
        bool isCreation,
        params object[] args)
        where TEntity : NamedElement
    {
        MessageWithArguments elementId = new MessageWithArguments(this.GetName(), id, args);

        // Activator picks the TEntity constructor that accepts these three arguments in this
        // order. If no such constructor exists, it throws MissingMethodException.
        return (TEntity) System.Activator
            .CreateInstance(typeof(TEntity), new object[] {elementId, this.GetContext(), isCreation});
    }

    protected void QueueRequest(string type, params object[] args)
    {
        this.GetContext().GetReportSink().AddMember
            (new MessageWithArguments(this.GetName(), type, args));
    }

    private void SetNewId()
    {
        // The id is assigned before the message is built, so the reported item carries the new
        // unique name.
        this.InitId(this.GetContext().GetPrimary().GetUniqueId());
        this.GetContext().GetReportSink().AddMember(new FormattedErrorMessage(this.GetName(), this.GetDocument()));
    }
}
