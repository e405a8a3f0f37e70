/*
 * Stores a text for each given field state, keyed by its field start, and later replaces each
 * stored field in the document with that text. RegisterFields must run before each RestoreFields,
 * because RestoreFields walks the stored entries and then sets them to null when it is done.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using System;
using System.Collections.Generic;


internal sealed partial class FieldResultUpdater : INodeObserver
{
    internal FieldResultUpdater(Document doc)
    {
        this.mDocument = doc;
    }

    /// <summary>
    /// Stores the state text of each specified field, keyed by its field start.
    /// </summary>
    internal void RegisterFields(IList<dwi> customFieldStates)
    {
        // The map is recreated on each call, so registering again drops earlier entries; a field
        // start that appears twice keeps the last state.
        this.mEntries = new Dictionary<Node, FieldEntry>(customFieldStates.Count);

        foreach (dwi state in customFieldStates)
        {
            FieldEntry stateData = new FieldEntry(state.avne());
            stateData.clhc().Add(state.avnd());
            this.mEntries[state.avnd()] = stateData;
        }
    }

    /// <summary>
    /// Replaces the registered fields with their stored text.
    /// </summary>
    internal void RestoreFields()
    {
        DocumentBuilder builder = new DocumentBuilder(this.mDocument);
        foreach (FieldEntry stateData in this.mEntries.Values)
        {
            foreach (FieldStart fieldStart in stateData.clhc())
            {
                // Field starts for which fhgq() is true are skipped and keep their field.
                if (fieldStart.fhgq())
                    continue;
                Field field = fieldStart.GetField();
                // The text is written at the field's position before the field is removed, so the
                // text takes the field's place.
                builder.MoveToField(field, false);
                builder.Write(stateData.clhb());
                field.Remove();
            }
        }
        this.mEntries = null;
    }

    private Dictionary<Node, FieldEntry> mEntries;

    [ZenbeMex.XAttr.xzi]
    private readonly Document mDocument;

    private sealed partial class FieldEntry
    {
        internal FieldEntry(string stateData)
        {
            this.mStateData = stateData;
            this.mFieldStarts = new List<FieldStart>();
        }

        private readonly string mStateData;
        private readonly List<FieldStart> mFieldStarts;
    }
}
