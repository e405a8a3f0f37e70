using ZenbeMex.Lists;
/// <summary>
/// Internal structure to hold the list string and its level.
/// </summary>
internal sealed class ListLevelState
    {
    /// <summary>
    /// Indicates the value of list_id.
    /// </summary>
    private readonly int listId;

    /// <summary>
    /// Indicates the value of list_restart_at.
    /// </summary>
    private int indentLevel;

    /// <summary>
    /// Parent list format for a paragraph.
    /// </summary>
    private readonly ZenbeMex.Lists.ListFormat listFormat;

    /// <summary>
    /// Indicates which level of the list the paragraph belongs to.
    /// </summary>
    private readonly int levelNumber;

    /// <summary>
    /// Constructs a structure of list string and its level.
    /// </summary>
    /// <param name="listId">A list_id value.</param>
    /// <param name="indentLevel">A list_restart_at value.</param>
    /// <param name="listFormat">Parent list format for a paragraph.</param>
    /// <param name="levelNumber">Level of the list format.</param>
    internal ListLevelState(int listId, int indentLevel, ZenbeMex.Lists.ListFormat listFormat, int levelNumber) {
        // The list id and level number cannot change after construction. Only the restart value
        // can be updated afterwards.
        this.listId = listId;
        this.SetIndentLevel(indentLevel);
        this.listFormat = listFormat;
        this.levelNumber = levelNumber;
    }

    /// <summary>
    /// Applies the stored value and the list level number to the list format.
    /// </summary>
    internal void ApplyFormat()
    {
        // The restart value is applied before the level number. Both changes go to the same list
        // format object passed to the constructor.
        this.listFormat.SetRestartAt(this.GetIndentLevel());
        this.listFormat.ListLevelNumber = this.levelNumber;
    }

    /// <summary>
    /// Gets the value of list_id.
    /// </summary>
    internal int GetListId()
    {
        return this.listId;
    }

    /// <summary>
    /// Gets or sets the value of list_restart_at.
    /// </summary>
    internal int GetIndentLevel()
    {
        return this.indentLevel;
    }
    internal void SetIndentLevel(int value)
    {
        this.indentLevel = value;
    }
}
