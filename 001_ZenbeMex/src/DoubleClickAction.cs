/// <summary> Specifies how to activate an object when it is double-clicked. </summary>
internal enum DoubleClickAction
{
    /// <summary> Selects the text contained within the object. </summary>
    SelectText = 0,

    /// <summary> Opens the object's editor in another window.</summary>
    EditCode = 1,

    /// <summary> Opens the Properties dialog box.</summary>
    EditProperties = 2,

    /// <summary> Uses the action setting of the parent of the target object.</summary>
    Inherit = 254
}
