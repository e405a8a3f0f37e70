/*
 * Tries field.Format.c on the field's result text: on success it runs hia.c with the formatted
 * value, otherwise it calls dda1RIa on Format.m().ada1RIb() when that is not null, and field.a.F()
 * runs in both cases.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FormattedFieldHandler : Iga
{
    internal FormattedFieldHandler(Field field)
        : base(field)
    {
    }

    internal override void Iga1RIb()
    {
        var field = base.d();
        var text = new Gea(field.Result);
        if (field.Format.c(text, out var formatted))
        {
            new hia(field, formatted).c();
        }
        else
        {
            var ada = field.Format.m();
            var dda = ada.ada1RIb();
            dda?.dda1RIa(field.R(Wea.a));
        }
        field.a.F();
    }
}
