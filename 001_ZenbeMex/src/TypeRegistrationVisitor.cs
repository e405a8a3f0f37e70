/*
 * Acts as a serializer whose read step registers the requested type with ErrorReporter3 through
 * the stored resolver and returns null without using the reader.
 */
using System;

internal sealed class TypeRegistrationVisitor : ObjectSerializer
{
    private readonly ITypeResolver mResolver;

    public TypeRegistrationVisitor(ITypeResolver resolver)
    {
        mResolver = resolver;
    }

    public override object ReadValue2(ref ValueReader reader, Type type, SerializationContext context)
    {
        ErrorReporter3.RegisterType(type, mResolver);
        return null;
    }
}
