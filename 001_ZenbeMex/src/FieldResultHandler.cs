/*
 * Field processor that, when applied, copies the field's result into the context's result node and
 * always reports Handled, ignoring the saver, pair, values and processing-context arguments.
 */
using System.Collections;

internal sealed class FieldResultHandler : FieldProcessor2
{
    private readonly FieldContext4 context;

    internal FieldResultHandler(TypedPair pair, FieldContext4 context)
        : base(pair)
    {
        this.context = context;
    }

    protected override FieldProcessor2.ResultCode ApplyResult(IDocumentSaver saver, TypedPair pair, IDictionary values, ProcessingContext processingContext)
    {
        context.GetResultNode().SetValue(context.GetField().GetResult());
        return FieldProcessor2.ResultCode.Handled;
    }
}
