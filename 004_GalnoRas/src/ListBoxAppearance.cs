/*
 * Builds a PDF choice-field annotation that lists the element's lines and shows the line at the
 * element's index. The constructor computes the field rectangle from the widest measured option
 * and hands it to FixPosition. It then builds the appearance stream, whose bounds come from
 * GetRectangle, and adds every option's text to the font descriptor. WriteFieldBody writes the
 * options, the selected value, the default appearance and a reference to that stream.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

internal sealed class ListBoxAppearance : AnnotationBase2
{
    /// <summary>
    /// Used as an index into _options for both the /V value and the drawn text, so it must be a
    /// valid option index.
    /// </summary>
    private readonly int _page;
    private readonly IList<string> _options;
    private AppearanceStream _formField;
    private readonly SizedFont _fontFactory;

    internal ListBoxAppearance(PdfPageWriter pageWriter, PositionedLayoutElement element) : base(pageWriter, element)
    {
        _page = element.GetIndex();
        _options = element.GetLines();
        _fontFactory = element.GetStyle();

        this.FixPosition(CreareFormField());
        CreateAppearanceStream();
        AddOptionList();
    }

    private static readonly ArgbColor3 FillColor = ArgbColor3.DefaultFill;

    /// <summary>
    /// The left edge is location X minus 1.75. The right edge is left plus the widest option plus
    /// 13.5, capped at the page width. The lower edge is Y minus the tallest option minus 2,
    /// floored at 0. Example: X 100, Y 700 and size 50 by 12 give left 98.25, right 161.75, bottom
    /// 686 and top 700.
    /// </summary>
    private RectangleF CreareFormField()
    {
        SizeF formFieldSize = this.GetOptionsSize();
        PointF position = this.GetLocation();
        float x = position.X - 1.75f;
        position = this.GetLocation();
        float num3 = position.Y;
        float width = x + formFieldSize.Width + 10f + 3.5f;
        float height = num3 - formFieldSize.Height - 2f;
        height = height < 0 ? 0f : height;
        width = width > PageWriter.GetPageWidth() ? PageWriter.GetPageWidth() : width;
        return RectangleF.FromLTRB(x, height, width, num3);
    }

    private SizeF GetOptionsSize()
    {
        // Starting at the font size makes it the minimum in both dimensions, and the result when
        // there are no options.
        float width = _fontFactory.GetFontSize();
        float height = _fontFactory.GetFontSize();
        for (int i = 0; i < _options.Count; i++)
        {
            string option = _options[i];
            SizeF size = _fontFactory.MeasureString(option);
            if (size.Width > width)
            {
                width = size.Width;
            }
            if (size.Height > height)
            {
                height = size.Height;
            }
        }
        return new SizeF(width, height);
    }

    protected override AnnotationFlag GetFieldKind()
    {
        return AnnotationFlag.Choice;
    }

    protected override int GetFieldFlags()
    {
        // ORed with the base flags so the bits set by the base class are kept.
        int num = 0x20000;
        return (num | base.GetFieldFlags());
    }

    protected override void WriteFieldBody(PdfWriter stream)
    {
        stream.WriteName("/Opt [");
        for (int i = 0; i < _options.Count; i++)
        {
            stream.WriteString(_options[i]);
            stream.WriteLine();
        }
        stream.WriteName("]");
        stream.WriteKeyValue("/V", _options[_page]);
        stream.WriteKeyValue("/DA", this.FontMarkup(_fontFactory, GetTextColor()), false);
        stream.WriteName("/AP");
        stream.WriteDictionaryBegin();
        stream.WriteKey("/N");
        stream.WriteName(_formField.ReferenceString);
        stream.WriteDictionaryEnd();
    }

    protected override void WriteAppearance(FontStream stream)
    {
        base.WriteAppearance(stream);
        _formField.WriteTo(stream);
    }

    private void CreateAppearanceStream()
    {
        _formField = new AppearanceStream(GetOwner());
        _formField.SetBounds(new RectangleF(0f, 0f, GetRectangle().Width, GetRectangle().Height));
        _formField.SetContent(this.GetFormFieldContent());
    }

    private MemoryStream GetFormFieldContent()
    {
        MemoryStream memoryStream = new MemoryStream();
        PdfWriter writer = new PdfWriter(memoryStream);
        DrawBackground(writer, _formField.GetBounds(), FillColor, GetBorderColor());
        BeginText(writer);
        SetColor(writer, GetTextColor(), false);
        FontDescriptorSource font = this.SelectFont(writer, _fontFactory);
        // The baseline sits one font size plus 1 below the box's top, so the selected text is
        // drawn at the top of the box.
        SetBaseline(writer, GetRectangle().Height - _fontFactory.GetFontSize() - 1f);
        MoveText(writer, 0f, 0f);
        ShowText(writer, _options[_page], font);
        EndText(writer);
        return memoryStream;
    }

    private void AddOptionList()
    {
        FontDescriptorSource font = GetOwner().GetFonts().GetDescriptor(_fontFactory);
        foreach (string option in _options)
        {
            font.AddText(option);
        }
    }
}
