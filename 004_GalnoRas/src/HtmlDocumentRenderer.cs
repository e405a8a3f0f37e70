using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

internal sealed class HtmlDocumentRenderer : SvgMarkupWriter
{
    private BoundsCalculator2 boundsCalculator;

    private CloneableNode pendingShapes;

    private readonly HtmlPageWriter4 pageWriter;

    private readonly Stack<CloneableNode> groups = new();

    /// <summary>
    /// Шрифты, для которых в стили добавляется межстрочный интервал.
    /// </summary>
    private static readonly string[] compatibleFonts =
    [
        "Aldhabi",
        "Cambria Math",
        "DokChampa",
        "Gabriola",
        "Sitka Banner",
        "Sitka Display",
        "Sitka Heading",
        "Sitka Small",
        "Sitka Subheading",
        "Sitka Text",
    ];

    public HtmlDocumentRenderer(HtmlPageWriter4 pageWriter)
        : base(pageWriter)
    {
        this.pageWriter = pageWriter;
    }

    /// <summary>
    ///     Начало формирования страницы.
    /// </summary>
    /// <param name="page">Текущий объект страницы.</param>
    internal override void Visit(
        SizeDescriptor page)
    {
        this.GetWriter().WriteStartElement("div");
        // The page div carries both the generic div class and the page class.
        this.GetWriter().WriteAttribute("class", $"{this.pageWriter.DivClassName()} {this.pageWriter.PageClassName()}");

        CssWriter2 builder = new();
        builder.WriteSize(page.Size());

        this.WriteStyle(builder);
    }

    /// <summary>
    ///     Завершает формирование страницы.
    /// </summary>
    internal override void Leave()
    {
        // Shapes still pending must be written before the page div is closed, or they would fall
        // outside the page.
        this.FlushPendingShapes();

        this.GetWriter().WriteFullEndElement("div");

        this.GetWriter().Flush();
    }

    /// <summary>
    ///     Начало провайдинга отдельной группы.
    /// </summary>
    /// <param name="group">Текущий объект группы.</param>
    internal override void Visit(
        CloneableNode group)
    {
        #region Предусловия
        // Children of a group that was embedded as a whole are skipped. Empty groups produce no
        // markup.
        if (this.IsInsideRenderedGroup() ||
            group.GetChildCount() == 0)
        {
            return;
        }
        #endregion

        // Shapes collected earlier are written before the group so the output keeps the visit
        // order.
        this.FlushPendingShapes();

        this.BeginElement(
            group.Style(),
            false);

        this.GetWriter().WriteStartElement("div");
        this.GetWriter().WriteAttribute("class", this.pageWriter.DivClassName());

        CssWriter2 builder = new();
        bool hasImageChild = IsCorrectedLine(group);

        // For such an image group, the matrix is applied to coordinates instead of being written
        // as a CSS transform. A negative M11 or M22 still needs the CSS transform.
        if (group.Format() is { })
        {
            if (!hasImageChild ||
                HasFlippedMatrix(group))
            {
                builder.WriteTransform(group.Format());
            }
        }

        /*
         * Устанавливает минимальный размер блока
         */
        if (EmptyChecks.HasNestedContent(group))
        {
            // With an image group, the clip bounds are moved into the same transformed
            // coordinates.
            RectangleF recatngle = BoundsCalculator.GetBounds(group.Target());
            if (group.Format() is { } &&
                hasImageChild)
            {
                recatngle = GeometryHelpers.TransformRectangle(recatngle, group.Format());
            }

            // The clip is one unit taller than the bounds. For example, bounds of 100×20 give a
            // clip of 100×21.
            recatngle = new RectangleF(recatngle.Left, recatngle.Top, recatngle.Width, recatngle.Height + 1);
            builder.WriteClip(recatngle);
        }

        /*
         * Проверка направления вывода текста, 
         * так как задание направления "ltr" обрабатывается иначе
         */
        if (group.IsLocked())
        {
            // The direction property is inherited in CSS, so children of this div read rtl unless
            // they reset it.
            builder.WriteProperty("direction", "rtl");
        }

        this.WriteStyle(builder);

        this.WriteTitle(false);

        if (group.IsVisible())
        {
            RectangleF clip = this.GetBoundsCalculator().Measure(group);
            if (!FloatComparer.IsZero(clip.Left)
                || !FloatComparer.IsZero(clip.Top))
            {
                if (group.Format() == null)
                {
                    // A missing matrix becomes a new one so that the translation below has
                    // something to act on.
                    group.SetFormat(new TransformMatrix());
                }

                // This mutates the group's own matrix. It runs after the CSS transform was written
                // above, so the div keeps the untranslated matrix while the picture is drawn from
                // 0,0 and placed at clip.Location. For bounds at (30, 40) the matrix gets
                // Translate(-30, -40).
                group.Format().Translate(-clip.Left, -clip.Top);
            }

            if (this.pageWriter.GetOptions().GetGraphicsOptions().UseVectorGraphics())
            {
                this.WriteVectorGroup(group, clip);
            }
            else
            {
                this.WriteRasterGroup(group, clip);
            }
        }

        // Pushed only after the group's content is written. WriteRasterGroup re-enters
        // Visit(DrawingShape), which would return at once if this visible group were already on
        // top of the stack. While the group stays on top, IsInsideRenderedGroup makes every child
        // visit return early, because the whole group has already been embedded.
        this.groups.Push(group);
    }

    /// <summary>
    ///     Завершение провайдинга отдельной группы.
    /// </summary>
    /// <param name="group">Текущий объект группы.</param>
    internal override void Leave(
        CloneableNode group)
    {
        // An empty group opened no div and was never pushed in Visit, so there is nothing to close
        // or pop here.
        if (group.GetChildCount() == 0)
        {
            return;
        }

        // A group met inside an embedded group was skipped by Visit, so it has no div
        // and no stack entry to remove.
        if (this.IsInsideRenderedGroup() &&
            !ReferenceEquals(this.groups.Peek(), group))
        {
            return;
        }

        this.FlushPendingShapes();

        this.GetWriter().WriteFullEndElement("div");

        this.groups.Pop();

        this.EndElement(group.Style());
    }

    /// <summary>
    ///     Провайдинг фигуры.
    /// </summary>
    /// <param name="shape">Текущий объект (фигура).</param>
    internal override void Visit(
        AnnotationShape shape)
    {
        if (this.IsInsideRenderedGroup())
        {
            return;
        }

        if (IsBlockShape(shape))
        {
            this.WriteShapeBlock(shape);
            return;
        }

        // Consecutive non-block shapes are gathered into one group, which becomes a single vector
        // block. Any other element flushes the group first, so the output order follows the visit
        // order.
        if (this.pendingShapes == null)
        {
            this.pendingShapes = new CloneableNode();
        }

        this.pendingShapes.AddChild(shape.Duplicate());
    }

    /// <summary>
    ///     Провайдинг графики.
    /// </summary>
    /// <param name="image">Объект графики.</param>
    internal override void Visit(
        DrawingShape image)
    {
        if (this.IsInsideRenderedGroup())
        {
            return;
        }

        this.FlushPendingShapes();

        RectangleF destRect = image.Bounds();
        //Применение матрицы для найденного фрейма.
        if (image.Style() != null)
        {
            // The image's own style matrix is applied first. GetStyleRectangle then applies the
            // enclosing group correction.
            destRect = image.Style().Transform(destRect);
        }

        RectangleF styleClip = this.GetStyleRectangle(
            destRect.Location,
            destRect.Size);

        this.GetWriter().WriteStartElement("img");
        this.GetWriter().WriteAttribute("class", this.pageWriter.ImageClassName());

        CssWriter2 builder = new();
        builder.WritePosition(styleClip.Location);
        builder.WriteSize(styleClip.Size);

        this.WriteStyle(builder);

        this.GetWriter().WriteAttribute(
            "src",
            this.GetStore().EncodeAndSave(
                image.Data(),
                image.Style()));

        this.WriteTitle(true);

        this.GetWriter().WriteEndElement();
    }

    /// <summary>
    ///     Вставляет содержимое потока.
    /// </summary>
    /// <param name="stream">Поток, содержащий файл.</param>
    /// <param name="position">Позиция изображения.</param>
    /// <param name="size">Размер изображения.</param>
    /// <param name="end">Завершить отложенную группу фигур.</param>
    internal void WriteStreamBlock(
        Stream stream,
        PointF position,
        SizeF size,
        bool end)
    {
        if (end)
        {
            // When end is true, the shapes collected so far are written before this block, so they
            // stay underneath it in output order.
            this.FlushPendingShapes();
        }

        RectangleF styleClip = this.GetStyleRectangle(
            position,
            size);

        this.GetWriter().WriteStartElement("div");
        this.GetWriter().WriteAttribute("class", this.pageWriter.DivClassName());

        CssWriter2 builder = new();
        builder.WritePosition(styleClip.Location);
        if (!this.pageWriter.GetOptions().OmitBlockSize())
        {
            builder.WritePixelSize(styleClip.Size);
        }

        if (this.IsRightToLeft())
        {
            // The embedded block is set back to ltr so it does not inherit rtl from the enclosing
            // group.
            builder.WriteProperty("direction", "ltr");
        }

        this.WriteStyle(builder);

        this.GetWriter().WriteRaw(
            this.pageWriter.WrapSvgAsObject(stream),
            true);

        this.GetWriter().WriteEndElement();
    }

    /// <summary>
    ///     Провайдинг текстового участка.
    /// </summary>
    /// <param name="run">Участок потока текста показанный в одном формате.</param>
    internal override void Visit(
        StyledText run)
    {
        #region Предусловия
        if (this.IsInsideRenderedGroup())
        {
            return;
        }

        if (!TextUtilities.HasText(run.GetText()))
        {
            return;
        }
        #endregion

        this.FlushPendingShapes();

        bool hasBack = HasBackground(run);
        // A non-identity matrix is carried by a wrapper div, which is closed after the span and
        // its shadow element.
        if (hasBack)
        {
            this.GetWriter().WriteStartElement("div");
            this.GetWriter().WriteAttribute("class", this.pageWriter.DivClassName());

            CssWriter2 styleBack = new();
            styleBack.WriteTransform(run.Format());

            this.WriteStyle(styleBack);
        }

        this.BeginElement(run.GetShadow(), false);

        this.GetWriter().WriteStartElement("span");
        this.GetWriter().WriteAttribute(
            "class",
            $"{this.pageWriter.SpanClassName()} {this.pageWriter.FontClassName(run.GetFont())}");
        /*
        * Стиль
        */
        CssWriter2 builder = new();
        // The third argument is the default that the value is compared with: 12 pt for the size,
        // and #000000 for the colour below.
        builder.WriteFloatIfChanged(
            "font-size",
            run.GetFont().GetSize(),
            12,
            "pt");

        ArgbColor3 textColour = GetTextColor(run);
        builder.WriteIfChanged(
            "color",
            CssValueFormatter.FormatRgbaColor(textColour),
            "#000000");

        WriteLetterSpacing(run, builder);

        builder.WritePosition(run.GetOrigin());

        WriteLineHeight(run, builder);

        this.WriteDirection(
            run,
            builder);

        string text = GetRunText(run);

        // GetSymbolText receives the normalized text, so the table lookup sees the characters
        // after NormalizeChars.
        string? fontBase = GetSymbolText(
            text,
            run.GetFont().GetName());
        if (fontBase is not null)
        {
            text = fontBase;
            builder.WriteProperty("font-family", "serif");
        }

        this.WriteRunClip(
            run,
            builder);
        this.WriteZIndex(builder);
        this.WriteStyle(builder);

        this.GetWriter().WriteText(XmlReaderFactory.Escape(text));
        this.GetWriter().WriteEndElement();

        this.EndElement(run.GetShadow());

        if (hasBack)
        {
            this.GetWriter().WriteEndElement();
        }

        // Remapped text is shown in a serif family, so only text that was not remapped is
        // registered against the run's own font source.
        if (fontBase is null)
        {
            this.GetStore().RegisterResource(text, run.GetFont().GetFontSource(), run.GetNormalizeUnicode());
        }
    }

    /// <summary>
    ///     Провайдинг закладок.
    /// </summary>
    /// <param name="bookmark">Закладка.</param>
    internal override void Visit(
        BookmarkAnchor bookmark)
    {
        // Keeps the anchor after any shapes that came before it in the output.
        this.FlushPendingShapes();

        this.GetWriter().WriteStartElement("a");
        this.GetWriter().WriteAttribute("name", bookmark.SanitizedName());

        CssWriter2 builder = new();
        builder.WritePosition(bookmark.Location());

        this.WriteStyle(builder);

        this.GetWriter().CloseElement();
    }

    /// <summary>
    ///     Провайдинг формы размеченного списка.
    /// </summary>
    /// <param name="select">Размеченный список.</param>
    internal override void Visit(
        PositionedLayoutElement select)
    {
        this.GetWriter().WriteStartElement("select");

        CssWriter2 builder = new();
        builder.WriteProperty("position", "absolute");
        // Same rule as for text runs: the direction is written only when it differs from the
        // inherited one.
        if (select.GetVisible() != this.IsRightToLeft())
        {
            builder.WriteProperty("direction", select.GetVisible() ? "rtl" : "ltr");
        }

        builder.WritePosition(select.GetOffset());

        this.WriteStyle(builder);

        this.GetWriter().WriteAttribute("name", select.Label());

        for (int i = 0; i < select.GetLines().Count; i++)
        {
            this.GetWriter().WriteStartElement("option");
            // Only the option at GetIndex() is marked selected. An index outside the list marks no
            // option.
            if (i == select.GetIndex())
            {
                this.GetWriter().WriteAttribute("selected", "selected");
            }

            this.GetWriter().WriteString(select.GetLines()[i]);
            this.GetWriter().WriteFullEndElement("option");
        }

        this.GetWriter().WriteFullEndElement("select");
    }

    /// <summary>
    ///     Провайдинг формы чекбокса.
    /// </summary>
    /// <param name="checkbox">Чекбокс.</param>
    internal override void Visit(
        PositionedItem checkbox)
    {
        this.GetWriter().WriteStartElement("input");

        CssWriter2 builder = new();
        builder.WriteProperty("position", "absolute");

        builder.WritePosition(checkbox.GetPosition());

        this.WriteStyle(builder);

        this.GetWriter().WriteAttribute("type", "checkbox");
        this.GetWriter().WriteAttribute("name", checkbox.Label());
        if (checkbox.IsSelected())
        {
            this.GetWriter().WriteAttribute("checked", "checked");
        }

        this.GetWriter().CloseElement("input");
    }

    /// <summary>
    ///     Направление просмотра.
    /// </summary>
    /// <returns>Если справа на лево - тру, слева на право - фолс.</returns>
    internal bool IsRightToLeft() =>
        this.groups.Count > 0
        && this.groups.Peek().IsLocked();

    /// <summary>
    ///     Получение текста участка.
    /// </summary>
    /// <param name="run">Участок текста.</param>
    /// <returns>Текст.</returns>
    private static string GetRunText(StyledText run)
    {
        if (run.GetNormalizeUnicode())
        {
            return CodePoints.NormalizeChars(run.GetText());
        }

        return run.GetText();
    }

    /// <summary>
    ///     Получение цвета текста.
    /// </summary>
    /// <param name="run">Участок текста.</param>
    /// <returns>Цвет.</returns>
    private static ArgbColor3 GetTextColor(StyledText run)
    {
        // The fill colour is used unless it is empty and the outline colour is not. In that case
        // the outline colour is used, so text drawn only as an outline keeps a colour.
        if (!run.GetFillColor().IsEmpty()
            || run.GetOutlineColor().IsEmpty())
        {
            return run.GetFillColor();
        }

        return run.GetOutlineColor();
    }

    /// <summary>
    ///     Стили вывода секции.
    /// </summary>
    /// <param name="builder">Построитель стилей.</param>
    private void WriteZIndex(
        CssWriter2 builder)
    {
        // Only text outside any group gets z-index 1. Inside a group no z-index is written.
        if (this.groups.Count != 0)
        {
            return;
        }

        builder.WriteProperty("z-index", "1");
    }

    /// <summary>
    ///     Добавляет в стили верхние и левые отступы.
    /// </summary>
    /// <param name="run">run элемент.</param>
    /// <param name="builder">Построитель стилей.</param>
    private void WriteRunClip(
        StyledText run,
        CssWriter2 builder)
    {
        if (!EmptyChecks.IsNotZero(run.Target()))
        {
            return;
        }

        RectangleF clip = BoundsCalculator.GetBounds(run.Target());
        builder.WriteClip(clip);
    }

    /// <summary>
    ///     Добавляет в стили смещение между буквами.
    /// </summary>
    /// <param name="run">run элемент.</param>
    /// <param name="builder">Построитель стилей.</param>
    private static void WriteLetterSpacing(
        StyledText run,
        CssWriter2 builder)
    {
        // A nonzero GetRotation() value is written as letter-spacing in pt.
        if (!FloatComparer.IsZero(run.GetRotation()))
        {
            builder.WriteFloatProperty(
                "letter-spacing",
                run.GetRotation(),
                "pt");
        }
    }

    /// <summary>
    ///     Добавляет в стили межстрочный интервалы.
    /// </summary>
    /// <param name="run">run элемент.</param>
    /// <param name="builder">Построитель стилей.</param>
    private static void WriteLineHeight(
        StyledText run,
        CssWriter2 builder)
    {
        // For the listed fonts, line-height equals the font size. For example, a 14 pt run gets
        // line-height 14pt.
        if (IsCompatibleFont(run.GetFont().GetName()))
        {
            builder.WriteFloatProperty(
                "line-height",
                run.GetFont().GetSize(),
                "pt");
        }
    }

    /// <summary>
    ///     Добавляет в стили направления вывода текста.
    /// </summary>
    /// <param name="run">run элемент.</param>
    /// <param name="builder">Построитель стилей.</param>
    private void WriteDirection(
        StyledText run,
        CssWriter2 builder)
    {
        // The direction is written only when it differs from the one inherited from the enclosing
        // group. The same flag that selects NormalizeChars also selects rtl.
        if (run.GetNormalizeUnicode() != this.IsRightToLeft())
        {
            builder.WriteProperty("direction", GetDirection(run));
        }
    }

    /// <summary>
    ///     Проверка явлается ли который текст обратным.
    /// </summary>
    /// <param name="run">Исследуемый текст.</param>
    /// <returns>Строку с направлением вывода текста: слева на право - ltr, справа на лево - rtl.</returns>
    private static string GetDirection(StyledText run)
    {
        if (run.GetNormalizeUnicode())
        {
            return "rtl";
        }

        return "ltr";
    }

    /// <summary>
    ///     Определяет, требует ли элемент притока в задней плоскости (div).
    /// </summary>
    /// <param name="run">Исследуемый текст.</param>
    /// <returns>Если нужно добавить тег div - тру, в противном случае - фолс.</returns>
    private static bool HasBackground(StyledText run) =>
        run.Format() is { }
        && !run.Format().IsIdentity();

    /// <summary>
    ///     Добавляет объект графики.
    /// </summary>
    /// <param name="group">Группа с изображением.</param>
    /// <param name="clip">Зона отсечки.</param>
    private void WriteRasterGroup(
        CloneableNode group,
        RectangleF clip)
    {
        // The raster image uses 96 pixels per inch in both directions. The pixel size is derived
        // from the clip size at a scale of 1.
        const float pixelsPerInchW = 96F;
        const float pixelsPerInchH = 96F;

        MemoryStream stream = new();
        BitmapCanvas image;
        Graphics2 generator;
        Size resolution = UnitConverter5.ScaleSizeFToSize(clip.Size, 1.0F, pixelsPerInchW, pixelsPerInchH);
        image = new BitmapCanvas(
            resolution.Width,
            resolution.Height,
            pixelsPerInchW,
            pixelsPerInchH,
            PixelFormat.Format32bppArgb);
        generator = new Graphics2(image);
        try
        {
            this.RenderGroup(generator, group, resolution);
        }
        finally
        {
            ((IDisposable)generator).Dispose();
        }

        image.Save(
            stream,
            this.GetStore().Host().GetImageFormat());

        byte[] content = StreamUtils.ReadAllBytes(stream);
        DrawingShape image2 = new(
            clip.Location,
            clip.Size,
            content);

        // The bitmap goes back through the image path. The group is not pushed yet, so positioning
        // follows the enclosing group.
        this.Visit(image2);
    }

    /// <summary>
    ///     Генерирует и добавляет объект графики.
    /// </summary>
    /// <param name="generator">Генератор графики.</param>
    /// <param name="group">Группа для транслирования.</param>
    /// <param name="resolution">Разрешение в пикселах изображения</param>
    private void RenderGroup(
        Graphics2 generator,
        CloneableNode group,
        Size resolution)
    {
        generator.SetTextAntiAliasGridFit();
        generator.SetHighQualitySmoothing();

        // The bitmap is filled white first, so areas the group does not cover come out white
        // instead of transparent.
        generator.FillRectangleFromColorSource(
            ArgbColor3.White,
            0,
            0,
            resolution.Width,
            resolution.Height);

        NodeRenderer viewer = new(
            this.pageWriter.GetOptions().GetFontSettings(),
            this.pageWriter.GetOptions().GetGraphicsOptions(),
            null);
        viewer.RenderNode(
            group,
            generator);
    }

    /// <summary>
    ///     Добавляет векторную группу.
    /// </summary>
    /// <param name="group">Группа для вывода.</param>
    /// <param name="clip">Зона отсечки.</param>
    private void WriteVectorGroup(
        CloneableNode group,
        RectangleF clip)
    {
        // Same 11-unit minimum as for pending shapes. For example, a 200 by 3 clip gives a 200 by
        // 11 page.
        SizeDescriptor page = new(
            Math.Max(11, clip.Width),
            Math.Max(11, clip.Height));
        page.AddChild(group);

        this.WriteVectorPage(clip, page);
    }

    /// <summary>
    ///     Завершает отдельная группа, если это необходимо.
    /// </summary>
    private void FlushPendingShapes()
    {
        if (this.pendingShapes == null)
        {
            return;
        }

        // All collected shapes are drawn as one vector block at their joint bounds. The fresh
        // matrix replaces any earlier one and moves the bounds' top-left to 0,0. For bounds at
        // (50, 80) the content is translated by (-50, -80) and the block is then placed at (50,
        // 80).
        RectangleF clip = this.GetBoundsCalculator().Measure(this.pendingShapes);
        // The page is at least 11 by 11 units. A 4 by 30 clip gives an 11 by 30 page.
        SizeDescriptor page = new(
            Math.Max(11, clip.Width),
            Math.Max(11, clip.Height));
        this.pendingShapes.SetFormat(new TransformMatrix());
        this.pendingShapes.Format().Translate(-clip.X, -clip.Y);
        page.AddChild(this.pendingShapes);

        // Cleared before writing, so a later flush cannot emit the same shapes a second time.
        this.pendingShapes = null;

        this.WriteVectorPage(
            clip,
            page);
    }

    /// <summary>
    ///     Преобразовывает и выводит группу как векторную графику.
    /// </summary>
    /// <param name="clip">Зона отсечки.</param>
    /// <param name="page">Страница для вывода.</param>
    private void WriteVectorPage(
        RectangleF clip,
        SizeDescriptor page)
    {
        MemoryStream stream = new();
        VectorRenderer generator = this.pageWriter.CreateStreamWriter(stream);
        generator.BeginRender();
        generator.RenderPage(page);
        generator.EndRender();

        stream.Position = 0;

        this.WriteStreamBlock(
            stream,
            clip.Location,
            page.Size(),
            false);
    }

    /// <summary>
    ///     Добавляет в документ фигуру.
    /// </summary>
    /// <param name="shape">Фигура.</param>
    private void WriteShapeBlock(
        AnnotationShape shape)
    {
        AnnotationShape shape2 = GetAnalyzableShape(shape);

        PathFigure path = GetSinglePath(shape2);

        this.FlushPendingShapes();

        RectangleF clip = GetPathBounds(path);

        TargetHolder shapeColourStructure = shape2.GetFill() as TargetHolder;
        Pen2 shapeLogPen = GetPen(shape2, shapeColourStructure, clip);
        float shapePenWidth = GetPenWidth(shapeLogPen, shape2);
        clip = AdjustClipForPen(shapeLogPen, clip, shapePenWidth);

        this.GetWriter().WriteStartElement("div");
        this.GetWriter().WriteAttribute("class", this.pageWriter.DivClassName());

        CssWriter2 builder = new();
        builder.WritePosition(clip.Location);
        builder.WriteSize(clip.Size);

        WriteBackground(shapeColourStructure, builder);

        WriteBorder(shapeLogPen, clip, builder, shapePenWidth);

        this.WriteStyle(builder);

        this.GetWriter().WriteFullEndElement("div");
    }

    /// <summary>
    ///     Получает координаты зоны отсечки графического многоугольника.
    /// </summary>
    /// <param name="path">Графический многоугольник.</param>
    /// <returns>Форму обрезки.</returns>
    private static RectangleF GetPathBounds(
        PathFigure path) =>
        GeometryHelpers.GetBoundingBox(
            ((PointPath)path.GetFigures()[0]).GetPoints());

    /// <summary>
    ///     Получает объект пера, если это возможно.
    /// </summary>
    /// <param name="shape">Фигура.</param>
    /// <param name="colourStructure">Структура цвета.</param>
    /// <param name="clip">Зона отсечки.</param>
    /// <returns>Перо с менеджером свойств, если невозможно, то ноль.</returns>
    private static Pen2? GetPen(
        AnnotationShape shape,
        TargetHolder? colourStructure,
        RectangleF clip)
    {
        Pen2? logPen = shape.GetStyle();
        if (logPen is null)
        {
            // A shape with only a solid fill and a nonzero size gets a thin 0.1-unit pen in the
            // fill colour, drawn as a border.
            if (colourStructure != null
                && !FloatComparer.IsZero(clip.Height)
                && !FloatComparer.IsZero(clip.Width))
            {
                logPen = new Pen2(colourStructure.GetTarget(), 0.1F);
            }
        }

        return logPen;
    }

    /// <summary>
    ///     Получает ширину пера.
    /// </summary>
    /// <param name="logPen">Перо.</param>
    /// <param name="shape">Фигура.</param>
    /// <returns>Ширина пера.</returns>
    private static float GetPenWidth(
        Pen2? logPen,
        AnnotationShape shape)
    {
        float shapePenWidth = logPen is not null ? logPen.Width() : 0;
        if (shape.GetStyle() is not null
            && logPen is not null
            && logPen.Width() > 0)
        {
            // Only a stroke the shape has itself is widened to at least 0.75. The 0.1-unit pen
            // made above keeps its width.
            shapePenWidth = Math.Max(logPen.Width(), 0.75F);
        }

        return shapePenWidth;
    }

    /// <summary>
    ///     Сменяет зону отсечки границам.
    /// </summary>
    /// <param name="logPen">Перо.</param>
    /// <param name="clip">Зона отсечки.</param>
    /// <param name="penWidth">Ширина пера.</param>
    /// <returns>Зона отсечки.</returns>
    private static RectangleF AdjustClipForPen(
        Pen2? logPen,
        RectangleF clip,
        float penWidth)
    {
        if (logPen is not null)
        {
            float logPenMargin = -logPen.Width() / 2;
            // A horizontal line moves up by half the pen width and a vertical line moves left by
            // half, so the border straddles the path. A 2-unit pen moves a line at y = 40 to y =
            // 39.
            if (FloatComparer.IsZero(clip.Height))
            {
                clip = new RectangleF(clip.X, clip.Y + logPenMargin, clip.Width, clip.Height);
            }
            else if (FloatComparer.IsZero(clip.Width))
            {
                clip = new RectangleF(clip.X + logPenMargin, clip.Y, clip.Width, clip.Height);
            }
            else
            {
                // For a box, the margin and the shrink both depend on the gap between the widened
                // and the real pen width. With a real width of 0.5 and a widened width of 0.75,
                // the margin is 0 and the shrink is 1, so (10, 10, 100×50) becomes (10, 10,
                // 99×49). With both widths at 2, the margin is -1 and the shrink is 2, which gives
                // (9, 9, 98×48).
                float width = penWidth - logPen.Width();
                logPenMargin += width;
                float height = penWidth + width;
                clip = new RectangleF(clip.X + logPenMargin, clip.Y + logPenMargin, clip.Width - height, clip.Height - height);
            }
        }

        return clip;
    }

    /// <summary>
    ///     Добавляет в стили границы.
    /// </summary>
    /// <param name="logPen">Перо.</param>
    /// <param name="clip">Зона отсечки.</param>
    /// <param name="builder">Построитель стилей.</param>
    /// <param name="pixelBorderWidth">Ширина границы.</param>
    private static void WriteBorder(
        Pen2? logPen,
        RectangleF clip,
        CssWriter2 builder,
        float pixelBorderWidth)
    {
        if (logPen is not null)
        {
            ArgbColor3 borderColour = ((TargetHolder)logPen.Brush()).GetTarget();
            string borderStyle = "border";//Меняться только для линий. Линия - верхняя граница.
            string width = CssWriter2.FormatValue(pixelBorderWidth, "pt");
            if (FloatComparer.IsZero(clip.Height))
            {
                borderStyle = "border-top";
            }

            // This check runs last, so a path with zero width and zero height gets border-left.
            if (FloatComparer.IsZero(clip.Width))
            {
                borderStyle = "border-left";
            }

            builder.WriteProperty(
                borderStyle,
                $"solid {width} {CssValueFormatter.FormatRgbaColor(borderColour)}");
        }
    }

    /// <summary>
    ///     Добавляет в стили цвет фона.
    /// </summary>
    /// <param name="colourStructure">Цвет фона</param>
    /// <param name="builder">Построитель стилей.</param>
    private static void WriteBackground(
        TargetHolder? colourStructure,
        CssWriter2 builder)
    {
        if (colourStructure != null)
        {
            builder.WriteProperty(
                "background-color",
                CssValueFormatter.FormatRgbaColor(colourStructure.GetTarget()));
        }
    }

    /// <summary>
    ///     Определяет может ли фигура интерпретироваться как блок.
    /// </summary>
    /// <param name="shape">Фигура.</param>
    /// <returns>Если фигура может быть интерпретирована как блок - тру, в противном случае - фолс.</returns>
    private static bool IsBlockShape(
        AnnotationShape shape)
    {
        // A shape is written as a styled div only when it has no target, its fill and stroke are
        // absent or solid, the stroke is not dashed, and its transformed path is axis-aligned.
        if (shape.Target() is not null)
        {
            return false;
        }

        if (!IsSolidBrush(shape.GetFill()))
        {
            return false;
        }

        if (shape.GetStyle() is not null
            && (shape.GetStyle().DashPattern().Length > 0
                || !IsSolidBrush(shape.GetStyle().Brush())))
        {
            return false;
        }

        if (!IsRectangular(GetSinglePath(GetAnalyzableShape(shape))))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    ///     Получает фигуру для анализа графического примитива.
    /// </summary>
    /// <param name="shape">Фигура.</param>
    /// <returns>Фигура для анализа.</returns>
    private static AnnotationShape GetAnalyzableShape(
        AnnotationShape shape)
    {
        AnnotationShape analyzableShape = shape.Duplicate();
        TransformMatrix shapeMatrix = analyzableShape.Format();
        // The shape's own matrix is applied to a duplicate. After this, a rotated rectangle fails
        // the axis test, and WriteShapeBlock places the div using page coordinates.
        if (shapeMatrix is not null && !shapeMatrix.IsIdentity())
        {
            analyzableShape.ApplyTransform(shapeMatrix);
        }

        return analyzableShape;
    }

    /// <summary>
    ///     Проверяет, является ли кисть сплошной.
    /// </summary>
    /// <param name="brush">Кисть.</param>
    /// <returns>Если кисти нет или она сплошная - тру, в противном случае - фолс.</returns>
    private static bool IsSolidBrush(
        Brush2 brush)
    {
        return brush is null
               || brush.GetKind() == BrushKind.Solid;
    }

    /// <summary>
    ///     Получает графический неразрывный путь для анализа.
    /// </summary>
    /// <param name="shape">Фигура.</param>
    /// <returns>Графический неразрывный путь для анализа.</returns>
    private static PathFigure? GetSinglePath(
        AnnotationShape shape)
    {
        // Null is returned when there is no path, more than one subpath, or a figure that is not a
        // single PointPath. IsRectangular then rejects the shape.
        if (shape.GetGeometry().GetPaths().Count == 0
            || shape.GetGeometry().GetSubpathCount() > 1)
        {
            return null;
        }

        PathFigure path = shape.GetGeometry().GetPaths()[0];
        if (path.GetFigureCount() == 0
            || path.GetFigureCount() > 1)
        {
            return null;
        }

        if (path.GetFigures()[0] is not PointPath)
        {
            return null;
        }

        return path;
    }

    /// <summary>
    ///     Анализирует графический путь на тождество прямоугольнику.
    /// </summary>
    /// <param name="path">Графический путь.</param>
    /// <returns>Если тож. прямоугольнику - тру, в противном случае - фолс.</returns>
    private static bool IsRectangular(
        PathFigure? path)
    {
        if (path is null)
        {
            return false;
        }

        PointPath figure = (PointPath)path.GetFigures()[0];
        // A two-point path counts as a block when it is horizontal or vertical. It is not checked
        // for being closed.
        if (figure.GetPoints().GetCount() == 2)
        {
            PointF start = figure.GetPoints()[0];
            PointF end = figure.GetPoints()[1];
            return FloatComparer.AreEqual(start.X, end.X) || FloatComparer.AreEqual(start.Y, end.Y);
        }
        else if (figure.GetPoints().GetCount() == 4)
        {
            PointF a = figure.GetPoints()[0];
            PointF b = figure.GetPoints()[1];
            PointF c = figure.GetPoints()[2];
            PointF d = figure.GetPoints()[3];
            // A four-point path counts only when it is closed and every edge, including the edge
            // from d back to a, shares an X or a Y value.
            if (path.IsClosed())
            {
                //    ad
                //   ab
                //  bc
                // cd
                return (FloatComparer.AreEqual(a.X, b.X) || FloatComparer.AreEqual(a.Y, b.Y))
                       && (FloatComparer.AreEqual(b.X, c.X) || FloatComparer.AreEqual(b.Y, c.Y))
                       && (FloatComparer.AreEqual(c.X, d.X) || FloatComparer.AreEqual(c.Y, d.Y))
                       && (FloatComparer.AreEqual(d.X, a.X) || FloatComparer.AreEqual(d.Y, a.Y));
            }

            return false;
        }

        return false;
    }

    /// <summary>
    ///     Получает координаты стиля и смещения.
    /// </summary>
    /// <param name="position">Позиция элемента.</param>
    /// <param name="size">Размер элемента.</param>
    /// <returns>В атрибуте Size - размер стиля, в Location - смещения от родителя.</returns>
    private RectangleF GetStyleRectangle(
        PointF position,
        SizeF size)
    {
        CloneableNode? node = this.groups.Count > 0 ? this.groups.Peek() : null;
        RectangleF clip = new(position, size);

        // корректирует координаты стиля для компонентов (используется для преобразования кода и добавления тегов в html).
        if (IsCorrectedLine(node))
        {
            // Only the innermost open group is checked. Its scale and offset are applied to the
            // element's rectangle directly.
            clip = GeometryHelpers.TransformRectangle(clip, node.Format());
        }

        return clip;
    }

    /// <summary>
    ///     Замена символов шрифтов при необходимости, при наличии шрифтов для шрифта.
    /// </summary>
    /// <param name="text">Текст текущего run.</param>
    /// <param name="font">Шрифт run.</param>
    /// <returns>Строка с новыми символами.</returns>
    private static string? GetSymbolText(
        string text,
        string font)
    {
        if (!TextUtilities.HasText(text))
        {
            return null;
        }

        if (text.Length > 1)
        {
            return null; // Проверяем и заменяем только одиночные символы
        }

        CharacterLookupTable? table = null;
        if (font == "Symbol")
        {
            table = CharacterLookupTable.FirstTable;
        }
        else if (font == "Wingdings")
        {
            table = CharacterLookupTable.SecondTable;
        }

        // Only the Symbol and Wingdings fonts have a table. Any other font returns null, so the
        // text is left unchanged.
        return MapCharacters(text, table);
    }

    /// <summary>
    ///     Заменяет символы по соответствию код ucs -> символ в строке.
    /// </summary>
    /// <param name="text">Текст.</param>
    /// <param name="mapper">Табл. соответствия.</param>
    /// <returns>Строка с новыми символами.</returns>
    private static string? MapCharacters(
        string text,
        CharacterLookupTable? mapper)
    {
        if (mapper is null
            || !TextUtilities.HasText(text))
        {
            return null;
        }

        char c;
        int unicode;
        StringBuilder res = new(text.Length);
        foreach (char literal in text)
        {
            c = literal;
            // Each character is looked up on its own. A single zero result discards the whole
            // mapping.
            unicode = mapper.Lookup(c);
            if (unicode == 0)
            {
                return null; // если имеется нулевой элемент, значит таблица не содержит данные константы, следовательно, таблица есть не корректна
            }

            res.Append(CodePoints.FromCodePoint(unicode));
        }

        return res.ToString();
    }

    /// <summary>
    ///     Проверяет, находится ли шрифт в списке.
    /// </summary>
    /// <param name="fontName">Шрифт.</param>
    /// <returns>Шрифт в списке - тру, в противном случае - фолс.</returns>
    private static bool IsCompatibleFont(
        string fontName) =>
        ArrayComparer.Contains(compatibleFonts, fontName);

    /// <summary>
    ///     Проверяет является ли группа исправленной линией.
    /// </summary>
    /// <param name="master">Группа-родитель.</param>
    /// <returns>Если линия - тру, иначе - фолс.</returns>
    private static bool IsCorrectedLine(
        CloneableNode? master)
    {
        DrawingShape? line;

        #region Предусловия
        if (master == null)
        {
            return false;
        }

        if (master.GetChildCount() != 1)
        {
            return false;
        }

        if (master[0] is not DrawingShape)
        {
            return false;
        }

        line = (DrawingShape)master[0];
        #endregion

        TransformMatrix matrix = master.Format();
        if (matrix == null)
        {
            return false;
        }

        // Only a group holding exactly one raster image, with a matrix that has no M12 or M21
        // part, qualifies. EMF and WMF images never qualify.
        return FloatComparer.IsZero(matrix.M12())
               && FloatComparer.IsZero(matrix.M21())
               && (line.GetKind() != ImageKind.Emf)
               && (line.GetKind() != ImageKind.Wmf);
    }

    /// <summary>
    ///     Проверяет, имеет ли группа определенную матрицу.
    /// </summary>
    /// <param name="master">Группа-родитель.</param>
    /// <returns>Если матрица есть - тру, иначе - фолс.</returns>
    private static bool HasFlippedMatrix(
        CloneableNode? master)
    {
        return master is not null && master.Format() is not null && (master.Format().M11() < 0 || (master.Format().M22() < 0));
    }

    /// <summary>
    ///     Записывает атрибут стиля.
    /// </summary>
    /// <param name="builder">Строитель стилей.</param>
    private void WriteStyle(
        CssWriter2 builder)
    {
        string styleAttributeValue = builder.ToString();
        // When the builder is empty, no style attribute is written.
        if (TextUtilities.HasText(styleAttributeValue))
        {
            this.GetWriter().WriteAttribute(
                "style",
                styleAttributeValue);
        }
    }

    /// <summary>
    ///     Добавляет аттрибут "alt" или "title".
    /// </summary>
    /// <param name="isImage">Если обрабатывается изображения - тру, иначе - фолс.</param>
    private void WriteTitle(
        bool isImage)
    {
        if (!TextUtilities.HasText(this.pageWriter.GetLayoutCss()))
        {
            return;
        }

        /*
         * Факт, элемент для провайдеринга в общем случае тег графики <img>
         * Следовательно, необходимо понимать, что элемент это графика или нет, для вывода соответствующего атрибута "alt" или "title"
         */
        string attrType = isImage ? "alt" : "title";
        // The layout text is used once, on the first element that gets a title or alt, and is then
        // cleared.
        this.GetWriter().WriteAttribute(attrType, this.pageWriter.GetLayoutCss());
        //Ограничения единоразовости.
        this.pageWriter.SetLayoutCss(string.Empty);
    }

    /// <summary>
    ///     Инструмент анализа графических объектов.
    /// </summary>
    /// <returns>Инструмент анализа графических объектов.</returns>
    private BoundsCalculator2 GetBoundsCalculator() =>
        this.boundsCalculator ??= new BoundsCalculator2();

    /// <summary>
    ///     Возвращает состояние вывода группы.
    /// </summary>
    /// <returns>Если группу не будет работать - тру, если работать - фолс.</returns>
    private bool IsInsideRenderedGroup() =>
        this.groups.Count > 0 && this.groups.Peek().IsVisible();
}
