internal sealed class HtmlRenderer : Visitor2
{
    /// <summary>
    /// 文档。
    /// </summary>
    private readonly SessionContext document;

    /// <summary>
    /// 选项。
    /// </summary>
    private readonly ReportOptions options;

    /// <summary>
    /// 数字格式器。
    /// </summary>
    private readonly sa paragraphNumberFormatter;

    /// <summary>
    /// 写入器。
    /// </summary>
    private System.Web.UI.HtmlTextWriter writer;

    /// <summary>
    /// 上一个元素。
    /// </summary>
    private KeyBase previousElement;

    /// <summary>
    /// 是否是手动编号。
    /// </summary>
    private bool isManualNumbering;

    /// <summary>
    /// 标记栈。
    /// </summary>
    private readonly TagStack tagStack = new TagStack();

    /// <summary>
    /// 模型操作员。
    /// </summary>
    private cwg documentModelOperator = new cwg();

    /// <summary>
    /// 使用一个文档和选项初始化 <seealso cref="HtmlRenderer"/> 类的新实例。
    /// </summary>
    /// <param name="document">文档。</param>
    /// <param name="options">选项。</param>
    internal HtmlRenderer(SessionContext document, ReportOptions options)
    {
        if (document == null)
        {
            // Both arguments are required; a null value fails here instead of inside rendering.
            throw new System.ArgumentNullException(StringPool.Lookup(-187774195));
        }

        if (options == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-187774186));
        }

        this.document = document;
        this.options = options;
        paragraphNumberFormatter = new sa(options.GetCaption());
    }

    /// <summary>
    /// 获取文档。
    /// </summary>
    internal SessionContext GetDocument()
    {
        return document;
    }

    /// <summary>
    /// 获取选项。
    /// </summary>
    internal ReportOptions GetOptions()
    {
        return options;
    }

    /// <summary>
    /// 获取文档模型操作员。
    /// </summary>
    internal cwg GetStyles()
    {
        return documentModelOperator;
    }

    /// <summary>
    /// 设置文档模型操作员。
    /// </summary>
    /// <param name="value">文档模型操作员。</param>
    internal void SetStyles(cwg value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-187774181));
        }

        documentModelOperator = value;
    }

    /// <summary>
    /// 获取段落数字格式化程序。
    /// </summary>
    internal sa GetParagraphNumbers()
    {
        return paragraphNumberFormatter;
    }

    /// <summary>
    /// 获取 HTML 文本写入器。
    /// </summary>
    protected System.Web.UI.HtmlTextWriter GetWriter()
    {
        return writer;
    }

    /// <summary>
    /// 获取标签栈。
    /// </summary>
    protected TagStack GetTagTracker()
    {
        return tagStack;
    }

    /// <summary>
    /// HTML 标记 &lt;p&gt;，用于表示段落。
    /// </summary>
    protected bool IsParagraphOpen()
    {
        return IsTagStarted(System.Web.UI.HtmlTextWriterTag.P);
    }

    /// <summary>
    /// HTML 标记 &lt;ul&gt; 或 &lt;ol&gt;，用于表示段落编号已打开。
    /// </summary>
    protected bool IsInList()
    {
        return IsTagStarted(System.Web.UI.HtmlTextWriterTag.Ul) ||
            IsTagStarted(System.Web.UI.HtmlTextWriterTag.Ol);
    }

    /// <summary>
    /// HTML 标记 &lt;li&gt;，用于表示段落项。
    /// </summary>
    protected bool IsListItemOpen()
    {
        return IsTagStarted(System.Web.UI.HtmlTextWriterTag.Li);
    }

    /// <summary>
    /// 用于将 HTML 文档主体渲染成字符串。
    /// </summary>
    /// <returns>HTML 文档主体的字符串。</returns>
    internal string RenderToString()
    {
        string result;
        using (System.IO.StringWriter stringWriter = new System.IO.StringWriter())
        {
            using (System.Web.UI.HtmlTextWriter htmlWriter = new System.Web.UI.HtmlTextWriter(stringWriter))
            {
                // The writer field lives only for this call; the Begin and End helpers must not be
                // used outside RenderToString.
                writer = htmlWriter;
                RenderDocument();
            }

            result = stringWriter.ToString();
        }

        tagStack.GetDepth();
        return result;
    }

    /// <summary>
    /// 判断指定的 <paramref name="tag"/> 是否位于当前标记栈的栈顶。
    /// </summary>
    /// <param name="tag">HTML 标记。</param>
    protected bool IsTagOpen(System.Web.UI.HtmlTextWriterTag tag)
    {
        return tagStack.IsCurrent(tag);
    }

    /// <summary>
    /// 判断指定的 <paramref name="tag"/> 是否存在于当前标记栈中。
    /// </summary>
    /// <param name="tag">HTML 标记。</param>
    protected bool IsTagStarted(System.Web.UI.HtmlTextWriterTag tag)
    {
        return tagStack.ContainsTag(tag);
    }

    /// <summary>
    /// 将指定的 <paramref name="tag"/> 压入当前标记栈，并渲染该标记。
    /// </summary>
    /// <param name="tag">HTML 标记。</param>
    protected void BeginTag(System.Web.UI.HtmlTextWriterTag tag)
    {
        GetWriter().RenderBeginTag(tag);
        tagStack.PushTag(tag);
    }

    /// <summary>
    /// 将栈顶的标记弹出当前标记栈，并渲染结束标记。
    /// </summary>
    protected void EndTag()
    {
        EndBlock(false);
    }

    /// <summary>
    /// 将栈顶的标记弹出当前标记栈，并渲染结束标记。
    /// </summary>
    /// <param name="renderLine">是否渲染空行。</param>
    protected void EndBlock(bool renderLine)
    {
        GetWriter().RenderEndTag();

        if (renderLine)
        {
            GetWriter().WriteLine();
        }

        tagStack.PopTag();
    }

    /// <summary>
    /// 渲染 &lt;title&gt; 标记。
    /// </summary>
    protected void WriteTitle()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Title);
    }

    /// <summary>
    /// 渲染 &lt;meta&gt; 标记。
    /// </summary>
    protected void WriteMeta()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Meta);
    }

    /// <summary>
    /// 渲染 &lt;html&gt; 标记。
    /// </summary>
    protected void WriteHtml()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Html);
    }

    /// <summary>
    /// 渲染 &lt;link&gt; 标记。
    /// </summary>
    protected void WriteLink()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Link);
    }

    /// <summary>
    /// 渲染 &lt;head&gt; 标记。
    /// </summary>
    protected void WriteHead()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Head);
    }

    /// <summary>
    /// 渲染 &lt;body&gt; 标记。
    /// </summary>
    protected void WriteBody()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Body);
    }

    /// <summary>
    /// 渲染 &lt;br&gt; 标记。
    /// </summary>
    protected void WriteLineBreak()
    {
        GetWriter().WriteBreak();
        GetWriter().WriteLine();
    }

    /// <summary>
    /// 渲染 &lt;a&gt; 标记。
    /// </summary>
    protected void WriteAnchor()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.A);
    }

    /// <summary>
    /// 渲染 &lt;p&gt; 标记。
    /// </summary>
    protected void WriteParagraph()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.P);
    }

    /// <summary>
    /// 渲染 &lt;b&gt; 标记。
    /// </summary>
    protected void WriteBold()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.B);
    }

    /// <summary>
    /// 渲染 &lt;i&gt; 标记。
    /// </summary>
    protected void WriteItalic()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.I);
    }

    /// <summary>
    /// 渲染 &lt;u&gt; 标记。
    /// </summary>
    protected void WriteUnderline()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.U);
    }

    /// <summary>
    /// 渲染 &lt;s&gt; 标记。
    /// </summary>
    protected void WriteStrikethrough()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.S);
    }

    /// <summary>
    /// 渲染 &lt;sub&gt; 标记。
    /// </summary>
    protected void WriteSubscript()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Sub);
    }

    /// <summary>
    /// 渲染 &lt;sup&gt; 标记。
    /// </summary>
    protected void WriteSuperscript()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Sup);
    }

    /// <summary>
    /// 渲染 &lt;span&gt; 标记。
    /// </summary>
    protected void WriteSpan()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Span);
    }

    /// <summary>
    /// 渲染 &lt;ul&gt; 标记。
    /// </summary>
    protected void WriteUnorderedList()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Ul);
    }

    /// <summary>
    /// 渲染 &lt;ol&gt; 标记。
    /// </summary>
    protected void WriteOrderedList()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Ol);
    }

    /// <summary>
    /// 渲染 &lt;li&gt; 标记。
    /// </summary>
    protected void WriteListItem()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Li);
    }

    /// <summary>
    /// 渲染 &lt;img&gt; 标记。
    /// </summary>
    protected void WriteImage()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Img);
    }

    /// <summary>
    /// 渲染 &lt;style&gt; 标记。
    /// </summary>
    protected void WriteStyle()
    {
        BeginTag(System.Web.UI.HtmlTextWriterTag.Style);
    }

    /// <summary>
    /// 渲染样式。
    /// </summary>
    protected void OnBlockHook()
    {
    }

    /// <summary>
    /// 渲染文档模型元素。
    /// </summary>
    protected void RenderElements()
    {
        System.Collections.IEnumerable elements = document.GetLogger();
        foreach (KeyBase element in elements)
        {
            element.antd(this);
        }

        // Elements still open after the last element are closed here.
        while (IsInList() || IsListItemOpen() || IsParagraphOpen())
        {
            EndBlock(true);
        }
    }

    /// <summary>
    /// 如果当前上下文尚未处于 &lt;p&gt; 标记，就渲染段落开始标记。
    /// </summary>
    protected void BeginParagraphIfNeeded()
    {
        if (IsParagraphOpen())
        {
            return;
        }

        WriteParagraph();
    }

    /// <summary>
    /// 如果当前上下文处于 &lt;p&gt; 标记，就渲染段落结束标记。
    /// </summary>
    protected void EndParagraphIfNeeded()
    {
        if (!IsParagraphOpen())
        {
            return;
        }

        EndBlock(true);
    }

    /// <summary>
    /// 渲染元素之前的额外操作。
    /// </summary>
    /// <param name="element">文档模型元素。</param>
    protected bool ShouldRender(KeyBase element)
    {
        return true;
    }

    /// <summary>
    /// 渲染元素之后的额外操作。
    /// </summary>
    /// <param name="element">文档模型元素。</param>
    protected void OnElementRendered(KeyBase element)
    {
    }

    /// <summary>
    /// 获取元素的文本样式。
    /// </summary>
    /// <param name="element">文档模型元素。</param>
    protected fyn GetStyle(KeyBase element)
    {
        fyn result = fyn.bdad;

        // Only character elements get a looked-up style; all others use the default.
        if (element.antd() == fyt.Character)
        {
            result = documentModelOperator.ajfd(element as NamedBinding);
        }

        return result;
    }

    /// <summary>
    /// HTML 编码指定的 <paramref name="text"/>。
    /// </summary>
    /// <param name="text">字符串。</param>
    /// <returns>HTML 编码结果。</returns>
    protected string EncodeText(string text)
    {
        string html = System.Web.HttpUtility.HtmlEncode(text);

        // The extra replacement runs after HtmlEncode, so it works on encoded text.
        if (options.GetIsVisible())
        {
            html = html
                .Replace(StringPool.Lookup(-187746057), StringPool.Lookup(-187746080));
        }

        return html;
    }

    /// <summary>
    /// 访问文本元素。
    /// </summary>
    /// <param name="element">文档模型元素。</param>
    protected override void VisitText(NamedBinding element)
    {
        if (!BeforeElement(element))
        {
            return;
        }

        if (element.GetTarget().GetVerbose() && !options.GetIsEnabled())
        {
            return;
        }

        ConnectionOptions format = element.GetTarget();

        if (!IsParagraphOpen() && !IsListItemOpen())
        {
            switch (format.GetFilter())
            {
                case Alignment5.Center:
                    // Style attributes added here are held by HtmlTextWriter until the next
                    // RenderBeginTag, so they land on the paragraph opened below; they are added
                    // only when that paragraph is about to be opened.
                    GetWriter().AddStyleAttribute(
                        System.Web.UI.HtmlTextWriterStyle.TextAlign,
                        StringPool.Lookup(-187710533));
                    break;

                case Alignment5.Right:
                    GetWriter().AddStyleAttribute(
                        System.Web.UI.HtmlTextWriterStyle.TextAlign,
                        StringPool.Lookup(-187748207));
                    break;

                case Alignment5.Justify:
                    GetWriter().AddStyleAttribute(
                        System.Web.UI.HtmlTextWriterStyle.TextAlign,
                        StringPool.Lookup(-187773972));
                    break;
            }
        }

        // Inside a list item the text goes straight into the li, with no nested paragraph.
        if (!IsListItemOpen())
        {
            BeginParagraphIfNeeded();
        }

        if (format.GetUseTls())
        {
            WriteBold();
        }

        if (format.GetUseCompression())
        {
            WriteItalic();
        }

        if (format.GetKeepAlive())
        {
            WriteUnderline();
        }

        if (format.GetAllowRetry())
        {
            WriteStrikethrough();
        }

        fyn style = GetStyle(element);

        if (!style.IsDefault())
        {
            // Each style value goes onto the span only when it is non-empty; the span itself is
            // opened whenever the style is not the default, even if every value is empty.
            if (!string.IsNullOrEmpty(style.GetPrimary()))
            {
                GetWriter().AddStyleAttribute(
                    System.Web.UI.HtmlTextWriterStyle.Color,
                    style.GetPrimary());
            }

            if (!string.IsNullOrEmpty(style.GetSecondary()))
            {
                GetWriter().AddStyleAttribute(
                    System.Web.UI.HtmlTextWriterStyle.BackgroundColor,
                    style.GetSecondary());
            }

            if (!string.IsNullOrEmpty(style.GetTertiary()))
            {
                GetWriter().AddStyleAttribute(
                    System.Web.UI.HtmlTextWriterStyle.FontFamily,
                    style.GetTertiary());
            }

            if (!string.IsNullOrEmpty(style.GetQuaternary()))
            {
                GetWriter().AddStyleAttribute(
                    System.Web.UI.HtmlTextWriterStyle.FontSize,
                    style.GetQuaternary());
            }

            WriteSpan();
        }

        // A negative offset renders as subscript and a positive one as superscript; zero adds no
        // tag.
        if (format.GetOffset() < 0)
        {
            WriteSubscript();
        }
        else if (format.GetOffset() > 0)
        {
            WriteSuperscript();
        }

        string content = EncodeText(element.GetName());
        GetWriter().Write(content);

        // This must match the offset test above so that exactly one tag is popped for sub or sup.
        if (format.GetOffset() < 0)
        {
            EndTag();
        }
        else if (format.GetOffset() > 0)
        {
            EndTag();
        }

        // This closes the span opened under the same condition above.
        if (!style.IsDefault())
        {
            EndTag();
        }

        if (format.GetAllowRetry())
        {
            EndTag();
        }

        if (format.GetKeepAlive())
        {
            EndTag();
        }

        if (format.GetUseCompression())
        {
            EndTag();
        }

        if (format.GetUseTls())
        {
            EndTag();
        }

        AfterElement(element);
    }

    /// <summary>
    /// 访问段落数字元素。
    /// </summary>
    /// <param name="element">文档模型元素。</param>
    protected override void VisitParagraphNumber(WrapperKey element)
    {
        if (!BeforeElement(element))
        {
            return;
        }

        switch (element.GetTarget())
        {
            case CommentNode.ParagraphNumberBegin:
                // Between the begin and end markers, text elements are taken as list markers by
                // TryBeginListItem instead of being rendered.
                isManualNumbering = true;
                break;

            case CommentNode.ParagraphNumberEnd:
                isManualNumbering = false;
                break;

            default:
                // Other numbering targets are written only when the formatter has an entry for
                // them; unknown ones are silently skipped.
                if (GetParagraphNumbers().ContainsKey(element.GetTarget()))
                {
                    GetWriter().Write(GetParagraphNumbers()[element.GetTarget()]);
                }

                break;
        }

        AfterElement(element);
    }

    /// <summary>
    /// 访问段落终止符元素。
    /// </summary>
    /// <param name="element">文档模型元素。</param>
    protected override void VisitBlock(ElementContent element)
    {
        if (!BeforeElement(element))
        {
            return;
        }

        switch (element.axpn())
        {
            case BreakKind.Line:
                WriteLineBreak();
                break;

            case BreakKind.Paragraph:
                // A paragraph break closes an open paragraph; inside a list item it closes the li
                // instead; otherwise it writes a paragraph holding only a filler string, so an
                // empty line still takes space.
                if (IsParagraphOpen())
                {
                    EndParagraphIfNeeded();
                }
                else if (IsListItemOpen())
                {
                    EndParagraphIfNeeded();
                    EndBlock(true);
                }
                else
                {
                    BeginParagraphIfNeeded();
                    GetWriter().Write(StringPool.Lookup(-187746080));
                    EndParagraphIfNeeded();
                }

                break;

            // Page and section breaks produce no output.
            case BreakKind.Page:
                break;

            case BreakKind.Section:
                break;
        }

        AfterElement(element);
    }

    /// <summary>
    /// 渲染文档。
    /// </summary>
    private void RenderDocument()
    {
        RenderBody();
    }

    /// <summary>
    /// 渲染头部。
    /// </summary>
    private void RenderHead()
    {
    }

    /// <summary>
    /// 渲染主体。
    /// </summary>
    private void RenderBody()
    {
        RenderElements();
    }

    /// <summary>
    /// 渲染文档模型元素之前的首个额外操作 和 命中标记处理。
    /// </summary>
    /// <param name="element">文档模型元素。</param>
    private bool BeforeElement(KeyBase element)
    {
        // When the manual numbering text was turned into a list item, the element is consumed and
        // its text is never written.
        if (TryBeginListItem(element))
        {
            return false;
        }

        // This runs before ShouldRender, so an open list can be closed even for an element that is
        // then skipped.
        CloseListIfNeeded(element);

        return ShouldRender(element);
    }

    /// <summary>
    /// 渲染文档模型元素之后的最后一个额外操作。
    /// </summary>
    /// <param name="element">文档模型元素。</param>
    private void AfterElement(KeyBase element)
    {
        OnElementRendered(element);
        previousElement = element;
    }

    /// <summary>
    /// 如果处于手动编号中，就渲染 &lt;ul&gt; 或 &lt;ol&gt; 以及 &lt;li&gt;。
    /// </summary>
    /// <param name="element">文档模型元素。</param>
    private bool TryBeginListItem(KeyBase element)
    {
        NamedBinding textElement = element as NamedBinding;
        if (textElement == null || !isManualNumbering)
        {
            return false;
        }

        // The list kind is chosen only by the first marker text: one fixed string gives ul and
        // anything else gives ol. Later markers only add li elements to the list that is already
        // open.
        if (!IsInList())
        {
            if (StringPool.Lookup(-187773966).Equals(textElement.GetName()))
            {
                WriteUnorderedList();
            }
            else
            {
                WriteOrderedList();
            }
        }

        WriteListItem();

        return true;
    }

    /// <summary>
    /// 处理遗漏的段落结束标记。
    /// </summary>
    /// <param name="element">文档模型元素。</param>
    private void CloseListIfNeeded(KeyBase element)
    {
        if (!IsInList())
        {
            return;
        }

        // A list is closed only right after a paragraph break, and not when the next element
        // starts a new numbering run, so consecutive numbered paragraphs share one ul or ol.
        ElementContent prevParaTerma = previousElement as ElementContent;
        if (prevParaTerma == null ||
            prevParaTerma.axpn() != BreakKind.Paragraph)
        {
            return;
        }

        WrapperKey pne = element as WrapperKey;
        if (pne != null &&
            pne.GetTarget() == CommentNode.ParagraphNumberBegin)
        {
            return;
        }

        EndBlock(true);
    }
}
