/*
 * Gathers fields of one document and calls ffcm on each in order, first calling the document's
 * UpdateListLabels at most once per batch, just before the first field whose type
 * FieldHelper.IsListField accepts. Each static entry point makes a fresh updater for one field,
 * the fields FieldCollector.cjea finds under a node, or those in a range, then runs UpdateFields.
 */
using System.Collections.Generic;
using draderex = ZenbeMex.Fields;
using ZenbeMex;

internal sealed class ListLabelUpdater
{
    private readonly ZenbeMex.Document _document;
    private readonly List<draderex.Field> _fields;
    /// <summary>
    /// Set after the first list-label refresh so later list fields in the same batch skip it.
    /// </summary>
    private bool _listLabelsUpdated;
    private ListLabelUpdater(ZenbeMex.Document document)
    {
        _document = document;
        _fields = new List<draderex.Field>();
	}
    internal static void UpdateField(draderex.Field node)
    {
        ListLabelUpdater aobj = new ListLabelUpdater(node.ffcy());
        aobj.AddField(node);
        aobj.UpdateFields();
	}
    internal static void UpdateFieldsIn(Node node)
    {
        ListLabelUpdater aobj = new ListLabelUpdater(node.fhfu());
        foreach (draderex.Field i in FieldCollector.cjea(node))
        {
            aobj.AddField(i);
        }
        aobj.UpdateFields();
	}

    internal static void UpdateFieldsIn(NodeRange range)
    {
        ListLabelUpdater aobj = new ListLabelUpdater(range.GetDocument().fhfu());
        foreach (draderex.Field i in FieldCollector.cjea(range))
        { 
            aobj.AddField(i); 
        }
        aobj.UpdateFields();
	}
    private void UpdateFields()
    {
       foreach (draderex.Field node in _fields)
		{
		    UpdateListLabels(node);
		    node.ffcm();
		}
	}
    private void UpdateListLabels(draderex.Field node)
    {
        if (_listLabelsUpdated)
            return;

        if (!FieldHelper.IsListField(node.Type))
        {
            return;
        }

        _document.UpdateListLabels();
        _listLabelsUpdated = true;
	}
    private void AddField(draderex.Field node)
    {
        _fields.Add(node);
	}
}
