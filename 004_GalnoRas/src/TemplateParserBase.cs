using System;
using System.Collections.Generic;
using System.Text;

internal abstract partial class TemplateParserBase : ITemplateEngine
{
    private Dictionary<string, Type> types;
    private Dictionary<string, VariableExpression> variables;
    private Dictionary<string, VariableExpression> globsytaFenbles;
    private Stack<KeyParameterPair> stack;
    private StringBuilder text;
    private AttributeTable attributes;
    private VariableExpression currentVariable;
    private IFlagReader flagReader;
    private char currentChar;
    private bool isActive;
    private bool isCompleted;

    protected abstract bool IsReservedName(string name);

    [MarkerAttribute2(true)]
    protected abstract ResolvableNode CreateSelectorPart();

    [MarkerAttribute2(true)]
    protected abstract KeyParameterPair CreateStackItem();

    [MarkerAttribute2(true)]
    protected abstract ContentPair CreateResult();

    /// <summary>
    /// Holds a copy of the parser state.
    /// </summary>
    private sealed class ParserSnapshot
    {
        private readonly Dictionary<string, Type> types;
        private readonly Dictionary<string, VariableExpression> variables;
        private readonly Dictionary<string, VariableExpression> globsytaFenbles;
        private readonly Stack<KeyParameterPair> stack;
        private readonly VariableExpression currentVariable;
        private readonly bool isActive;
        private readonly object state;

        /// <summary>
        /// The variable maps and the stack are copied, but types, currentVariable and state are
        /// shared with the live parser.
        /// </summary>
        internal ParserSnapshot(Dictionary<string, Type> types, Dictionary<string, VariableExpression> variables, Dictionary<string, VariableExpression> globsytaFenbles, Stack<KeyParameterPair> stack, VariableExpression currentVariable, bool isActive, object state)
        {
            this.types = types;
            this.variables = new Dictionary<string, VariableExpression>(variables);
            this.globsytaFenbles = new Dictionary<string, VariableExpression>(globsytaFenbles);
            // new Stack<T>(stack) pushes items in enumeration order, top first, so the copy's top
            // is the original's bottom.
            this.stack = new Stack<KeyParameterPair>(stack);
            this.currentVariable = currentVariable;
            this.isActive = isActive;
            this.state = state;
        }
    }
}
