using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;

namespace ZenviNor.FileFormats.Cad.CadObjects.Assoc;

/// <summary>
/// Represents an AcDbAssocVariable object - a variable used in associative operations.
/// </summary>
[ComVisibleAttribute(false)]
public class CadAcDbAssocVariable : CadAcDbAssocAction
{
    /// <summary>
    /// The remaining string fields stay null until set; nothing here validates or trims them.
    /// </summary>
    private int variableClassVersion;

    private string variableName;

    private string variableValue;

    private string expression;

    private string evaluatorId;

    private string description;

    private AssocEvaluatedVariant dependentOnObjectValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="CadAcDbAssocVariable"/> class.
    /// </summary>
    public CadAcDbAssocVariable()
    {
        // Sets the type name in the constructor so that every instance, including one built before
        // any fields are filled, already reports itself as an associative variable object.
        SetObjectTypeName(CadObjectTypeName.ACDBASSOCVARIABLE);
        // Starts with an empty variant rather than null, so code reading DependentOnObjectValue on
        // a fresh instance gets an object; the setter still accepts null.
        DependentOnObjectValue = new AssocEvaluatedVariant();
    }

    /// <summary>
    /// Gets or sets the variable class version.
    /// </summary>
    public int VariableClassVersion
    {
        get { return variableClassVersion; }
        set { variableClassVersion = value; }
    }

    /// <summary>
    /// Gets or sets the variable name.
    /// </summary>
    public string VariableName
    {
        get { return variableName; }
        set { variableName = value; }
    }

    /// <summary>
    /// Gets or sets the variable value as a string.
    /// </summary>
    public string VariableValue
    {
        get { return variableValue; }
        set { variableValue = value; }
    }

    /// <summary>
    /// Gets or sets the variable expression (formula).
    /// </summary>
    public string Expression
    {
        get { return expression; }
        set { expression = value; }
    }

    /// <summary>
    /// Gets or sets the evaluator ID.
    /// </summary>
    public string EvaluatorId
    {
        get { return evaluatorId; }
        set { evaluatorId = value; }
    }

    /// <summary>
    /// Gets or sets the variable description.
    /// </summary>
    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    /// <summary>
    /// Gets or sets the dependent-on object value.
    /// </summary>
    public AssocEvaluatedVariant DependentOnObjectValue
    {
        get { return dependentOnObjectValue; }
        set { dependentOnObjectValue = value; }
    }

    /// <summary>
    /// Dispatches to the visitor's overload for this exact type, so the visitor can handle
    /// variable-specific fields rather than only the base action members.
    /// </summary>
    internal override void Accept(ICadEntityVisitor util)
    {
        util.Visit(this);
    }
}
