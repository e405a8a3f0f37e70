/*
 * Resolves a Field within its parent, or acts on a FieldKey with or without a context.
 */
using ZenbeMex.Fields;

internal interface IFieldResolver2
{
    ResolvedField Resolve(Field field, Field parentField);

    void Resolve(FieldKey key, FieldContext5 context);

    bool Resolve(FieldKey key);
}
