/// <summary>
/// Handles two value codes before the base reader: 12 gives the shared empty value, 35 looks the
/// name up in the subclass registry.
/// </summary>
internal abstract class ObjectValueReader : ValueCodeReader
{
    public abstract Registry<ValueBase> GetRegistry();

    public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
    {
        short code = context.GetCode();
        if (code == 12)
            return ValueCatalog.StandardProperties.Empty;

        if (code == 35)
        {
            ValueBase value = this.GetRegistry().Find(context.GetName());
            // An unregistered name throws whatever CreateFontByName builds.
            if (value == null)
                throw this.CreateFontByName(context.GetName());

            return value;
        }

        return base.CreateExpression(context, parseContext);
    }
}
