/*
 * Validates a signed document model and runs a query against it. The model comes from the options'
 * context, which must hold a SignedModelHolder. The query result is computed first, but it is
 * returned only after the key usage, issuer, settings, visitor and field-name steps and the final
 * signature verification have all run without throwing.
 */
using System;

/// <summary>
/// Runs a query and validates the signatures of the document model it refers to.
/// </summary>
internal sealed class AttributeResolver
{
    public AttributeResolver()
    {
    }

    public QueryResult ResolveAttribute(QueryRequest request, SecurityOptions options)
    {
        SignedModelHolder holder = options.GetContext() as SignedModelHolder;
        if (holder == null)
        {
            // Fails fast when the context is missing or of another type, because every later step
            // needs the model.
            throw new ArgumentException(StringTable.GetString(1246126969) + typeof(SignedModelHolder).FullName, StringTable.GetString(1246126155));
        }

        DocumentModel2 model = holder.GetModel();
        QueryRequest recipients = NodeValidator.CollectRecipients(model, options);
        QueryResult result = NodeValidator.RunQuery(request, options);
        // The key-usage and issuer checks use only the first source, so the request must supply at
        // least one; signature verification later receives the whole source list.
        ByteSource3 source = request.GetSources()[0];
        NodeValidator.ValidateKeyUsage(source, options);
        NodeValidator.ValidateIssuer(source, options);
        NodeValidator.AssignSettings(model, options);
        NodeValidator.ApplyVisitors(model, request, recipients, options);
        NodeValidator.ValidateFieldNames(model, options);

        DateTime validationTime;
        try
        {
            // Any failure while deriving the validation time is rethrown as a ValidationException,
            // with the original exception as its inner exception.
            validationTime = ObjectConverter.ToDateTime(options, (QueryRequest) null, -1);
        }
        catch (Exception ex)
        {
            throw new ValidationException(StringTable.GetString(1246126144), ex);
        }
        NodeValidator.VerifySignatures(model, options, source, validationTime, request.GetSources());

        return result;
    }
}
