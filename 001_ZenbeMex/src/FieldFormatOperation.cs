/*
 * Replaces a field's result through an updater chosen at execution time from a reader pair, then
 * calls GetField().fewr().chir(). The constructors reduce string expressions and FieldResult
 * values to an IReaderPair wrapped in ShapeWrapper, and they default the format flag to true.
 * breakMode keeps its default value unless the BreakMode overload is used.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Lists;
using ZenbeMex.Saving;
using System.Drawing.Drawing2D;

internal sealed class FieldFormatOperation : FieldCommandBase
{
    private readonly IReaderPair readerPair;

    private readonly bool applyFormat;

    private readonly BreakMode breakMode;

    internal FieldFormatOperation(Field field, string expression)
        : this(field, expression, true)
    {
    }

    internal FieldFormatOperation(Field field, string expression, bool format)
        : this(field, (expression != null) ? new ShapeWrapper(new NamedFieldEvaluator(expression)) : null, format)
    {
    }

    internal FieldFormatOperation(Field field, FieldResult result)
        : this(field, result, true)
    {
    }

    internal FieldFormatOperation(Field field, FieldResult result, bool format)
        : this(field, (IReaderPair)((result != null) ? new ShapeWrapper(result) : null), format)
    {
    }

    internal FieldFormatOperation(Field field, IReaderPair pair)
        : this(field, pair, true)
    {
    }

    /// <summary>
    /// The chained constructor sets format to true, and breakMode is assigned only after that
    /// chaining.
    /// </summary>
    internal FieldFormatOperation(Field field, string expression, BreakMode mode)
        : this(field, expression)
    {
        breakMode = mode;
    }

    internal FieldFormatOperation(Field field, IReaderPair pair, bool format)
        : base(field)
    {
        readerPair = pair;
        applyFormat = format;
    }

    internal override void Execute()
    {
        CreateUpdater().Update();
        GetField().fewr().chir();
    }

    private FieldUpdateBase CreateUpdater()
    {
        if (readerPair != null)
        {
            FieldResult result = readerPair.GetReader();
            string text = result.Expression();
            // A null expression and a missing reader pair both end in replacing the result with an
            // empty string.
            if (text == null)
            {
                return new FieldReplacer(GetField(), string.Empty);
            }

            FieldFormat format = new FieldFormat(text);
            // When applyFormat is false, ffck is not called and format keeps the text. When ffck
            // is called, its out value replaces format even if it returns false, and a null writer
            // range then passes on that value.
            bool formatted = applyFormat && GetField().Format.ffck(result, out format);
            NodeRange range = readerPair.GetWriter();
            // A formatted result, or a missing writer range, yields a plain FieldReplacer. Only an
            // unformatted result with a range goes to CompositeFieldOperation.
            if (range == null || formatted)
            {
                return new FieldReplacer(GetField(), format, breakMode);
            }

            return new CompositeFieldOperation(GetField(), range);
        }

        return new FieldReplacer(GetField(), string.Empty);
    }
}
