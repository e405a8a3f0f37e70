using System.Text;

/// <summary>
/// Function call expression made of a function name and its arguments.
/// </summary>
internal sealed class FunctionExpression
    : CodedValue {
    private readonly string _functionName;
    private readonly CodedValue[] _pltArgs;

    public FunctionExpression(string functionName, params CodedValue[] pltArgs)
        : base(3) {
        _functionName = functionName;
        _pltArgs = pltArgs;
    }

    /// <summary>
    /// Gets function name.
    /// </summary>
    /// <value>
    /// Function name.
    /// </value>
    public string GetName() {
        return _functionName;
    }

    /// <summary>
    /// Gets function parameters.
    /// </summary>
    /// <value>
    /// function parameters.
    /// </value>
    public CodedValue[] GetArguments() {
        return _pltArgs;
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override string BuildName() {
        var result = new StringBuilder();
        result.Append(_functionName).Append('(');
        // Arguments are joined with a separator between them, so an empty list gives "name()" and
        // one argument has no separator.
        if (_pltArgs.Length > 0) {
            result.Append(_pltArgs[0].BuildName());
            for (var i = 1; i < _pltArgs.Length; i++) {
                result.Append(ResourceStrings2.GetString(-923333588)).Append(_pltArgs[i].BuildName());
            }
        }

        result.Append(')');
        return result.ToString();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override void SetName(string value) {
        throw new CodedException((ushort)9);
    }

    /// <summary>
    /// Equality compares only the function name; two calls with different arguments are equal.
    /// </summary>
    protected override bool IsEqualTo(CodedValue value) {
        var other = value as FunctionExpression;
        if (other == null) {
            return false;
        }

        if (ReferenceEquals(this, other)) {
            return true;
        }

        // Throws if this instance was built with a null name.
        return _functionName.Equals(other._functionName);
    }
}
