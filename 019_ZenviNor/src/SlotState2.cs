/*
 * Holds a flag, a primary and a secondary configuration set, and a keyed table from which either
 * set can be selected. A key not in the table selects null.
 */
using System.Collections.Generic;

sealed class SlotState2
{
    bool flag;
    ConfigurationSet primary;
    ConfigurationSet secondary;
    readonly Dictionary<int, ConfigurationSet> slots = new Dictionary<int, ConfigurationSet>();
    internal SlotState2() { SetPrimary(null); SetSecondary(null); }
    /// <summary>
    /// The copy shares the other instance's sets and flag but starts with its own empty slot table.
    /// </summary>
    internal SlotState2(SlotState2 other) { SetSecondary(other.GetSecondary()); SetPrimary(other.GetPrimary()); SetFlag(other.GetFlag()); }
    internal bool GetFlag() { return flag; }
    internal void SetFlag(bool value) { flag = value; }
    internal ConfigurationSet GetPrimary() { return primary; }
    internal void SetPrimary(ConfigurationSet value) { primary = value; }
    internal ConfigurationSet GetSecondary() { return secondary; }
    internal void SetSecondary(ConfigurationSet value) { secondary = value; }
    internal void SelectPrimary(int key) { SetPrimary(slots.ContainsKey(key) ? slots[key] : null); }
    internal void SelectSecondary(int key) { SetSecondary(slots.ContainsKey(key) ? slots[key] : null); }
}
