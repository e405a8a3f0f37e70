/*
 * Tracks one field together with a list of node entries, each carrying a check state and a type
 * name, plus a direction flag.
 */
using System.Collections.Generic;
using ZenbeMex.Fields;

internal sealed partial class FieldNodeTracker
{
    private readonly Field m_Field;
    private readonly List<NodeEntry> m_PropertyToCheck = new List<NodeEntry>();

    /// <summary>
    /// Starts true for every new tracker.
    /// </summary>
    private bool m_CheckDownwards = true;

    internal FieldNodeTracker(Field field)
    {
        m_Field = field;
        Initialize();
    }

    private sealed partial class NodeEntry
    {
        private readonly ZenbeMex.Node m_FieldNode;
        private PropertyState m_State;
        private readonly string m_TypeName;

        internal NodeEntry(ZenbeMex.Node fieldNode)
        {
            m_FieldNode = fieldNode;
            // Every entry begins Unchecked.
            SetState(PropertyState.Unchecked);
            // The cast throws InvalidCastException if the node does not implement INamed2.
            m_TypeName = ((INamed2)fieldNode).Name;
        }
    }
}
