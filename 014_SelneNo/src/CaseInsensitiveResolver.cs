/// <summary>
/// Resolves an input of kind 35 by looking up its lower-cased text in a table supplied by the
/// subclass. It falls back to the base resolver when the kind differs or no entry matches.
/// </summary>
internal abstract class CaseInsensitiveResolver : ColorSpecBase
{
    protected abstract Registry<ValueBase> GetLookupTable();

    public override ValueBase ResolveByLowerCaseName(Context2 input, ParseContext mainReader)
    {
        if (input.GetKind() == 35)
        {
            var tag = GetLookupTable().Find(input.GetText().ToLowerInvariant());
            if (tag != null)
            {
                return tag;
            }
        }

        return base.ResolveByLowerCaseName(input, mainReader);
    }
}
