using System.Text;

/// <summary>
/// Parameter that holds its value as a binary payload.
/// </summary>
internal sealed class TextFieldKind : ElementSource2
{
    /// <summary>
    /// Gets parameter type
    /// </summary>
    internal override NodeKind6 GetElement()
    {
        return NodeKind6.Binary;
    }

    #region Instance Methods

    /// <summary>
    /// Returns string representation of the parameter value
    /// </summary>
    /// <returns>String representation of the parameter value</returns>
    internal string ReadText()
    {
        // The payload is always decoded as UTF-8, whatever encoding it was written with.
        Encoding encoding = Encoding.UTF8;
        return encoding.GetString(GetPayload());
    }
        
    #endregion
}
