/*
 * Reads one drawing object from the loader's current token stream and turns it into a ShapeBase
 * with its layout attributes. ReadShape resets the per-shape fields and passes each matching child
 * to ReadDrawingObject with a wrap type. ReadDrawingObject records that element's attributes and
 * hands each of its children to ReadDrawingChild, which routes them to the position, size, wrap,
 * property and alternate-content readers. Every reader writes into the same ShapeAttributes bag by
 * numeric key, so when two elements set the same key the later one wins. The shape is created only
 * when its own child element is met, and the collected attributes are applied to it only after the
 * whole element has been read.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeReader
{
    #region 10 DrawingML - Anchor
    /// <summary>
    /// Returns null when no child creates a shape, for example when the element holds only unknown
    /// children, which are skipped.
    /// </summary>
    internal ShapeBase ReadShape(DocumentLoader5 loader)
    {
        // Every per-shape field is reset on each call because the reader instance keeps them
        // between calls; without this a shape, attributes or extensions from an earlier call could
        // leak into this one.
        mLoader = loader;
        mReader = loader.CurrentContext();
        mAttributes = new ShapeAttributes();
        mShape = null;
        mExtensions = null;

        while (mReader.ReadChild(StringTable.GetString(1247597308)))
        {
            string _current = mReader.GetName();

            // Each recognised child opens a drawing object, and the only difference between the
            // two is the wrap type passed in; any other child is skipped whole.
            if (_current == StringTable.GetString(1247596586))
            {
                this.ReadDrawingObject(WrapType.None);
            }
            else if (_current == StringTable.GetString(1247183858))
            {
                this.ReadDrawingObject(WrapType.Inline);
            }
            else
                mReader.Skip();
        }

        // Attributes are applied only once every child has been read, so their order within the
        // element does not matter for the applied result.
        if (mShape != null)
        {
            mAttributes.ApplyTo((BorderStyleTarget)mShape.GetAttributeTarget(), false);

            // Registration happens only when key 0x103A was set, and in this class only
            // ReadDrawingObject sets it, from the relative-height attribute; a shape without that
            // attribute is returned but not registered.
            if (mAttributes.HasAttr(0x103A))
                mLoader.RegisterShape(mShape);
        }

        return mShape;
    }

    private void ReadDrawingObject(ZenbeMex.Drawing.WrapType wrapType)
    {
        // The wrap type is stored first because ReadWrap and ReadDocProperties look it up through
        // GetWrapType and behave differently for inline objects.
        mAttributes.SetAttr(0x1001, wrapType);

        // The simple-position flag comes from an attribute but controls how a child element of the
        // same name is handled, so it must be known before the children are read.
        bool useSimplePos = false;

        while (mReader.MoveToNextAttribute())
        {
            string _name = mReader.GetName();

            if (_name == StringTable.GetString(1247596581))
            {
                mAttributes.SetAttr(0x3b6, mReader.ReadBool());
            }
            else if (_name == StringTable.GetString(1247598591))
            {
                mAttributes.SetAttr(0x3ba, mReader.ReadBool());
            }
            else if (_name == StringTable.GetString(1247598559))
            {
                // The four distance attributes go through ParseDistance, so a value outside 0 to
                // 20116800 is stored as 0 and a warning is raised instead.
                mAttributes.SetAttr(0x387, this.ParseDistance(mReader.GetValue()));
            }
            else if (_name == StringTable.GetString(1247598539))
            {
                mAttributes.SetAttr(0x384, this.ParseDistance(mReader.GetValue()));
            }
            else if (_name == StringTable.GetString(1247598535))
            {
                mAttributes.SetAttr(0x386, this.ParseDistance(mReader.GetValue()));
            }
            else if (_name == StringTable.GetString(1247598515))
            {
                mAttributes.SetAttr(0x385, this.ParseDistance(mReader.GetValue()));
            }
            else if (_name == StringTable.GetString(1247596554))
            {
                mAttributes.SetAttr(0x3b0, mReader.ReadBool());
            }
            else if (_name == StringTable.GetString(1247598511))
            {
                mAttributes.SetAttr(0x1003, mReader.ReadBool());
            }
            else if (_name == StringTable.GetString(1247598485))
            {
                int relativeHeight = mReader.ReadInt();
                // The raw relative height is not stored as read; it passes through
                // FixedPointMath.AdjustOffset, and setting this key is also what later makes
                // ReadShape register the shape.
                mAttributes.SetAttr(0x103A, FixedPointMath.AdjustOffset(relativeHeight, false));
            }
            else if (_name == StringTable.GetString(1247598575))
            {
                // The same string id names the child element that ReadDrawingChild reads through
                // ReadSimplePos only when this flag is true.
                useSimplePos = mReader.ReadBool();
            }
            else if (_name == StringTable.GetString(1247598456) ||
                _name == StringTable.GetString(1247103430) ||
                _name == StringTable.GetString(1247598490))
            {
                // Ignored attributes.
            }
            else
            {
                // An unknown attribute only produces a warning; the loop moves on and parsing
                // continues.
                mReader.Warn(WarningType.UnexpectedContent, WarningSource.DrawingML,
                    string.Format(StringTable.GetString(1247250186), mReader.GetName()));
            }
        }


        // Attribute iteration leaves the cursor on the last attribute, so it is moved back to the
        // element; only then does GetName return the element's own name, which ReadChild uses to
        // tell when the element ends.
        mReader.MoveToElement();

        string elementName = mReader.GetName();
        while (mReader.ReadChild(elementName))
            this.ReadDrawingChild(useSimplePos);
    }

    private void ReadDrawingChild(bool useSimplePos)
    {
        string _name = mReader.GetName();

        if (_name == StringTable.GetString(1247598441))
        {
            ReadGraphicFrameProperties();
        }
        else if (_name == StringTable.GetString(1247598417))
        {
            ReadDocProperties();
        }
        else if (_name == StringTable.GetString(1247598413))
        {
            ReadEffectExtent();
        }
        else if (_name == StringTable.GetString(1247598386))
        {
            // The extent is read in EMU and converted with UnitConverter4.FromEmu before being
            // stored as width and height.
            var extent = GeometryReader.ReadSize(mReader, mLoader.GetLoadContext());
            mAttributes.SetAttr(0x1023, UnitConverter4.FromEmu(extent.Width));
            mAttributes.SetAttr(0x1024, UnitConverter4.FromEmu(extent.Height));
        }
        else if (_name == StringTable.GetString(1247600415))
        {
            // The shape is created here, in document order, so extensions are attached only if
            // ReadDocProperties has already filled mExtensions; a properties child that comes
            // after this element leaves its extensions off the shape.
            mShape = ShapeFactory4.CreateShape(mLoader);

            if (mExtensions != null)
            {
                mShape.GetExtensionData().AddRange(mExtensions);
            }
        }
        else if (_name == StringTable.GetString(1247598381))
        {
            // ReadPositionH, ReadPositionV, ReadChoice and ReadSimplePos all write the same
            // position keys, so whichever of these elements is read last decides the final
            // position.
            ReadPositionH();
        }
        else if (_name == StringTable.GetString(1247598365))
        {
            ReadPositionV();
        }
        else if (_name == StringTable.GetString(1247598318))
        {
            ReadSizeRelH();
        }
        else if (_name == StringTable.GetString(1247598303))
        {
            ReadSizeRelV();
        }
        else if (_name == StringTable.GetString(1247598333))
        {
            // All five wrap children share ReadWrap and differ only in the wrap type; ReadWrap
            // ignores them for inline objects.
            ReadWrap(WrapType.None);
        }
        else if (_name == StringTable.GetString(1247598280))
        {
            ReadWrap(WrapType.Square);
        }
        else if (_name == StringTable.GetString(1247598271))
        {
            ReadWrap(WrapType.Through);
        }
        else if (_name == StringTable.GetString(1247598349))
        {
            ReadWrap(WrapType.Tight);
        }
        else if (_name == StringTable.GetString(1247598253))
        {
            ReadWrap(WrapType.TopBottom);
        }
        else if (_name == StringTable.GetString(1247598575))
        {
            // When the flag attribute was false or missing, this child is skipped through
            // SkipUnexpected rather than read.
            if (useSimplePos)
                ReadSimplePos();
            else
                mReader.SkipUnexpected();
        }
        else if (_name == StringTable.GetString(1247601021))
        {
            ReadAlternateContent();
        }
        else
        {
            mReader.Skip();
        }
    }

    /// <summary>
    /// Reads the children of the alternate-content element: one recognised child goes to
    /// ReadChoice, and the other recognised child is skipped just like any unknown one, so only
    /// that first branch adds data.
    /// </summary>
    private void ReadAlternateContent()
    {
        while (mReader.ReadChild(StringTable.GetString(1247601021)))
        {
            string _name = mReader.GetName();

            if (_name == StringTable.GetString(1247600998))
            {
                ReadChoice();
            }
            else if (_name == StringTable.GetString(1247600977))
            {
                mReader.Skip();
            }
            else
            {
                mReader.Skip();
            }
        }
    }

    /// <summary>
    /// Uses the current element's own name as the end marker, so it stops at the end of whichever
    /// choice element it was called on; if several choice elements are present each one is read,
    /// and the last position it sets wins.
    /// </summary>
    private void ReadChoice()
    {
        string _name = mReader.GetName();
        while (mReader.ReadChild(_name))
        {
            string _child = mReader.GetName();

            if (_child == StringTable.GetString(1247598365))
                this.ReadPositionV();
            else if (_child == StringTable.GetString(1247598381))
                this.ReadPositionH();
            else
                mReader.Skip();
        }
    }

    /// <summary>
    /// Reads four length attributes through the load context and rounds each to an int; it is
    /// called both from ReadDrawingChild and from ReadWrap, which write the same four keys, so the
    /// later call wins.
    /// </summary>
    private void ReadEffectExtent()
    {
        var _context = mLoader.GetLoadContext();

        while (mReader.MoveToNextAttribute())
        {
            string _name = mReader.GetName();

            if (_name == StringTable.GetString(1247037710))
            {
                mAttributes.SetAttr(0x1032, MathUtil.RoundToInt(mReader.ReadLength(_context)));
            }
            else if (_name == StringTable.GetString(1247024209))
            {
                mAttributes.SetAttr(0x102F, MathUtil.RoundToInt(mReader.ReadLength(_context)));
            }
            else if (_name == StringTable.GetString(1247024161))
            {
                mAttributes.SetAttr(0x1031, MathUtil.RoundToInt(mReader.ReadLength(_context)));
            }
            else if (_name == StringTable.GetString(1247024145))
            {
                mAttributes.SetAttr(0x1030, MathUtil.RoundToInt(mReader.ReadLength(_context)));
            }
            else
            {
                mReader.Warn(WarningType.UnexpectedContent, WarningSource.DrawingML,
                    string.Format(StringTable.GetString(1247250186), mReader.GetName()));
            }
        }
    }

    /// <summary>
    /// Collects the polygon's points from two accepted child names in document order and stores
    /// them under key 0x383 as an array of PointPair, one per point.
    /// </summary>
    private void ReadWrapPolygon()
    {
        var _polygons = new PointList();

        while (mReader.ReadChild(StringTable.GetString(1247598209)))
        {
            var _value = mReader.GetName();
            if (_value == StringTable.GetString(1246911068) || _value == StringTable.GetString(1247598230))
                _polygons.Add(GeometryReader.ReadPoint(mReader, mLoader.GetLoadContext()));
            else
                mReader.Skip();
        }

        // Drop the closing point when it repeats the starting point.
        if (_polygons.GetCount() > 0)
        {
            // Example: points (0,0), (10,0), (10,10), (0,0) keep only the first three. A list with
            // a single point compares equal to itself and becomes empty; an empty list stays empty
            // and an empty array is still stored.
            var _startPoint = _polygons[0];
            var _endPoint = _polygons[_polygons.GetCount() - 1];
            if (_startPoint == _endPoint)
            {
                _polygons.RemoveAt(_polygons.GetCount() - 1);
            }
        }
                
        var list = new PointPair[_polygons.GetCount()];
        for (int i = 0; i < _polygons.GetCount(); i++)
        {
            list[i] = new PointPair(_polygons[i]);
        }

        mAttributes.SetAttr(0x383, list);
    }

    /// <summary>
    /// Only one child contributes: GeometryReader.ReadAttributes writes its values straight into
    /// the shared attribute bag. Every other child, the recognised one included, is skipped.
    /// </summary>
    private void ReadGraphicFrameProperties()
    {
        while (mReader.ReadChild(StringTable.GetString(1247598441)))
        {
            string _name = mReader.GetName();

            if (_name == StringTable.GetString(1247598199))
            {
                GeometryReader.ReadAttributes(mReader, mAttributes);
            }
            else if (_name == StringTable.GetString(1247603485))
            {
                mReader.Skip();
            }
            else
            {
                mReader.Skip();
            }
        }
                
    }

    /// <summary>
    /// Attributes are read before children, and the cursor is not moved back to the element here;
    /// the loop ends on a fixed element name instead.
    /// </summary>
    private void ReadDocProperties()
    {
        while (mReader.MoveToNextAttribute())
        {
            string _name = mReader.GetName();

            if (_name == StringTable.GetString(1247598175))
            {
                mAttributes.SetAttr(0x381, mReader.GetValue());
            }
            else if (_name == StringTable.GetString(1247103430))
            {
                // For inline objects this attribute is dropped silently, with no value stored and
                // no warning, while other drawing objects store it as a bool.
                if (mAttributes.GetWrapType() == WrapType.Inline)
                    continue;

                mAttributes.SetAttr(0x3BE, mReader.ReadBool());
            }
            else if (_name == StringTable.GetString(1247139446))
            {
                mAttributes.SetAttr(0x101C, mReader.ReadInt());
            }
            else if (_name == StringTable.GetString(1247144043))
            {
                mAttributes.SetAttr(0x380, mReader.GetValue());
            }
            else if (_name == StringTable.GetString(1247037779))
            {
                mAttributes.SetAttr(0x103D, mReader.GetValue());
            }
            else
            {
                mReader.Warn(WarningType.UnexpectedContent, WarningSource.DrawingML,
                    string.Format(StringTable.GetString(1247250186), mReader.GetName()));
            }
        }

        while (mReader.ReadChild(StringTable.GetString(1247598417)))
        {
            string _name = mReader.GetName();

            if (_name == StringTable.GetString(1247598155))
            {
                // DistanceReader.Read supplies three text values at once, and each is stored with
                // SetTextAttr under its own key.
                var labels = DistanceReader.Read(mLoader);
                mAttributes.SetTextAttr(0x382, labels.GetPrimaryText());
                mAttributes.SetTextAttr(0x1018, labels.GetSecondaryText());
                mAttributes.SetTextAttr(0x38D, labels.GetTertiaryText());
            }
            else if (_name == StringTable.GetString(1247603485))
            {
                // The extensions read here are held in mExtensions until the shape-creating child
                // appears; ReadDrawingChild then copies them onto the new shape.
                mExtensions = ExtensionFactory.ReadExtensions(mLoader);
            }
            else if (_name == StringTable.GetString(1247598138))
            {
                mReader.Skip();
            }
            else
            {
                mReader.Skip();
            }
        }
                
    }

    /// <summary>
    /// Reads the horizontal relative-to setting from the element's single known attribute, then its
    /// children: an alignment, an absolute offset converted from EMU, or a percentage offset.
    /// </summary>
    private void ReadPositionH()
    {
        while (mReader.MoveToNextAttribute())
        {
            if (mReader.GetName() == StringTable.GetString(1247598121))
                mAttributes.SetAttr(0x390, DrawingEnumConverter.ParseRelativeHorizontalPosition(mReader.GetValue()));
            else
                mReader.Warn(WarningType.UnexpectedContent, WarningSource.DrawingML,
                    string.Format(StringTable.GetString(1247250186), mReader.GetName()));
        }

        while (mReader.ReadChild(StringTable.GetString(1247598381)))
        {
            string _name = mReader.GetName();

            if (_name == StringTable.GetString(1247604661))
            {
                mAttributes.SetAttr(0x38f, DrawingEnumConverter.ParseHorizontalAlignment(mReader.ReadElementText()));
            }
            else if (_name == StringTable.GetString(1247598110))
            {
                mAttributes.SetAttr(0x1021, UnitConverter4.FromEmu(mReader.ReadElementInt()));
            }
            else if (_name == StringTable.GetString(1247598094))
            {
                mAttributes.SetAttr(0x7c2, ReadPercentOffset());
            }
            else
            {
                mReader.Skip();
            }
        }
                
    }

    /// <summary>
    /// Shared by the percentage position and relative size readers: the element text is parsed with
    /// the load context, normalised, then converted to an int by AngleConverter.
    /// </summary>
    private int ReadPercentOffset()
    {
        var dist = AngleConverter.Normalize(AngleConverter.Parse(mReader.ReadElementText(), this.mLoader.GetLoadContext()));
        return AngleConverter.ToInt(dist);
    }

    /// <summary>
    /// Mirrors ReadPositionH but writes the vertical keys, and uses a different child name for the
    /// percentage offset.
    /// </summary>
    private void ReadPositionV()
    {
        while (mReader.MoveToNextAttribute())
        {
            if (mReader.GetName() == StringTable.GetString(1247598121))
                mAttributes.SetAttr(0x392, DrawingEnumConverter.ParseRelativeVerticalPosition(mReader.GetValue()));
            else
                mReader.Warn(WarningType.UnexpectedContent, WarningSource.DrawingML,
                    string.Format(StringTable.GetString(1247250186), mReader.GetName()));
        }

        while (mReader.ReadChild(StringTable.GetString(1247598365)))
        {
            string _name = mReader.GetName();

            if (_name == StringTable.GetString(1247604661))
            {
                mAttributes.SetAttr(0x391, DrawingEnumConverter.ParseVerticalAlignment(mReader.ReadElementText()));
            }
            else if (_name == StringTable.GetString(1247598110))
            {
                mAttributes.SetAttr(0x1022, UnitConverter4.FromEmu(mReader.ReadElementInt()));
            }
            else if (_name == StringTable.GetString(1247598066))
            {
                mAttributes.SetAttr(0x7c3, ReadPercentOffset());
            }
            else
            {
                mReader.Skip();
            }
        }
                
    }

    /// <summary>
    /// Sets both axes relative to the page with no alignment, then stores the point's X and Y,
    /// converted from EMU, as the absolute offsets; this overwrites any position read earlier, and
    /// a later positionH or positionV overwrites it in turn.
    /// </summary>
    private void ReadSimplePos()
    {
        mAttributes.SetAttr(0x390, ZenbeMex.Drawing.RelativeHorizontalPosition.Page);
        mAttributes.SetAttr(0x38f, ZenbeMex.Drawing.HorizontalAlignment.None);
        mAttributes.SetAttr(0x392, ZenbeMex.Drawing.RelativeVerticalPosition.Page);
        mAttributes.SetAttr(0x391, ZenbeMex.Drawing.VerticalAlignment.None);

        var point = GeometryReader.ReadPoint(mReader, mLoader.GetLoadContext());
        mAttributes.SetAttr(0x1021, UnitConverter4.FromEmu(point.X));
        mAttributes.SetAttr(0x1022, UnitConverter4.FromEmu(point.Y));
    }

    private void ReadWrap(ZenbeMex.Drawing.WrapType wrapType)
    {
        // An inline object keeps its Inline wrap type, and this wrap element's attributes and
        // children are not read here.
        if (mAttributes.GetWrapType() == WrapType.Inline)
            return;

        mAttributes.SetAttr(0x1001, wrapType);

        while (mReader.MoveToNextAttribute())
        {
            string _attribute = mReader.GetName();

            if (_attribute == StringTable.GetString(1247598559))
            {
                // Unlike ReadDrawingObject, the distance attributes here are stored with ReadInt
                // directly and do not go through ParseDistance's range check.
                mAttributes.SetAttr(0x387, mReader.ReadInt());
            }
            else if (_attribute == StringTable.GetString(1247598539))
            {
                mAttributes.SetAttr(0x384, mReader.ReadInt());
            }
            else if (_attribute == StringTable.GetString(1247598535))
            {
                mAttributes.SetAttr(0x386, mReader.ReadInt());
            }
            else if (_attribute == StringTable.GetString(1247598515))
            {
                mAttributes.SetAttr(0x385, mReader.ReadInt());
            }
            else if (_attribute == StringTable.GetString(1247598054))
            {
                mAttributes.SetAttr(0x1002, DrawingEnumConverter.ParseWrapSide(mReader.GetValue()));
            }
            else
            {
                mReader.Warn(WarningType.UnexpectedContent, WarningSource.DrawingML,
                    string.Format(StringTable.GetString(1247250186), mReader.GetName()));
            }
        }

        // As in ReadDrawingObject, the cursor returns to the element so that its own name can
        // bound the child loop that follows.
        mReader.MoveToElement();
        string _name = mReader.GetName();
        while (mReader.ReadChild(_name))
        {
            string _child = mReader.GetName();

            // An effect extent inside a wrap element overwrites the one read directly under the
            // drawing object, or is overwritten by it, depending on which comes later.
            if (_child == StringTable.GetString(1247598413))
                this.ReadEffectExtent();
            else if (_child == StringTable.GetString(1247598209))
                this.ReadWrapPolygon();
            else
                mReader.Skip();
        }
    }

    /// <summary>
    /// Reads the horizontal relative-size base from the single known attribute and a percentage
    /// child through ReadPercentOffset; any other child is skipped.
    /// </summary>
    private void ReadSizeRelH()
    {
        while (mReader.MoveToNextAttribute())
        {
            if (mReader.GetName() == StringTable.GetString(1247598121))
                mAttributes.SetAttr(0x7c4, DrawingEnumConverter.ParseRelativeHorizontalSize(mReader.GetValue()));
            else
                mReader.Warn(WarningType.UnexpectedContent, WarningSource.DrawingML,
                    string.Format(StringTable.GetString(1247250186), mReader.GetName()));
        }

        while (mReader.ReadChild(StringTable.GetString(1247598318)))
        {
            if (mReader.GetName() == StringTable.GetString(1247598039))
                mAttributes.SetAttr(0x7c0, this.ReadPercentOffset());
            else
                mReader.Skip();
        }
    }

    /// <summary>
    /// Vertical counterpart of ReadSizeRelH, writing keys 0x7c5 and 0x7c1.
    /// </summary>
    private void ReadSizeRelV()
    {
        while (mReader.MoveToNextAttribute())
        {
            if (mReader.GetName() == StringTable.GetString(1247598121))
                mAttributes.SetAttr(0x7c5, DrawingEnumConverter.ParseRelativeVerticalSize(mReader.GetValue()));
            else
                mReader.Warn(WarningType.UnexpectedContent, WarningSource.DrawingML,
                    string.Format(StringTable.GetString(1247250186), mReader.GetName()));
        }

        while (mReader.ReadChild(StringTable.GetString(1247598303)))
        {
            if (mReader.GetName() == StringTable.GetString(1247598016))
                mAttributes.SetAttr(0x7c1, this.ReadPercentOffset());
            else
                mReader.Skip();
        }
    }

    /// <summary>
    /// Example: "914400" returns 914400, while "-5" or "30000000" raises a MinorFormattingLoss
    /// warning and returns 0. Because the upper bound is below int.MaxValue, the cast at the end
    /// loses nothing.
    /// </summary>
    private int ParseDistance(string text)
    {
        long value = FormatHelper.ParseLongInvariant(text);
        if (value > 20116800 || value < 0)
        {
            mReader.Warn(WarningType.MinorFormattingLoss, WarningSource.DrawingML,
                string.Format(StringTable.GetString(1247598000), value));
            return 0;
        }

        return (int) value;
    }

    /// <summary>
    /// Set once per ReadShape call and used by all the private readers for the load context, shape
    /// creation and extension reading.
    /// </summary>
    private DocumentLoader5 mLoader;
    /// <summary>
    /// The single cursor shared by every reader in this class; each method assumes it is positioned
    /// on the element that method handles.
    /// </summary>
    private TokenReader3 mReader;
    /// <summary>
    /// The attribute bag every reader writes into; it is applied to the shape at the end of
    /// ReadShape.
    /// </summary>
    private ShapeAttributes mAttributes;
    /// <summary>
    /// Stays null until the shape-creating child is read, and null is what ReadShape returns if
    /// that never happens.
    /// </summary>
    private ZenbeMex.Drawing.ShapeBase mShape;
    /// <summary>
    /// Filled only by ReadDocProperties and consumed only when the shape is created afterwards.
    /// </summary>
    private StringKeyedDictionary<DocumentEntry> mExtensions;
    #endregion
}
