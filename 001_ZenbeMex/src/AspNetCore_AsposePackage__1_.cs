    /// <summary>
    /// Builds a drawing shape from the reader's current anchor element: its attributes are read
    /// first, then its children are turned into a shape, which is placed through the context's
    /// document and given the collected values. Children are chosen by element name. A plain shape
    /// is filled by f8a.f, an unknown-type shape is built by the context, and a group goes through
    /// ReadGroup. ReadGroup joins a member description from ReadGroupMember with an inner shape,
    /// wrapping the inner shape in a new paragraph inside the member's qP group. Every method uses
    /// the one reader from context.AEa1RIb(), so each must finish its element before the caller's
    /// loop continues. The file also holds an RGa subclass with a shared instance, a list-label
    /// text joiner, and a factory for the nodes of a PAGE field.
    /// </summary>
    internal static class fEa
  {
    internal static void a(DEa context)
    {
      Mua reader = context.AEa1RIb();
      Uh behindDoc = null;
      string layoutInCell = null;
      string allowOverlap = null;
      string cellMergeFlags = null;
      while (((Lua) reader).r())
      {
        string name = reader.z();
        if (!(name == "BehindDoc"))
        {
          if (!(name == "LayoutInCell"))
          {
            if (!(name == "AllowOverlap"))
            {
              if (name == "CellMergeFlags")
                cellMergeFlags = ((Lua) reader).B();
            }
            else
              allowOverlap = ((Lua) reader).B();
          }
          else
            layoutInCell = ((Lua) reader).B();
        }
        else
        {
          behindDoc = K7a.d(((Lua) reader).B());
          // A BehindDoc value that K7a.d maps to Uh.Gb counts as absent, so attribute 385 is not
          // set for it.
          if (behindDoc == Uh.Gb)
            behindDoc = null;
        }
      }
      reader.q();
      // When the children yield no shape, a default rectangle stands in, so the attributes below
      // always have a target.
      ZenbeMex.Drawing.Shape shape = fEa.ReadShapeContent(context) ?? fEa.CreateShape(context.AEa1RIa());
      context.AEa1RIa().fa(shape);
      if (behindDoc != null)
        shape.SetShapeAttr(385, behindDoc);
      if (layoutInCell != null)
        shape.SetShapeAttr(4147, layoutInCell);
      if (allowOverlap != null)
        shape.SetShapeAttr(4148, allowOverlap);
      if (cellMergeFlags == null)
        return;
      shape.SetShapeAttr(4149, cellMergeFlags);
    }

    private static ZenbeMex.Drawing.Shape CreateShape(ZenbeMex.DocumentBase document)
    {
      return new ZenbeMex.Drawing.Shape(document, ZenbeMex.Drawing.ShapeType.Rectangle);
    }

    private static ZenbeMex.Drawing.Shape ReadShapeContent(DEa context)
    {
      Mua reader = context.AEa1RIb();
      ZenbeMex.Drawing.Shape shape = null;
      string elementName = reader.z();
      // If several recognised children appear, the last one read replaces any earlier shape.
      while (reader.d(elementName))
      {
        string name = reader.z();
        if (!(name == "Shape"))
        {
          if (!(name == "Group"))
          {
            if (name == "ShapeTypeUnknown")
            {
              shape = (ZenbeMex.Drawing.Shape) ((CEa) context).CEa1RIa(new jbb());
              // The shape the context built is removed from the document node again and handed
              // back for the caller to place.
              context.AEa1RIa().RemoveChild<ZenbeMex.Drawing.Shape>(shape);
            }
            else
              reader.Lua1RIg();
          }
          else
            shape = fEa.ReadGroup(context);
        }
        else
        {
          shape = fEa.CreateShape(context.AEa1RIa());
          f8a.f(context, shape);
        }
      }
      return shape;
    }

    private static ZenbeMex.Drawing.Shape ReadGroup(DEa context)
    {
      ZenbeMex.Drawing.Shape shape = null;
      ZenbeMex.Drawing.Shape childShape = null;
      Mua reader = context.AEa1RIb();
      while (reader.d("Group"))
      {
        string name = reader.z();
        if (!(name == "ShapeGroup"))
        {
          if (name == "Shape")
            shape = fEa.ReadGroupMember(context);
          else
            reader.n(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Nrx, reader.z());
        }
        else
          childShape = fEa.ReadShapeContent(context);
      }
      // With an inner shape but no member, a VML shape is returned alone; any other gets a new
      // rectangle with an empty qP group as host. With only a member, Df1RIo(790) is applied. With
      // neither, null is returned.
      if (childShape != null)
      {
        if (shape == null)
        {
          if (childShape.MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Vml)
            return childShape;
          shape = fEa.CreateShape(context.AEa1RIa());
          shape.B().cc(new qP());
        }
        qP group = shape.B().bc();
        ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(context.AEa1RIa());
        paragraph.AppendChild<ZenbeMex.Drawing.Shape>(childShape);
        group.d(paragraph);
      }
      else if (shape != null)
        shape.B().Df1RIo(790);
      return shape;
    }

    private static ZenbeMex.Drawing.Shape ReadGroupMember(DEa context)
    {
      Mua reader = context.AEa1RIb();
      qP group = new qP();
      bool found = false;
      while (((Lua) reader).r())
      {
        if (reader.z() == "ShapeGroupItem")
        {
          string attr = ((Lua) reader).B();
          // An item counts only if VO.d accepts the raw value and hFa.L accepts reader.M's result
          // for it; rejected items are dropped without a warning.
          if (VO.d(attr) && hFa.L(reader.M(attr)))
          {
            found = true;
            group.f(attr);
          }
        }
        else
          reader.o(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Nrx, reader.z());
      }
      reader.q();
      // Without a valid item, the element goes to reader.Lua1RIg() and null is returned, which
      // ReadGroup treats as no member.
      if (!found)
      {
        reader.Lua1RIg();
        return null;
      }
      ZenbeMex.Drawing.Shape shape = fEa.ReadShapeContent(context);
      if (shape == null)
        shape = fEa.CreateShape(context.AEa1RIa());
      shape.B().cc(group);
      return shape;
    }
  }
/// <summary>
/// RGa subclass whose constructors only pass their argument to the base; a is a shared instance
/// built from MIa.d.
/// </summary>
internal sealed class fJa : RGa
{
  internal fJa(MIa value)
    : base(value)
  {
  }

  internal fJa(nMa value)
    : base(value)
  {
  }

  internal fJa(RGa value)
    : base(value)
  {
  }

  internal static readonly fJa a = new fJa(MIa.d);
}
internal sealed class fRa : IQa
{
  internal fRa(
    ZenbeMex.Paragraph paragraph,
    fKa first,
    fKa second,
    fKa third,
    fKa fourth,
    bool firstFlag,
    bool secondFlag)
    : base(paragraph, first, second, third, fourth, firstFlag, secondFlag)
  {
  }

  internal override fKa IQa1RIr(fKa text, fKa tail, ZenbeMex.Lists.ListLevel level)
  {
    // With q() true and a level whose trailing character is Tab, the result is m()+text+o()+tail;
    // a non-Tab level gives null. Otherwise the result is m()+text+tail, unless Fs.j accepts
    // tail.d(), which also gives null.
    if (this.q() && level != null)
    {
      if (level.TrailingCharacter == ZenbeMex.Lists.ListTrailingCharacter.Tab)
        return this.m() + text + this.o() + tail;
    }
    else if (!Fs.j(tail.d()))
      return this.m() + text + tail;
    return null;
  }
}
internal static class fWa
{
  internal static ZenbeMex.Node[] a(ZenbeMex.DocumentBase document, jbb attributes)
  {
    // Shortcut that supplies the PAGE field type and its code string.
    return fWa.b(document, attributes, ZenbeMex.Fields.FieldType.FieldPage, " PAGE   \\* MERGEFORMAT");
  }

  internal static ZenbeMex.Node[] b(
    ZenbeMex.DocumentBase document,
    jbb attributes,
    ZenbeMex.Fields.FieldType fieldType,
    string fieldCode)
  {
    // The five nodes are in field order: start, code run, separator, result run with the value
    // "1", end. Each node gets its own sY.a<jbb>(attributes) call.
    return new ZenbeMex.Node[]
    {
      new ZenbeMex.Fields.FieldStart(document, sY.a<jbb>(attributes), fieldType),
      new ZenbeMex.Run(document, fieldCode, sY.a<jbb>(attributes)),
      new ZenbeMex.Fields.FieldSeparator(document, sY.a<jbb>(attributes), fieldType, (bca) null),
      new ZenbeMex.Run(document, "1", sY.a<jbb>(attributes)),
      new ZenbeMex.Fields.FieldEnd(document, sY.a<jbb>(attributes), fieldType, true)
    };
  }
}
