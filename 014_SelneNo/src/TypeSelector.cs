using System;

/// <summary>
/// Represents an element and namespace selector.
/// </summary>
internal sealed class TypeSelector : NamePairBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TypeSelector"/> class.
    /// </summary>
    /// <param name="prefix">The namespace prefix of selector.</param>
    /// <param name="variableName">The element node selector.</param>
    public TypeSelector(string prefix, string variableName) : base(prefix, variableName)
    {
    }

    /// <summary>
    /// Gets the specificity of type element selector.
    /// </summary>
    public override int GetStart() { return 0x4; }

    /// <summary>
    /// Gets selector's qualified name value.
    /// </summary>
    public override string GetText()
    {
        return this.GetFirstValue() != null ? string.Format("{0}|{1}", this.GetFirstValue(), this.GetSecondValue()) : this.GetSecondValue();
    }

    /// <summary>
    /// Gets the length of the selector.
    /// </summary>
    public override int GetLength() { return 1; }

    /// <summary>
    /// Determines whether a node fits the selector. 
    /// </summary>
    /// <param name="node">The node for testament.</param>
    /// <param name="relativeTo">Relative node. For example, document or documentFragment.</param>
    /// <returns><c>true</c> if node fits filter conditions; otherwise <c>false</c>.</returns>
    public override bool Matches(IScopedConfig node, string relativeTo)
    {
        if (node == null)
        {
            return false;
        }

        if (this.GetFirstValue() != null)
        {
            if (this.GetFirstValue().Length == 0)
            {
                return string.IsNullOrEmpty(node.GetTitle());
            } 
            
            if (this.GetFirstValue() == "*")
            {
                return node.GetPrefix().Equals(this.GetSecondValue(), StringComparison.InvariantCultureIgnoreCase);
            }
            else
            {
                if (this.GetContext() != null && this.GetContext().bbhc() != null)
                {
                    var nm = this.GetContext().bbhc().atqb().LookupNamespace(this.GetFirstValue());
                    if (nm != null && nm.Equals(node.GetTitle()))
                    {
                        return node.GetPrefix().Equals(this.GetSecondValue(), StringComparison.InvariantCultureIgnoreCase);
                    }
                }
            }
            return false;
        }

        return (node.GetNamespace() != null ? node.GetPrefix() : node.GetName()).Equals(this.GetSecondValue(), StringComparison.InvariantCultureIgnoreCase);
    }
}
