/*
 * Factory methods that build chart nodes: a root, fields, images, notes, table cells, separators
 * and paragraphs. Each method creates a fresh node, sets its name or style name and its kind plus
 * any type-specific values, and returns it. Fixed names and style names come from the string
 * table. Paragraph styling turns a document Font into a CharacterStyle made of System.Drawing font
 * style flags plus the superscript and subscript settings.
 */
using ZenbeMex;
using FontStyle = System.Drawing.FontStyle;

internal static class NodeFactory3
{
    internal static DocumentRoot CreateRoot()
    {
        DocumentRoot root = new DocumentRoot();
        // The root and the separator use the same table string as their name.
        root.SetName(StringTable.Get(1247569944));
        return root;
    }

    internal static ElementNode5 CreateField(string name, string styleName, NodeKind9 kind)
    {
        ElementNode5 field = new ElementNode5();
        field.SetName(name);
        field.SetStyleName(styleName);
        field.SetKind(kind);
        return field;
    }

    internal static ElementNode5 CreateDefaultField(NodeKind9 kind)
    {
        // A default field has a null name and a fixed style name.
        return CreateField(null, StringTable.Get(1247570623), kind);
    }

    internal static ImageNode CreateImage(string source, byte[] data, double width, double height, NodeKind9 kind)
    {
        ImageNode image = new ImageNode();
        image.SetStyleName(StringTable.Get(1247606415));
        image.SetSource(source);
        image.SetData(data);
        image.SetWidth(width);
        image.SetHeight(height);
        image.SetKind(kind);
        return image;
    }

    internal static BlockNode CreateNote(NodeKind9 kind)
    {
        BlockNode note = new BlockNode();
        note.SetStyleName(StringTable.Get(1247037764));
        note.SetKind(kind);
        return note;
    }

    internal static CellNode2 CreateBorder(int row, int column, int columnSpan, bool isHeader)
    {
        CellNode2 cell = new CellNode2();
        cell.SetRow(row);
        // Row span is always 1, while the column span comes from the caller.
        cell.SetRowSpan(1);
        cell.SetColumn(column);
        cell.SetColumnSpan(columnSpan);
        cell.SetIsHeader(isHeader);
        return cell;
    }

    internal static SeparatorNode CreateSeparator()
    {
        SeparatorNode separator = new SeparatorNode();
        separator.SetName(StringTable.Get(1247569944));
        return separator;
    }

    internal static ParagraphNode CreateStyledField(string text, Font font, string styleName, string format, NodeKind9 kind)
    {
        return CreateFieldWithStyle(text, ToStyle(font), styleName, format, kind);
    }

    internal static ParagraphNode CreateFieldWithStyle(string text, CharacterStyle style, string styleName, string format, NodeKind9 kind)
    {
        ParagraphNode paragraph = new ParagraphNode();
        paragraph.SetText(text);
        paragraph.SetStyleName(styleName);
        paragraph.SetStyle(style);
        paragraph.SetFormat(format);
        // Styled paragraphs get level int.MaxValue, which is the level that ToLabel maps to its
        // second fixed label.
        paragraph.SetLevel(int.MaxValue);
        paragraph.SetKind(kind);
        return paragraph;
    }

    internal static ParagraphNode CreateIndexedField(int level, NodeKind9 kind)
    {
        ParagraphNode paragraph = new ParagraphNode();
        paragraph.SetLevel(level);
        // The style name depends on the level: 0 and int.MaxValue each have their own label, and
        // every other level shares a third one.
        paragraph.SetStyleName(ToLabel(level));
        paragraph.SetKind(kind);
        return paragraph;
    }

    internal static CharacterStyle ToStyle(Font font)
    {
        return new CharacterStyle(GetFontStyle(font), font.Superscript, font.Subscript);
    }

    internal static string ToLabel(int level)
    {
        if (level == 0)
            return StringTable.Get(1247037779);
        
        if (level == int.MaxValue)
            return StringTable.Get(1247207609);
        
        return StringTable.Get(1247570000);
    }

    internal static ElementNode5 CreateNumbered(int id)
    {
        ElementNode5 field = new ElementNode5();
        // The name is the id formatted by SpanFactory.FormatId, and the kind is always Text.
        field.SetName(SpanFactory.FormatId(id));
        field.SetStyleName(StringTable.Get(1247569931));
        field.SetKind(NodeKind9.Text);
        return field;
    }

    internal static ParagraphNode CreatePlain(string text)
    {
        ParagraphNode paragraph = new ParagraphNode();
        paragraph.SetText(text);
        // Uses the same style name as level int.MaxValue in ToLabel, but unlike
        // CreateFieldWithStyle this leaves the level unset.
        paragraph.SetStyleName(StringTable.Get(1247207609));
        paragraph.SetKind(NodeKind9.Text);
        return paragraph;
    }

    private static FontStyle GetFontStyle(Font font)
    {
        FontStyle fontStyle = font.GetBaseFontStyle();
        
        if (font.Underline != Underline.None)
        {
            // Any underline kind other than None adds Underline.
            fontStyle |= FontStyle.Underline;
        }
        
        if (font.StrikeThrough || font.DoubleStrikeThrough)
        {
            // Single and double strikethrough both map to Strikeout, since FontStyle has only one
            // strikeout flag.
            fontStyle |= FontStyle.Strikeout;
        }

        return fontStyle;
    }
}
