/*
 * Receives a document walk as a stream of callbacks. Some calls mark containers such as the
 * document, section, body, header, footnote, paragraph, table, row, field and shape. Others are
 * leaf writes for text, characters, form fields, raw data, bookmarks, comments and editable
 * ranges. Several containers come in Enter/Leave or Start/End pairs, so an implementation can
 * track nesting.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Notes;

internal interface INodeVisitor
{
    void StartDocument();

    void EndDocument(bool completed);

    void ApplySectionProperties(SectionProperties properties);

    void EnterBody();

    void EnterHeader();

    void LeaveHeader();

    void SetHeaderFooterType(HeaderFooterType type);

    void EnterFootnote();

    void SetFootnoteSeparatorType(FootnoteSeparatorType type);

    void LeaveFootnote();

    void EnterParagraph();

    /// <summary>
    /// Paragraph format and font arrive when the paragraph is left, not when it is entered. A
    /// visitor that formats output must therefore hold the paragraph's content until this call.
    /// </summary>
    void LeaveParagraph(ParagraphFormatData2 format, FontProperties font);

    void WriteText(string text, FontProperties font);

    void WriteChar(char value, FontProperties font);

    void WriteFormField(FormFieldData data, FontProperties font);

    void WriteData(byte[] data);

    /// <summary>
    /// A field opens with its code, may get a separator call, and closes with dirty, locked and
    /// result flags.
    /// </summary>
    void StartField(FontProperties font, FieldType type, string code);

    void WriteFieldSeparator(FontProperties font, FieldSeparatorOptions options);

    void EndField(FontProperties font, bool isDirty, bool isLocked, bool hasResult);

    void InsertShape(ShapeBase shape);

    /// <summary>
    /// This overload is separate from the ShapeBase one, and C# picks it when the argument's static
    /// type is Shape.
    /// </summary>
    void InsertShape(Shape shape);

    void LeaveShape(Shape shape);

    void StartBookmark(string name, int id);

    void EndBookmark(string name);

    void WriteFootnoteReference(FootnoteType type, bool isAuto, string referenceMark, FontProperties font);

    void EnterField();

    void StartComment(int id, int parentId, string author, string initial, DateTime date, FontProperties font);

    void LeaveField();

    void StartCommentRange(int id);

    void EndCommentRange(int id);

    void EnterSection();

    void LeaveSection();

    void EnterTable();

    void SetTableProperties(TableProperties properties);

    void LeaveTable();

    void EnterRow();

    /// <summary>
    /// Unlike most members, this one and GetFieldType return data to the walker.
    /// </summary>
    SmartTag GetSmartTag();

    void VisitBreak();

    void InsertSubDocument(SubDocument subDocument);

    FieldType GetFieldType();

    void RaiseWarning(WarningType type, string description);

    void InsertEditableRangeStart(EditableRangeStart start);

    void InsertEditableRangeEnd(EditableRangeEnd end);

    void SetVariable(string name, string value);
}
