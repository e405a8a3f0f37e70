/*
 * Mutable holder for section settings, tied to one luc document fixed at construction. The section
 * starts as a new sem for that document, enabled starts true, the label comes from a string table
 * entry, and options start as a new eez. Each setter replaces its value without any checks.
 */
using ZenbeMex.Fonts;

internal sealed class SectionOptions : wpn
{
    private readonly luc document;
    private sem section;
    private bool enabled = true;
    private string label = StringTable.cgza(1247149746);
    private eez options;

    public SectionOptions(luc document)
    {
        this.document = document;
        this.section = new sem(document);
        this.options = new eez();
    }

    public sem GetSection()
    {
        return this.section;
    }

    public void SetSection(sem value)
    {
        this.section = value;
    }

    public bool IsEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public luc GetDocument()
    {
        return this.document;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public eez GetOptions()
    {
        return this.options;
    }

    public void SetOptions(eez value)
    {
        this.options = value;
    }
}
