/*
 * Walks a sheet's shapes, and the nested shapes of charts, and records the ones that export as
 * items. It sets HasImages, HasText or HasLinks according to what it finds. Pictures, OLE objects,
 * comments and form controls become entries in Items, or in a FieldGroup per frame. OLE data is
 * written as a binary part and registered with relationships on the builder. ResolveText
 * separately turns a picture or pattern fill into a relationship id. A single shapeIndex counter
 * runs across all recursive calls and indexes Source.ShapeGroups.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class FormFieldCollector
{
    /// <summary>
    /// Relationship table used for image relationships here and in ResolveText.
    /// </summary>
    internal NameTable2 Names = new NameTable2();

    /// <summary>
    /// Passed to DocumentModel2.GetRelationshipId when a fill refers to a linked picture.
    /// </summary>
    internal Hashtable ObjectMap = new Hashtable();

    internal Hashtable ReferenceMap = new Hashtable();

    [Tracked]
    internal ReportBuilder Source;

    /// <summary>
    /// Holds NameInfo, ReportSource and FieldGroup entries in the order their first shape was met.
    /// </summary>
    internal ArrayList Items = new ArrayList();

    internal bool HasImages = false;

    internal bool HasText = false;

    internal bool HasLinks = false;

    [Tracked]
    internal ShapeCollection2 Resources;

    /// <summary>
    /// A 1-based running count over every shape visited, including those skipped or inside charts.
    /// The third shape visited looks up ShapeGroups[2].
    /// </summary>
    private int shapeIndex = 0;

    internal FormFieldCollector()
    {
    }

    internal FormFieldCollector(ReportBuilder source)
    {
        Source = source;
        // Collection needs Source set first, because AddItem and AddOleObject read
        // Source.ShapeGroups and Source.Context.
        CollectShapes(Source, Source.Sheet.GetShapes());  
    }

    /// <summary>
    /// 检查元素调用
    /// </summary>
    /// <returns></returns>
    internal bool HasChanges()
    {
    	// 检查元素为0，则放弃工作
    	if (!this.HasImages && !this.HasText && !this.HasLinks)
    	    return false;
    	
        return true;
    }

    /// <summary>
    /// Returns whether any item was added for this collection or its nested charts. Resources is
    /// overwritten on every call, recursive ones included, so it ends up holding the collection
    /// passed last.
    /// </summary>
    private bool CollectShapes(ReportBuilder builder, ShapeCollection2 shapes)
    {
        bool found = false;
        this.Resources = shapes;
        CellData skipped = null;

        if (builder != null)
        {
            // On a chart sheet, the first chart's own shapes are collected before the sheet's
            // shapes, and its background shape is excluded from the loop below. The recursive call
            // passes a null builder so this check does not repeat.
            if (builder.Sheet.GetState() == SheetState.Chart)
            {
                ChartItem chart = builder.Sheet.GetCharts()[0];

                skipped = chart.GetBackground();

                if (chart.GetShapes() != null)
                {
                    if ((chart.GetShapes().Count > 0) && (CollectShapes(null, chart.GetShapes())))
                    {
                        found = true;
                    }
                }
            }
        }

        if (shapes != null)
        {
            foreach (CellData shape in shapes)
            {
                shapeIndex ++;
                
                // The index is advanced before the skip check, so skipped shapes still consume a
                // slot and the count stays aligned with ShapeGroups.
                bool grouped = (this.Source != null && this.Source.ShapeGroups != null && this.Source.ShapeGroups[shapeIndex - 1] != null);

                if (object.ReferenceEquals(shape, skipped))
                    continue;
                switch (shape.GetKind())
                {
                    case ShapeKind4.Picture:
                        {
                            // A picture counts as found only when AddAnnotation accepts it.
                            if (AddAnnotation(shapeIndex, (AnnotationField)shape))
                                found = true;
                            continue;
                        }
                        
                    case ShapeKind4.OleObject:
                        {
                            AddOleObject(shape, shapeIndex);
                            found = true;
                            continue;
                        }
                        
                    case ShapeKind4.Comment:
                        {
                            // Comments are never treated as grouped and are the only kind that
                            // sets HasLinks.
                            AddItem(shapeIndex, new NameInfo(shape, false));
                            found = true;
                            HasLinks = true;
                            continue;
                        }
                        
                    case ShapeKind4.Button:
                    case ShapeKind4.CheckBox:
                    case ShapeKind4.RadioButton:
                    case ShapeKind4.Label:
                    case ShapeKind4.DialogBox:
                    case ShapeKind4.Spinner:
                    case ShapeKind4.ScrollBar:
                    case ShapeKind4.ListBox:
                    case ShapeKind4.GroupBox:
                        {
                            AddItem(shapeIndex, new NameInfo(shape, grouped));
                            HasText = true;
                            found = true;
                            continue;
                        }
                    case ShapeKind4.ComboBox:
                        {
                            // Special connectors of this kind are dropped, after having used up an
                            // index.
                            if (shape.IsSpecialConnector())
                                continue;
                            AddItem(shapeIndex, new NameInfo(shape, grouped));
                            HasText = true;
                            found = true;
                            continue;
                        }
                    case ShapeKind4.Chart:
                        {
                            // A chart shape adds nothing itself; only the shapes inside its target
                            // chart are collected.
                            ChartItem target = ((ViewBinding)shape).GetTarget();
                            if (target.GetShapes() != null && target.GetShapes().Count > 0 && CollectShapes(null, target.GetShapes()))
                            {
                                found = true;
                            }
                            continue;
                        }
                    default:
                        {
                            continue;
                        }
                }
            }
        }
        return found;
    }
    
    private void AddItem(int index, NameInfo info)
    {
        // A reference shape with no group entry at its index goes into the FieldGroup for its
        // frame instead of straight into Items.
        if (this.Source.ShapeGroups[index - 1] == null && info.Source.IsReferenceShape())
        {
            GetGroup(info.Source.GetFrame()).Items.Add(info);
            return;
        }
        
        this.Items.Add(info);
    }
    
    /// <summary>
    /// Finds the group by reference equality on the frame with a linear search. A new group is
    /// appended to both lists, so it sits in Items where its first member appeared.
    /// </summary>
    private FieldGroup GetGroup(Frame2 frame)
    {
        foreach (FieldGroup group in this.groups)
        {
            if (object.ReferenceEquals(group.Source, frame))
                return group;
        }

        FieldGroup created = new FieldGroup(frame);
        this.groups.Add(created);
        // A new group is added as an item itself.
        this.Items.Add(created);
        return created;
    }
    
    private ArrayList groups = new ArrayList();
    
    /// <summary>
    /// Adds the object as an item and marks images. For an unresolved object with storage bytes, it
    /// also writes the bytes as a part and records relationship ids on options. Options is then
    /// registered whenever the object is resolved or has data.
    /// </summary>
    private bool AddOleObject(CellData shape, int index)
    {
        BuildContext context = this.Source.Context;

        EmbeddedOleObject oleObject = (EmbeddedOleObject)shape;

        ReportSource source = new ReportSource(shape);

        // A stored index of 0 means no image name. A name missing from ImageNames leaves note
        // null, and then no label is created.
        if (oleObject.GetStoredIndex() != 0)
        {
            source.note = (string)(this.Source.Context.ImageNames[oleObject.GetStoredIndex()]);
            if (source.note != null)
                source.label = this.Names.AddImageRelationship(this.Source.Context.Paths.GetSheetPath(), StringPool.Lookup(-187706269) + source.note).Id;
        }

        AddItem(index, source);
        this.HasImages = true;

        bool resolved = oleObject.IsResolved();
        byte[] data = null;
        if (!resolved)
            data = oleObject.ToStorageBytes();
        
        if (resolved || data != null)
        {
            FormatOptions3 options = new FormatOptions3();
            options.Style = oleObject;
            options.Prefix = source.Suffix;
            if (!string.IsNullOrEmpty(source.Alias))
                options.Precision = StringConverter.ParseInt(source.Alias.Substring(2));
            if (!resolved)
            {
                string targetPath = this.Source.Context.Paths.GetDrawingPath();
                
                string extension = null;
                string contentType = null;
                
                // Linked objects get a fixed content type and no extension.
                if (oleObject.ResolveLinkState())
                {
                    contentType = StringPool.Lookup(-187705104);
                }
                else
                {
                    bool knownType = oleObject.IsKnownType();
                    // Known types are repackaged into an archive when QuavaLioleToImage is set,
                    // and data is replaced by the saved archive.
                    if (knownType && this.Source.Context.Settings is ExportSettings && ((ExportSettings)this.Source.Context.Settings).QuavaLioleToImage)
                    {
                        options.IsStrict = true;
                        contentType = StringPool.Lookup(-187705104);
                        
                        Archive archive = new Archive(oleObject.GetClassId());
                        
                        MemoryStream input = new MemoryStream(data);
                        
                        archive.GetEntries().Add(StringPool.Lookup(-187746853), input);
                        
                        using (MemoryStream output = new MemoryStream())
                        {
                            archive.Save(output);
                            output.Flush();

                            data = output.ToArray();
                        }
                    }
                    else
                    {
                        extension = oleObject.FileName;
                        DocumentFormat2 format = oleObject.GetObjectType();
                        bool isPackage = false;
                        // A package format counts as a package only when its class id also matches
                        // KnownGuids.Package. Such an object gets a fixed content type and no
                        // extension.
                        if (format == DocumentFormat2.Package)
                        {
                            if (oleObject.GetClassId().Equals(KnownGuids.Package))
                            {
                                contentType = StringPool.Lookup(-187705104);
                                extension = null;
                                isPackage = true;
                            }
                        }
                        if (!isPackage)
                        {
                            // Without a file name, the content type comes from the format alone;
                            // images and placeholder objects share one fixed type.
                            if (string.IsNullOrEmpty(extension))
                            {
                                if (format == DocumentFormat2.Image)
                                {
                                    contentType = StringPool.Lookup(-187705104);
                                }
                                else if (format == DocumentFormat2.Other && oleObject.IsPlaceholder)
                                {
                                    contentType = StringPool.Lookup(-187705104);
                                }
                                else
                                {
                                    contentType = FormatDetector.GetExtension(format, StringPool.Lookup(-187705104));
                                }
                            }
                            else
                            {
                                contentType = PathUtil.GetContentType(extension);
                                // An image whose looked-up content type matches this value has
                                // that text replaced in its extension, and its content type is
                                // switched to match.
                                if (format == DocumentFormat2.Image && contentType == StringPool.Lookup(-187822906))
                                {
                                    extension = extension.Replace(StringPool.Lookup(-187822906), StringPool.Lookup(-187705104));
                                    contentType = StringPool.Lookup(-187705104);
                                }
                                // The stored extension becomes a pooled prefix plus the file's
                                // extension with bracket characters escaped.
                                extension = StringPool.Lookup(-187919273) + UriPathEncoder.EscapeBracketChars(PathUtil.GetExtension(extension));
                            }
                        }
                        // Only known types on this branch move from the drawing path to the OLE
                        // object path.
                        if (knownType)
                        {
                            targetPath = this.Source.Context.Paths.GetOleObjectPath();
                        }
                    }
                }
                
                BinaryPartWriter part = new BinaryPartWriter(data);
                // AddPart returns the updated part list, which must be stored back into
                // context.Parts.
                context.Parts = context.AddPart(extension, part, StringPool.Lookup(-187919326), contentType, context.Parts);
                options.Suffix = this.Source.AddSymbol(targetPath, StringPool.Lookup(-187919360) + part.GetName()).Id;
                options.Culture = part.GetName();
            }

            // A second relationship to the sheet path for the image name, built the same way as
            // the label in the item.
            if (source.note != null)
            {
                options.Separator = this.Source.AddSymbol(context.Paths.GetSheetPath(), StringPool.Lookup(-187706269) + source.note).Id;
            }

            // The same options object is recorded both on the builder's dependencies and in the
            // shared context.
            this.Source.Dependencies.Add(options);
            
            this.Source.Context.Register(options);
        }
        return true;
    }
    
    /// <summary>
    /// Fields with nothing to render are rejected, and the caller then leaves found unchanged.
    /// </summary>
    private bool AddAnnotation(int index, AnnotationField field)
    {
        if (field.HasRenderableContent())
        {
            ReportSource source = new ReportSource(field);

            if (field.GetImageIndex() != 0)
            {
                source.note = (string)(this.Source.Context.ImageNames[field.GetImageIndex()]);

                if (source.note != null)
                    source.label = this.Names.AddImageRelationship(this.Source.Context.Paths.GetSheetPath(), StringPool.Lookup(-187706269) + source.note).Id;
            }

            AddItem(index, source);

			if (field.Chart != null)
			{
				// A chart annotation reuses the item's suffix as its relationship id. Its fallback
				// is the hyperlink address when one exists, otherwise a pooled default. It sets
				// HasText rather than HasImages.
				field.Chart.RelationshipId = source.Suffix;
				
				if (field.Hyperlink != null  && field.Hyperlink.Address != null)
                    source.Fallback = field.Hyperlink.Address;
                else
                    source.Fallback = StringPool.Lookup(-187919329);
                
				this.HasText = true;
			}
			else
			{
	            this.HasImages = true;
			}
			
            return true;
        }
        else return false;
    }
    
    /// <summary>
    /// Returns a relationship id for a picture or pattern fill. Other fill kinds, or empty data,
    /// return null.
    /// </summary>
    internal string ResolveText(FillFormatCore fill)
    {
        byte[] data = null;

        ImageFormatCode format = ImageFormatCode.Png;

        FillKind2 kind = fill.GetFillType();
        if (kind == FillKind2.Picture)
        {
            BinaryResource resource = fill.GetPictureFill();
            
            // A linked picture reuses the link's relationship through GetRelationshipId, given the
            // link index plus one, so index 0 is passed as 1.
            if (resource.GetLinkIndex() != -1)
            {
                BuildContext context = this.Source.Context;
                return DocumentModel2.GetRelationshipId(resource.GetLinkIndex() + 1, context.Paths.GetSheetPath(), context, this.ObjectMap, this.Names);
            }
            format = resource.GetFormat();
            data = resource.GetData();
        }
        else if (kind == FillKind2.Pattern)
        {
            // Pattern data keeps the Png default set above.
            data = fill.GetPatternFill().Data;
        }
        else
            return null;

        if (data == null || data.Length == 0)
            return null;


        // Embedded bytes are added as a new image part, and a relationship from the sheet to that
        // part's name is created.
        ContentBase part = this.Source.Context.AddImage(data, format);

        return this.Names.AddRelationshipWithTarget(this.Source.Context.Paths.GetSheetPath(), StringPool.Lookup(-187706269) + part.GetName(), null).Id;
    }
}
