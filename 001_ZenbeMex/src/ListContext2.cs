/*
 * Holds mutable list-numbering state: the current list, a restart flag, and two fixed per-level
 * arrays that are returned by reference, so callers fill them in place.
 */
using ZenbeMex.Lists;

/// <summary>
/// Implements number list state.
/// </summary>
internal sealed class ListContext2 : TextBoxSettings
{
    private List currentList;

    private readonly string[] levelNames;

    private readonly rec[] levelItems;

    private bool restartNumbering;

    internal ListContext2() {
        // Ten slots per array, so valid level indexes run from 0 to 9.
        levelNames = new string[10];
        levelItems = new rec[10];
    }

    internal List GetCurrentList() {
        return currentList;
    }

    internal void SetCurrentList(List list) {
        currentList = list;
    }

    internal string[] GetLevelNames() {
        return levelNames;
    }

    internal rec[] GetLevelItems() {
        return levelItems;
    }

    internal bool GetRestartNumbering() {
        return restartNumbering;
    }

    internal void SetRestartNumbering(bool value) {
        restartNumbering = value;
    }
}
