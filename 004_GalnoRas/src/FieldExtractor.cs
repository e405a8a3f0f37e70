/*
 * Walks a document as a visitor and records the Field behind each field start it visits.
 * GetWordProcessingFields copies each recorded field's code and result into new
 * WordProcessingField objects. RemoveCollected deletes the recorded fields from the document and
 * empties the list, so fields must be read before they are removed.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using GalnoRas.Metadata.Formats.Document;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class FieldExtractor : DocumentVisitorBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<Field> fields;

    public FieldExtractor()
    {
        this.fields = new List<Field>();
    }

    public List<WordProcessingField> GetWordProcessingFields()
    {
        return this.CreateWordProcessingFields();
    }

    public override VisitorAction VisitFieldStart(FieldStart fieldStart)
    {
        Field field = fieldStart.GetField();
        // Fields are appended in visit order with no duplicate check, so visiting the same
        // document twice records each field twice.
        this.fields.Add(field);
        return base.VisitFieldStart(fieldStart);
    }

    public override void RemoveCollected()
    {
        foreach (Field field in this.fields)
        {
            field.Remove();
        }
        // After clearing, a second call does nothing and GetWordProcessingFields returns an empty
        // list.
        this.fields.Clear();
    }

    private List<WordProcessingField> CreateWordProcessingFields()
    {
        List<WordProcessingField> list = new List<WordProcessingField>();
        foreach (Field field in this.fields)
        {
            WordProcessingField wordProcessingField = new WordProcessingField();
            wordProcessingField.SetCode(field.GetFieldCode());
            wordProcessingField.SetResult(field.Result);
            list.Add(wordProcessingField);
        }
        return list;
    }
}
