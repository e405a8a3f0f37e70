/*
 * Writes a document's element tree through one shared AttributeWriter2. BeginDocument opens a root
 * element, which is a full document when standalone is set, and an inner group scaled by 4/3.
 * CloseElements closes both in reverse order. Between those two calls, callers write entities,
 * bitmaps, labels and bounds, and the private helpers supply link, mask and font-style values.
 * Absolute links and unsupported anchors do not stop the export: they are logged to the
 * ExportContext under the name saved by BeginDocument.
 */
namespace ZenviNor.Internal
{
  internal class AttributeStore
  {
    /// <summary>
    /// Holds WriteTextRuns' result from BeginGroup, so EndGroup calls FinishWriting only when that
    /// call reported it had started output.
    /// </summary>
    private bool groupStarted;
    private readonly ExportContext context;
    private readonly AttributeWriter2 writer;
    /// <summary>
    /// Chooses between a full document (StartDocument/EndDocument, two extra root attributes,
    /// optional header comment) and a nested element; it also picks the link format in GetLinkHref.
    /// </summary>
    private readonly bool standalone;
    /// <summary>
    /// Set by BeginDocument and read only when building logged messages.
    /// </summary>
    private string documentName;

    internal AttributeStore(ExportContext context, AttributeWriter2 writer, bool standalone)
    {
      this.context = context;
      this.writer = writer;
      this.standalone = standalone;
    }

    /// <summary>
    /// Leaves two elements open, the root and the inner group, so exactly one CloseElements call
    /// must follow the writes that go inside them.
    /// </summary>
    internal virtual void BeginDocument(string name, float width, float height)
    {
      this.documentName = name;
      if (this.standalone)
        this.writer.StartDocument(ResourceStrings2.GetString(-922775880));
      else
        this.writer.WriteStartElement(ResourceStrings2.GetString(-922775880));
      if (this.standalone)
      {
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923396443), ResourceStrings2.GetString(-923388334));
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923404877), ResourceStrings2.GetString(-922775928));
      }
      this.writer.WriteAttribute(ResourceStrings2.GetString(-922776270), ResourceStrings2.GetString(-922777118));
      this.writer.WriteAttribute(ResourceStrings2.GetString(-923311213), EnumNames.ToScreenDpi(width));
      this.writer.WriteAttribute(ResourceStrings2.GetString(-923311257), EnumNames.ToScreenDpi(height));
      this.writer.WriteAttribute(ResourceStrings2.GetString(-923398813), string.Format(ResourceStrings2.GetString(-922775982), (object) name));
      // The comment goes straight to the underlying writer after the root attributes, and only
      // when the owner's bxle() text is non-empty and output is standalone.
      if (BinaryUtil.IsNonEmpty(this.context.GetOwner().bxle()) && this.standalone)
        this.writer.GetWriter().WriteComment(string.Format(ResourceStrings2.GetString(-922776029), (object) this.context.GetOwner().bxle()));
      // Everything written after this sits inside a group whose transform is scaled by about 4/3
      // on both axes, prepended; its id is empty, so the base WriteIdentifier adds nothing.
      this.writer.WriteStartElement(ResourceStrings2.GetString(-922776004));
      this.WriteIdentifier(string.Empty);
      Transform2 scale = new Transform2();
      scale.ayof(1.33333337f, 1.33333337f, MatrixOrder.Prepend);
      this.writer.WriteAttribute(ResourceStrings2.GetString(-923394829), scale);
    }

    /// <summary>
    /// Closes the inner group first, then the root: with EndDocument when standalone, otherwise
    /// with a second end element.
    /// </summary>
    internal virtual void CloseElements()
    {
      this.writer.WriteEndElement();
      if (this.standalone)
        this.writer.EndDocument();
      else
        this.writer.WriteEndElement();
    }

    /// <summary>
    /// The element opened here stays open on every return path below, so that child elements land
    /// inside it; WriteEnd must close it.
    /// </summary>
    internal virtual void WriteEntity(VisitableNode2 node)
    {
      this.writer.WriteStartElement(ResourceStrings2.GetString(-922776004));
      this.WriteIdentifier(string.Empty);
      if (node.GetValue() != null)
      {
        this.WarnAbsoluteLink(node.GetValue());
        this.writer.WriteAttribute(ResourceStrings2.GetString(-922776049), this.GetLinkHref(node.GetValue()));
      }
      if (node.GetCurrent() != null)
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923394829), node.GetCurrent());
      // A node that fails HasNonZeroCount gets no line data, but its element is still left open.
      if (!NodeTests.HasNonZeroCount(node))
        return;
      TextLineCollector collector = new TextLineCollector();
      if (node.__n85d7affde94dbc39d11de3a6() == null)
        return;
      string[] lines = collector.CollectLines(node.__n85d7affde94dbc39d11de3a6(), (Transform2) null);
      // With no current transform on the line source, the first collected string becomes a plain
      // attribute. With one, the string is wrapped in two nested child elements that carry that
      // transform.
      if (node.__n85d7affde94dbc39d11de3a6().GetCurrent() == null)
      {
        if (lines.Length == 0)
          return;
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923395526), lines[0]);
      }
      else
      {
        this.writer.WriteStartElement(ResourceStrings2.GetString(-922775581));
        this.writer.WriteStartElement(ResourceStrings2.GetString(-922775567));
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923394618), node.__n85d7affde94dbc39d11de3a6().GetCurrent());
        // Writing has a side effect here: the source object's fill mode is changed to Alternate.
        node.__n85d7affde94dbc39d11de3a6().SetClip(PolygonFillMode.Alternate);
        if (lines.Length != 0)
          this.writer.WriteAttribute(ResourceStrings2.GetString(-923395085), lines[0]);
        this.writer.WriteEndElement();
        this.writer.WriteEndElement();
      }
    }

    /// <summary>
    /// Closes exactly one element, the one WriteEntity left open, so calls must pair one to one.
    /// </summary>
    internal virtual void WriteEnd(VisitableNode2 node) => this.writer.WriteEndElement();

    internal virtual void BeginGroup(ShapeGroup group, Transform2 transform)
    {
      this.groupStarted = StyleWriterHelpers.WriteTextRuns(this.writer, this.context, group, transform);
    }

    internal virtual void EndGroup(ShapeGroup group)
    {
      if (!this.groupStarted)
        return;
      StyleWriterHelpers.FinishWriting(this.writer);
    }

    /// <summary>
    /// Self-contained: it opens and closes its own element. Inside go an optional link, the first
    /// string collected from the texture's bounds under the given transform, an optional mask, then
    /// a child holding a clamped image brush.
    /// </summary>
    internal virtual void WriteTextElement(BitmapTexture texture, Transform2 transform)
    {
      this.writer.WriteStartElement(ResourceStrings2.GetString(-922775602));
      if (texture.GetValue() != null)
      {
        this.WarnAbsoluteLink(texture.GetValue());
        this.writer.WriteAttribute(ResourceStrings2.GetString(-922776049), this.GetLinkHref(texture.GetValue()));
      }
      ShapeGroup bounds = ShapeGroup.FromBounds(new FloatRect(texture.GetOrigin().ToPointF(), texture.GetSize()));
      TextLineCollector collector = new TextLineCollector();
      string[] lines = collector.CollectLines(bounds, transform);
      if (lines.Length != 0)
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923395565), lines[0]);
      if (texture.GetMask() != null)
        this.WriteMask(texture);
      this.writer.WriteStartElement(ResourceStrings2.GetString(-922775597));
      BrushRenderer.DrawImageBrush(this.writer, this.context, texture.GetPixelData(), texture.GetPalette(), texture.BuildPlacement(), WrapMode2.Clamp, (Transform2) null);
      this.writer.WriteEndElement();
      this.writer.WriteEndElement();
    }

    /// <summary>
    /// Writes nothing if escaping and bidi filtering leave an empty string. Otherwise it writes one
    /// element with position, text, color, size, font and optional transform, line and link
    /// attributes.
    /// </summary>
    internal virtual void WriteLabel(TextShape shape, Transform2 transform)
    {
      string escaped = this.writer.EscapeXml(shape.GetText(), shape.GetColor() != null);
      string text = this.context.FilterBidiControls(shape.GetFont().GetFont(), escaped);
      if (BinaryUtil.IsNonEmpty(text))
      {
        if (text.StartsWith(ResourceStrings2.GetString(-923326331)))
          text = ResourceStrings2.GetString(-922775645) + text;
        this.writer.WriteStartElement(ResourceStrings2.GetString(-922775638));
        Vector3D2 position = shape.GetPosition();
        if (transform != null)
          position = transform.ayod(position);
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923395270), position.GetX());
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923395316), position.GetY());
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923394602), text);
        // Both (0,0) and (0,size) go through transform.ayod, and their distance becomes the size,
        // so any offset applied equally to both points cancels out. If ayod doubled y, size 10
        // would become 20.
        double size = (double) shape.GetFont().GetSize();
        if (transform != (Transform2) null)
        {
          Vector3D2 origin = new Vector3D2(0.0, 0.0);
          Vector3D2 top = new Vector3D2(0.0, size);
          Vector3D2 transformedOrigin = transform.ayod(origin);
          Vector3D2 transformedTop = transform.ayod(top);
          size = Vector3D2.Magnitude(transformedTop - transformedOrigin);
        }
        if (shape.GetColor() != null)
        {
          PercentageListFormatter formatter = new PercentageListFormatter(shape.GetColor());
          // Formatted against the already-transformed size, so this must run after the scaling
          // step.
          this.writer.WriteAttribute(ResourceStrings2.GetString(-923395151), formatter.FormatPercentages((float) size));
        }
        // A non-transparent anchor only logs an UnsupportedFeature entry naming the document; the
        // anchor still feeds the color choice below.
        if (shape.GetAnchor() != ArgbColor3.Transparent)
          this.context.AddEntry(EntryKind2.UnsupportedFeature, string.Format(ResourceStrings2.GetString(-922775619), (object) this.documentName));
        // Color falls back in order: the origin if non-empty, else the anchor if non-empty, else
        // black.
        ArgbColor3 color = shape.GetOrigin().IsEmpty() ? (shape.GetAnchor().IsEmpty() ? ArgbColor3.Black : shape.GetAnchor()) : shape.GetOrigin();
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923395131), color);
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923395109), size);
        string fontFamily = this.context.__nd3b6fbbeff93b8e435f05469(shape.GetFont().GetFont());
        this.writer.WriteAttribute(ResourceStrings2.GetString(-922775801), fontFamily);
        string fontStyle = AttributeStore.GetFontStyle(shape.GetFont());
        if (BinaryUtil.IsNonEmpty(fontStyle))
          this.writer.WriteAttribute(ResourceStrings2.GetString(-923395044), fontStyle);
        if (shape.GetCurrent() != (Transform2) null)
          this.writer.WriteAttribute(ResourceStrings2.GetString(-923394829), shape.GetCurrent());
        if (shape.__n85d7affde94dbc39d11de3a6() != null)
        {
          TextLineCollector collector = new TextLineCollector();
          string[] lines = collector.CollectLines(shape.__n85d7affde94dbc39d11de3a6(), (Transform2) null);
          if (lines.Length != 0)
            this.writer.WriteAttribute(ResourceStrings2.GetString(-923395526), lines[0]);
        }
        // Only links whose kind is 0 are written; other kinds are dropped without a log entry.
        if (shape.GetValue() != null && (int) shape.GetValue().GetKind() == 0)
        {
          this.WarnAbsoluteLink(shape.GetValue());
          this.writer.WriteAttribute(ResourceStrings2.GetString(-922776049), this.GetLinkHref(shape.GetValue()));
        }
        this.writer.WriteEndElement();
      }
    }

    /// <summary>
    /// Writes a closed element holding the id, a translation built from the offset's clamped x and
    /// y, and a transparent color.
    /// </summary>
    internal void WriteBounds(string id, Offset2D offset)
    {
      this.writer.WriteStartElement(ResourceStrings2.GetString(-922775602));
      this.writer.WriteAttribute(ResourceStrings2.GetString(-923398813), id);
      string translation = string.Format(ResourceStrings2.GetString(-922775799), (object) TextConversion.FormatFloatClamped(offset.GetX()), (object) TextConversion.FormatFloatClamped(offset.GetY()));
      this.writer.WriteAttribute(ResourceStrings2.GetString(-923395565), translation);
      this.writer.WriteAttribute(ResourceStrings2.GetString(-923395131), ArgbColor3.Transparent);
      this.writer.WriteEndElement();
    }

    /// <summary>
    /// Null or empty ids write nothing, which covers the empty ids passed by BeginDocument and
    /// WriteEntity; an override can change this.
    /// </summary>
    protected virtual void WriteIdentifier(string id)
    {
      if (string.IsNullOrEmpty(id))
        return;
      this.writer.WriteAttribute(ResourceStrings2.GetString(-923398813), id);
    }

    /// <summary>
    /// The started element stays open whether or not a transform is given; callers close it with
    /// WriteClose.
    /// </summary>
    protected void WriteTransform(Transform2 transform)
    {
      this.writer.WriteStartElement(ResourceStrings2.GetString(-922776004));
      if (transform == (Transform2) null)
        return;
      this.writer.WriteAttribute(ResourceStrings2.GetString(-923394829), transform);
    }

    protected void WriteClose() => this.writer.WriteEndElement();

    /// <summary>
    /// Returns a style only when the font's style differs from its base font's dwok() value, with
    /// bold-and-italic checked before either alone. An empty result makes WriteLabel skip the
    /// attribute.
    /// </summary>
    private static string GetFontStyle(TextFont2 font)
    {
      string empty = string.Empty;
      if (font.GetFont().dwok() != font.GetStyle())
      {
        if (font.IsBold() && font.IsItalic())
          empty = ResourceStrings2.GetString(-922775783);
        else if (font.IsBold())
          empty = ResourceStrings2.GetString(-922779394);
        else if (font.IsItalic())
          empty = ResourceStrings2.GetString(-922779447);
      }
      return empty;
    }

    /// <summary>
    /// Prefixed links become a formatted reference to the context's indexed label for the target,
    /// using a format chosen by standalone; other links pass their target through unchanged.
    /// </summary>
    private string GetLinkHref(LinkTarget link) => link.IsPrefixed() ? string.Format(this.standalone ? ResourceStrings2.GetString(-922779486) : ResourceStrings2.GetString(-923325517), (object) this.context.GetIndexedLabel(link.GetTarget())) : link.GetTarget();

    /// <summary>
    /// Maps the mask colors onto a copy of the pixel data, saves it as PNG in memory, and draws
    /// those bytes as a clamped brush inside its own element. The buffer is disposed even if a step
    /// throws.
    /// </summary>
    private void WriteMask(BitmapTexture texture)
    {
      this.writer.WriteStartElement(ResourceStrings2.GetString(-922779518));
      ImageBuffer buffer = new ImageBuffer(texture.GetPixelData());
      try
      {
        buffer.ApplyColorMapping(texture.GetMask());
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
        {
          buffer.Save((System.IO.Stream) memoryStream, ImageFormat.Png);
          BrushRenderer.DrawImageBrush(this.writer, this.context, memoryStream.ToArray(), texture.GetPalette(), texture.BuildPlacement(), WrapMode2.Clamp, (Transform2) null);
        }
      }
      finally
      {
        ((System.IDisposable) buffer)?.Dispose();
      }
      this.writer.WriteEndElement();
    }

    /// <summary>
    /// Only logs an AbsoluteReference entry; the caller still writes the link unchanged.
    /// </summary>
    private void WarnAbsoluteLink(LinkTarget link)
    {
      if (!PathUtility.IsAbsolute(link.GetTarget()))
        return;
      this.context.AddEntry(EntryKind2.AbsoluteReference, string.Format(ResourceStrings2.GetString(-922779493), (object) this.documentName));
    }
  }
}
