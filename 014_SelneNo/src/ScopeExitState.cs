using Newtonsoft.Json;
using System;
using System.Collections.Generic;

/// <summary>
/// Represents a class for managing the exiting scope flag and operators to exit.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class ScopeExitState
{
    /// <summary>
    /// Used as a set of operator names. The bool values are always false and only key presence is
    /// tested.
    /// </summary>
    [JsonProperty]
    private Dictionary<string, bool> operatorsToExit;

    [JsonProperty]
    private bool quitExecution;
    /// <summary>
    /// This field is not serialized itself; its value reaches JSON through the IsExitingScope
    /// property.
    /// </summary>
    private bool _isExitingScope;


    [JsonConstructor]
    public ScopeExitState()
    {
        this.operatorsToExit = new Dictionary<string, bool>();
    }


    /// <summary>
    /// These are the operators that stop a scope after ExitWithDefaultOperators. The names must be
    /// distinct, because Dictionary.Add throws on a duplicate key.
    /// </summary>
    private static readonly IEnumerable<string> OperatorsToExit = new List<string>
    {
        StringDecoder.DecodeString(312481086),
        StringDecoder.DecodeString(312561416),
        StringDecoder.DecodeString(312958297),
        StringDecoder.DecodeString(312695798),
        StringDecoder.DecodeString(312948579),
};
    [JsonProperty]
    public bool IsExitingScope { 
        get => _isExitingScope;
        private set => _isExitingScope = value;
    }

    /// <summary>
    /// Marks the flag to exit the scope based on a predefined list of operators. 
    /// </summary>
    public void ExitWithDefaultOperators()
    {
        // Clearing first keeps Add from throwing on names that are already present, and drops
        // operators left from an earlier exit.
        operatorsToExit.Clear();

        CollectionHelpers.ForEachItem(OperatorsToExit, AddOperatorExit);

        IsExitingScope = true;
    }
    /// <summary>
    /// Marks the flag to exit the scope based on a single predefined operator. 
    /// </summary>
    public void ExitWithOperator()
    {
        operatorsToExit.Clear();
        operatorsToExit.Add(StringDecoder.DecodeString(312946566), false);
        IsExitingScope = true;
    }


    /// <summary>
    /// Determines whether the current operation has been flagged to exit the scope due to that single predefined operator.
    /// </summary>
    /// <returns> True if the operation is flagged to exit the scope due to that operator; otherwise, false. </returns>
    public bool IsExitingOnOperator()
    {
        if (!IsExitingScope) return false;
        return operatorsToExit.ContainsKey(StringDecoder.DecodeString(312946566));
    }


    /// <summary>
    /// Marks the current execution to quit without clearing the operator list.
    /// </summary>
    public void QuitExecution()
    {
        // Nothing in this class resets quitExecution, not even ResetExiting. Once it is set,
        // ShouldStop returns false for every operator.
        quitExecution = true;
        IsExitingScope = true;
    }


    /// <summary>
    /// Resets the exit flags and clears the operators to exit.
    /// </summary>
    public void ResetExiting()
    {
        operatorsToExit.Clear();
        IsExitingScope= false;
    }


    /// <summary>
    /// Determines whether the specified object is flagged to exit the scope, along with any associated operator.
    /// </summary>
    /// <param name="op"> The object to check for exit flag and operator.</param>
    /// <returns>True if the object is flagged to exit the scope along with the specified operator; otherwise, false.</returns>
    /// <exception cref="ArgumentNullException"> Thrown when the <paramref name="op"/> parameter is null.</exception>
    public bool ShouldStop(object op)
    {

        // A null argument is rejected before any flag is checked.
        if (op == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312950390));
        }
        if (quitExecution)
        {
            return false;
        }
        // A NamedCommand is matched by Name and an OverloadSet by OperatorName. Any other object
        // never stops the scope.
        if (op is NamedCommand command)
        {
            if (command != null)
            {
                if (operatorsToExit.ContainsKey(command.Name))
                {
                    return true;
                }
            }
        }

        if (op is OverloadSet overloadSet)
        {
            if (overloadSet != null)
            {
                if (operatorsToExit.ContainsKey(overloadSet.OperatorName))
                {
                    return true;
                }
            }
        }


        return false;
    }


    private void AddOperatorExit(string opName)
    {
        operatorsToExit.Add(opName, false);
    }
}
