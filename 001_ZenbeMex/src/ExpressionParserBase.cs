/*
 * Base for expression parsers that keeps the shared parse state: named types, variables and
 * functions, a stack of frames, a text buffer, and the current token and evaluator. It also holds
 * a character reader with its current character and end, literal and strict flags. Subclasses
 * supply token matching, create scopes, frames and writers, and reset their own state.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal abstract partial class ExpressionParserBase : IRecordBinder
{
    private Dictionary<string, Type> _types;
    private Dictionary<string, EvaluatorHandle> _variables;
    private Dictionary<string, EvaluatorHandle> _functions;
    private Stack<StreamPair> _frames;
    private StringBuilder _buffer;
    private ResultToken _token;
    private EvaluatorHandle _current;
    private ICharReader _reader;
    private char _currentChar;
    private bool _endReached;
    private bool _inLiteral;
    private bool _strict;
    private IExpressionFactory _factory = ExpressionFactory.Instance;

    protected abstract bool TryMatchToken(string token);

    protected abstract IDataNode CreateScope();

    protected abstract StreamPair CreateFrame();

    protected abstract FieldContext4 CreateWriter();

    protected abstract void Reset2();

    private sealed class ParserStateSnapshot
    {
        private readonly Dictionary<string, Type> _types;
        private readonly Dictionary<string, EvaluatorHandle> _variables;
        private readonly Dictionary<string, EvaluatorHandle> _functions;
        private readonly Stack<StreamPair> _frames;
        private readonly EvaluatorHandle _current;
        private readonly bool _flag;
        private readonly object _state;

        internal ParserStateSnapshot(
            Dictionary<string, Type> types,
            Dictionary<string, EvaluatorHandle> variables,
            Dictionary<string, EvaluatorHandle> functions,
            Stack<StreamPair> frames,
            EvaluatorHandle current,
            bool flag,
            object state)
        {
            _types = types;
            // Variables, functions and the frame stack are copied, so later changes to the
            // parser's collections leave the snapshot unchanged. The types dictionary is kept by
            // reference, so later edits to it show through. The entries themselves are shared, not
            // copied.
            _variables = new Dictionary<string, EvaluatorHandle>(variables);
            _functions = new Dictionary<string, EvaluatorHandle>(functions);
            _frames = new Stack<StreamPair>(frames);
            _current = current;
            _flag = flag;
            _state = state;
        }
    }

    private sealed class ParseException : ApplicationException
    {
    }

    private sealed partial class TokenComparer : IComparer<ListItemRecord>
    {
    }
}
