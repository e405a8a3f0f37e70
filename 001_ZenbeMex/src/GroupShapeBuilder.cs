/// <summary>
/// Reads a group element from the loader's current reader into a VML GroupShape, then reads its
/// children into that group. The entry points compare the current element name against a fixed set
/// of accepted names and return null for anything else. BuildGroupShape creates the group,
/// registers it with the loader, picks an adapter type from the element kind and walks the children
/// with a short-lived instance of this class. Child shapes and groups go to their own readers
/// through the same loader, and unknown or kind-mismatched children are skipped with csnv.
/// </summary>
internal sealed class GroupShapeBuilder : ParserBase2
{
    /// <summary>
    /// Shared loader whose current context supplies the reader and through which the shapes read
    /// here are registered.
    /// </summary>
    readonly DocumentLoader5 loader;

    GroupShapeBuilder(DocumentLoader5 loader)
    {
        this.loader = loader;
    }

    internal static ZenbeMex.Drawing.GroupShape CreateGroupShape(DocumentLoader5 loader)
    {
        string name = loader.CurrentContext().aavj();

        // Any other element name yields null and no group is built.
        return name != StringTable.cgza(1247250029) && name != StringTable.cgza(1247250095) ? null : BuildGroupShape(loader, name);
    }

    internal static ZenbeMex.Drawing.GroupShape CreateGroupShapeWithLock(DocumentLoader5 loader)
    {
        string name = loader.CurrentContext().aavj();
        if (name != StringTable.cgza(1247250053) && name != StringTable.cgza(1247250085) && name != StringTable.cgza(1247249991))
        {
            return null;
        }

        ZenbeMex.Drawing.GroupShape groupShape = BuildGroupShape(loader, name);
        // Checked on the adapter only after the whole group, children included, has been read.
        if (groupShape.fexa().ResolveKind() == CellState2.aaal)
        {
            loader.dawv().cetk(true);
        }

        return groupShape;
    }

    private void ReadChildren(ZenbeMex.Drawing.GroupShape groupShape)
    {
        // The element name at entry is passed to aaux on every pass, and the kind is fetched once,
        // so adapter changes made inside the loop do not alter which branches apply.
        string endName = this.GetReader().aavj();
        CellState2 kind = groupShape.fexa().ResolveKind();
        while (this.GetReader().aaux(endName))
        {
            string name = this.GetReader().aavj();
            if (name == StringTable.cgza(1247600435))
            {
                NodeAppender.cvol(this.loader, groupShape.fexa());
            }
            else if (name == StringTable.cgza(1247158665) || name == StringTable.cgza(1247250057) ||
                     name == StringTable.cgza(1247250097))
            {
                ZenbeMex.Drawing.Shape shape = ShapeFactory5.dqbv(this.loader);
                this.loader.davz(shape);
            }
            else if (name == StringTable.cgza(1247250053) || name == StringTable.cgza(1247250085))
            {
                // Nested groups go through the same name check, and both names here are in its
                // accepted set, so they always build a further group.
                CreateGroupShapeWithLock(this.loader);
            }
            else if (name == StringTable.cgza(1247250067))
            {
                ShapeBuilder2.Build(this.loader);
            }
            else if (name == StringTable.cgza(1247600369))
            {
                // Only a ShapeGroupData adapter can take the record; with any other adapter the
                // element is skipped.
                if (groupShape.fexa() is ShapeGroupData)
                {
                    ((ShapeGroupData)groupShape.fexa()).brit(DocumentReader2.ReadRecord(this.loader));
                }
                else
                {
                    ParserBase2.csnv(this.GetReader());
                }
            }
            else if (name == StringTable.cgza(1247600366))
            {
                // Creates PlainShapeData on first use whatever the kind, and reuses the existing
                // data on later occurrences.
                if (groupShape.fexa().GetShapeData() == null)
                {
                    groupShape.fexa().SetShapeData(new PlainShapeData());
                }

                NodeAppender.cvol(groupShape.fexa().GetShapeData(), this.loader);
            }
            else if (name == StringTable.cgza(1247600393))
            {
                this.ReadAlternateShapeData(groupShape.fexa());
            }
            else if (name == StringTable.cgza(1247600429) || name == StringTable.cgza(1247600350))
            {
                this.ReadShapeData(groupShape.fexa());
            }
            else if (name == StringTable.cgza(1247137543))
            {
                // BuildGroupShape gives kind aaak an ElementNode3 adapter, which this cast and the
                // one in the line-format branch rely on.
                if (kind == CellState2.aaak)
                {
                    ((ElementNode3)groupShape.fexa()).agne(this.ReadFill());
                }
                else
                {
                    ParserBase2.csnv(this.GetReader());
                }
            }
            else if (name == StringTable.cgza(1247600389))
            {
                if (kind == CellState2.aaak)
                {
                    ((ElementNode3)groupShape.fexa()).agnj(this.ReadLineFormat());
                }
                else
                {
                    ParserBase2.csnv(this.GetReader());
                }
            }
            else if (name == StringTable.cgza(1247250002))
            {
                BuildGroupShape(this.loader, this.GetReader().aavj());
            }
            else if (name == StringTable.cgza(1247600333))
            {
                ShapeReader2.ReadShape(this.loader);
            }
            else if (name == StringTable.cgza(1247604664))
            {
                if (kind == CellState2.aaan)
                {
                    groupShape.fexa().Geometry = BooleanReader.fbns(this.GetReader(), this.loader.dawv());
                }
                else
                {
                    ParserBase2.csnv(this.GetReader());
                }
            }
            else if (name == StringTable.cgza(1247600415))
            {
                if (kind == CellState2.aaan)
                {
                    ShapeFactory4.dnzk(this.loader);
                }
                else
                {
                    ParserBase2.csnv(this.GetReader());
                }
            }
            else if (name == StringTable.cgza(1247603485))
            {
                // BuildGroupShape gives kind aaan a ShapeGroupData adapter, which this cast relies
                // on.
                if (kind == CellState2.aaan)
                {
                    ((ShapeGroupData)groupShape.fexa()).SetEffectList(ExtensionFactory.empw(this.loader));
                }
                else
                {
                    ParserBase2.csnv(this.GetReader());
                }
            }
            else if (name == StringTable.cgza(1247600307))
            {
                // Unlike the branch that creates data only when missing, this always replaces any
                // existing shape data with a new ExtendedShapeData.
                groupShape.fexa().SetShapeData(new ExtendedShapeData());
                NodeAppender.cvol(groupShape.fexa().GetShapeData(), this.loader);
            }
            else
            {
                ParserBase2.csnv(this.GetReader());
            }
        }
    }

    private void ReadAlternateShapeData(ShapeAdapter adapter)
    {
        EnsureShapeData(adapter);
        adapter.GetShapeData().atow(NodeAppender.cvom(this.loader));
    }

    private void ReadShapeData(ShapeAdapter adapter)
    {
        EnsureShapeData(adapter);
        adapter.GetShapeData().atow(NodeAppender.cvol(this.loader));
    }

    /// <summary>
    /// Creates shape data only when none exists, choosing ExtendedShapeData for kind aaan and
    /// PlainShapeData for every other kind, so later reads append to data already there.
    /// </summary>
    private static void EnsureShapeData(ShapeAdapter adapter)
    {
        bool isExtended = adapter.ResolveKind() == CellState2.aaan;
        if (adapter.GetShapeData() == null)
        {
            adapter.SetShapeData(isExtended ? (ChildNodeWrapper)new ExtendedShapeData() : new PlainShapeData());
        }
    }

    /// <summary>
    /// The group is passed to davz before its children are read and the GroupShape node type after,
    /// so every child registered during ReadChildren falls between those two calls.
    /// </summary>
    private static ZenbeMex.Drawing.GroupShape BuildGroupShape(DocumentLoader5 loader, string name)
    {
        ZenbeMex.Drawing.GroupShape groupShape =
            new ZenbeMex.Drawing.GroupShape(loader.abfp(), ZenbeMex.Drawing.ShapeMarkupLanguage.Vml);

        CellState2 kind = ParserBase2.csnu(name);
        // Kinds aaak and aaaf get an ElementNode3 adapter and all others get ShapeGroupData; the
        // casts in ReadChildren depend on this split.
        bool isElement = kind == CellState2.aaak || kind == CellState2.aaaf;
        loader.davz(groupShape);
        ZenbeMex.Drawing.GroupShape target = groupShape;
        ShapeAdapter adapter;
        if (!isElement)
        {
            adapter = new ShapeGroupData(kind);
        }
        else
        {
            adapter = new ElementNode3(kind);
        }

        target.fett(adapter);
        new GroupShapeBuilder(loader).ReadChildren(groupShape);
        loader.davz(ZenbeMex.NodeType.GroupShape);

        return groupShape;
    }

    /// <summary>
    /// Scans the line element's children; if the accepted child appears more than once the last one
    /// read wins, and null is returned when it never appears.
    /// </summary>
    private ShapeLineFormat ReadLineFormat()
    {
        ShapeLineFormat lineFormat = null;
        while (this.GetReader().aaux(StringTable.cgza(1247600389)))
        {
            if (this.GetReader().aavj() == StringTable.cgza(1247604692))
            {
                lineFormat = LineFormatReader.Read(this.loader);
            }
            else
            {
                ParserBase2.csnv(this.GetReader());
            }
        }

        return lineFormat;
    }

    /// <summary>
    /// Any of the six accepted fill names is read with aojb; as with line formats the last one read
    /// wins, and null means none was found.
    /// </summary>
    private FillFormat2 ReadFill()
    {
        FillFormat2 fill = null;
        while (this.GetReader().aaux(StringTable.cgza(1247137543)))
        {
            string name = this.GetReader().aavj();
            if (name == StringTable.cgza(1247602770) || name == StringTable.cgza(1247602755) || name == StringTable.cgza(1247602733) ||
                name == StringTable.cgza(1247602697) || name == StringTable.cgza(1247602748) || name == StringTable.cgza(1247602692))
            {
                fill = ChildFactory.aojb(this.loader);
            }
            else
            {
                ParserBase2.csnv(this.GetReader());
            }
        }

        return fill;
    }

    /// <summary>
    /// Always the loader's current context, fetched on each call rather than cached.
    /// </summary>
    private TokenReader3 GetReader()
    {
        return this.loader.CurrentContext();
    }
}
