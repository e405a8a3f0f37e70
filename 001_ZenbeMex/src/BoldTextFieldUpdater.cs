/*
 * Appends the stored text in bold at the End position reached from d(), writing it through a
 * DocumentBuilder inside a using scope opened by ba().
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class BoldTextFieldUpdater : Iga
{
    private readonly string text;

    internal BoldTextFieldUpdater(ZenbeMex.Fields.Field field, string text) : base(field)
    {
        this.text = text;
    }

    internal override void Iga1RIb()
    {
        using (this.d().a.ba())
        {
            ZenbeMex.DocumentBuilder bc = new ZenbeMex.DocumentBuilder(this.c());
            bc.MoveTo(this.d().End);
            bc.Bold = true;
            bc.Write(this.text);
        }
    }
}
