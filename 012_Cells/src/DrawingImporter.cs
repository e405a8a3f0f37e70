/// <summary>
/// Reads a drawing part from a package and turns its shape elements into shapes in the conversion
/// context's shape collections. ReadDrawingBody walks the top-level elements and sends shape
/// elements to ReadShape or the recursive ReadShapeElement. It keeps type elements in shapeTypes
/// for later attribute references and copies unrecognised elements into a side stream.
/// CreateShapeFor makes each shape, then ReadShapeAttributes and ReadChildElements fill in
/// geometry, text, fill, stroke and control state through per-shape fields that each new shape
/// overwrites. Image and object bytes are only queued in pendingImages and are loaded by
/// FinishReading at the end. ReadNextId is a separate scan that needs only the reader.
/// </summary>
internal sealed class DrawingImporter {

  /// <summary>
  /// Taken from the conversion context in the full constructor. Its bdid flags decide which chart
  /// and picture shapes may be created, and its bdhs members receive image data and file names.
  /// </summary>
  private ParserContext2 parserContext;

  private ConversionContext conversion;

  private Package package;

  private TokenReader reader;

  /// <summary>
  /// Holds pairs: a target object at an even index, followed at the next index by the part path its
  /// bytes come from. FinishReading walks the list in steps of two, so every Add of a target must
  /// be followed by an Add of its path.
  /// </summary>
  private System.Collections.ArrayList pendingImages = new System.Collections.ArrayList();

  /// <summary>
  /// Keyed file entries supplied by the caller; ResolveFullPath looks keys up here to turn a
  /// relationship value into a part path.
  /// </summary>
  private System.Collections.Hashtable entries;

  /// <summary>
  /// Fetched once from UnitConverter3.msv() in the full constructor and passed to every position,
  /// size and stroke-width conversion done by this instance.
  /// </summary>
  private int resolution;

  /// <summary>
  /// Set by CreateShapeFor for some element and object-type combinations, and cleared by
  /// ReadSingleShape before and after each shape. ReadShapeAttributes builds path geometry from the
  /// path string only while this is true.
  /// </summary>
  private bool buildPath;

  /// <summary>
  /// Maps a type element's id attribute to the element. A shape's type reference is resolved
  /// through this map at the moment its attributes are read, so a type must come before the shapes
  /// that use it in document order.
  /// </summary>
  private System.Collections.Hashtable shapeTypes = new System.Collections.Hashtable();

  /// <summary>
  /// Markup of the element whose name ReadNextId also searches for. FinishReading stores it on the
  /// shape collection.
  /// </summary>
  private string rawMarkup;

  /// <summary>
  /// Created on the first unrecognised top-level element and shared by all later ones, so the
  /// stream holds them in document order.
  /// </summary>
  private System.IO.MemoryStream unknownStream;

  private MarkupWriter unknownWriter;

  /// <summary>
  /// Client-data state from here through anchorParts is reset at the start of ReadClientData for
  /// each shape. ApplyClientData and ReadChartData fill it in, and the end of ReadClientData
  /// applies it to the shape.
  /// </summary>
  private bool moveWithCells = true;

  private bool sizeWithCells = true;

  private bool embeddedValue;

  private bool printEnabled = true;

  private bool visibleFlag;

  private string checkedValue;

  private string minValue;

  private string maxValue;

  private string incrementValue;

  private string pageValue;

  private bool isHorizontal;

  private string widthValue;

  private string currentValue;

  private string selectedValue;

  private string dropLinesValue;

  /// <summary>
  /// Per-shape lookup state. ReadShape and ReadShapeElement set these four fields before a shape is
  /// built, and CreateShapeFor, CreateShapeOfKind, CreatePictureShape, ReadStyle and ReadClientData
  /// read them. Nested elements overwrite them, so they hold the latest shape's values, not the
  /// enclosing group's.
  /// </summary>
  private ShapeAnchor currentAnchor;

  private ExistingShape existingShape;

  private string shapeId;

  private string shapeSpid;

  private System.Collections.ArrayList listItems;

  private string multiSelectValue;

  private string selectionTypeValue;

  /// <summary>
  /// Kept only when the anchor value split on commas gives at least eight parts. ReadClientData
  /// reads indexes 0 to 7 from it.
  /// </summary>
  private string[] anchorParts;

  /// <summary>
  /// Full constructor that ReadDrawingBody needs: the conversion context, the parser context taken
  /// from it, the file entries and the package are all used while shapes are built.
  /// </summary>
  internal DrawingImporter(ConversionContext context, System.Collections.Hashtable fileEntries, Package sourcePackage, string partName) {
    conversion = context;
    parserContext = context.ajqm;
    entries = fileEntries;
    package = sourcePackage;
    resolution = UnitConverter3.msv();
    // Both reading entry points return early when this reader is null, so a part that cannot be
    // opened yields no shapes and an id of -1.
    reader = StreamFactory.OpenPart(sourcePackage, partName);
  }

  /// <summary>
  /// Light constructor that sets only the reader. It is enough for ReadNextId and ReadMinimumId,
  /// which touch no other instance field.
  /// </summary>
  internal DrawingImporter(Package sourcePackage, string partName) {
    reader = StreamFactory.OpenPart(sourcePackage, partName);
  }

  /// <summary>
  /// Moves to the root, enters it, and scans sibling elements for the first one with a certain
  /// name. It returns the smallest id found inside that element, or -1 when the reader is missing,
  /// the root cannot be entered, or no such element exists.
  /// </summary>
  internal int ReadNextId() {
    if (reader == null) {
      return -1;
    }
    NodeKind2 kind = reader.ajic();
    if (!(reader.ajhq())) {
      return -1;
    }
    while (NodeLookup.ReadToElement(reader)) {
      // Non-matching siblings are skipped whole with ajhx, so only this one element's content is
      // examined.
      if (reader.ajii() == StringPool.Lookup(-187974297)) {
        int id = ReadMinimumId();
        // ajhn is called after the id has been read and before returning, just as ReadDrawingBody
        // calls it once its element loop ends.
        reader.ajhn();
        return id;
      } else {
        reader.ajhx();
      }
    }
    return -1;
  }

  /// <summary>
  /// Returns the smallest number in a comma-separated attribute of the first child with a certain
  /// name. For example, a list of 3,1,7 gives 1. It returns -1 when ajig is true, when no such
  /// child exists, or when the attribute is absent.
  /// </summary>
  private int ReadMinimumId() {
    if (reader.ajig()) {
      reader.ajhx();
      return -1;
    }
    reader.ajhq();
    while (NodeLookup.ReadToElement(reader)) {
      if (reader.ajii() == StringPool.Lookup(-187970624)) {
        string list = reader.ajho(StringPool.Lookup(-187752251), (string)null);
        int minimum = -1;
        if (list != null) {
          string[] parts = list.Split(new char[]{','});
          // The first entry seeds the minimum and each later entry replaces it only when smaller,
          // so the list order does not affect the result.
          minimum = ColorCodec.agrv(parts[0]);
          for (int i = 1; i < parts.Length; i++) {
            int id = ColorCodec.agrv(parts[i]);
            if (id < minimum) {
              minimum = id;
            }
          }
        }
        return minimum;
      } else {
        reader.ajhx();
      }
    }
    return -1;
  }

  /// <summary>
  /// Runs once after the element loop. It first stores the unknown-element bytes and the raw markup
  /// on the shape collection, then resolves every queued pendingImages pair by reading the part
  /// bytes and handing them to the target.
  /// </summary>
  private void FinishReading() {
    if (unknownStream != null) {
      // The writer is finished with thh and thk before ToArray, so all written output is taken
      // into the stored bytes.
      unknownWriter.thh();
      unknownWriter.thk();
      conversion.ajqb.ork().baty = unknownStream.ToArray();
    }
    conversion.ajqb.ork().batz = rawMarkup;
    // Each pair is dispatched on the target's runtime type. ImagePart2 targets go through
    // LoadOleObject, which accepts a null path. The other branches read bytes from the path, and
    // their paths are queued only when non-null.
    for (int i = 0; i < pendingImages.Count; i += 2) {
      object target = pendingImages[i];
      string path = (string)pendingImages[i + 1];
      if (target is CellData) {
        ((AnnotationField)target).btrc(ReadPartBytes(path));
      } else if (target is ImagePart2) {
        this.LoadOleObject((ImagePart2)target, path);
      } else if (target is FillFormatCore) {
        ((FillFormatCore)target).SetPictureData(ReadPartBytes(path));
      } else if (target is ShapeFormat) {
        ((ShapeFormat)target).buffer = ReadPartBytes(path);
      }
    }
  }

  /// <summary>
  /// Main entry point. It materialises each top-level element as a node tree, dispatches it by
  /// name, and disposes it afterwards. Non-element nodes are skipped. Once kind 4 is reached it
  /// calls ajhn and then FinishReading, so queued bytes load only after every shape exists.
  /// </summary>
  internal void ReadDrawingBody() {
    if (reader == null) {
      return;
    }
    reader.ajic();
    if (!(reader.ajhq())) {
      return;
    }
    // One resolver is shared by every node read in this pass.
    FlagResolver resolver = new FlagResolver();
    while (reader.ajik() != (NodeKind2)4) {
      if (reader.ajik() == (NodeKind2)1) {
        Node2 node = reader.ajiv(resolver, false);
        ElementNode5 element = (ElementNode5)node;
        string name = element.bwum;
        if (name == StringPool.Lookup(-187826442)) {
          // A null list is passed because top-level shapes are not gathered into a group.
          this.ReadShape(null, element, (ShapeKind4)2, (ShapeKind2)4095);
        } else if (name == StringPool.Lookup(-187774346)) {
          this.ReadShape(null, element, (ShapeKind4)1, (ShapeKind2)4095);
        } else if (name == StringPool.Lookup(-187843682)) {
          this.ReadShape(null, element, (ShapeKind4)29, (ShapeKind2)4095);
        } else if (name == StringPool.Lookup(-187950629)) {
          this.ReadShapeElement(element);
        } else if (name == StringPool.Lookup(-187970604)) {
          this.ReadShape(null, element, (ShapeKind4)30, (ShapeKind2)4095);
        } else if (name == StringPool.Lookup(-187843698)) {
          RegisterShapeType(element);
          // The stored type node stays in use, so it skips the Dispose below.
          continue;
        } else if (name == StringPool.Lookup(-187974297)) {
          // Only the latest such element is kept; a later one replaces the stored markup.
          this.rawMarkup = element.kje();
        } else {
          // Any other element name goes to the side stream and is not turned into a shape.
          this.WriteUnknownElement(element);
        }
        node.Dispose();
      } else {
        reader.ajhx();
      }
    }
    reader.ajhn();
    this.FinishReading();
  }

  /// <summary>
  /// Builds a container shape of kind 0 and fills it recursively. When an anchor with a shape
  /// exists, the old shape is removed from the collection and the container takes its hyperlink
  /// fields and UniqueId. Child shapes are then read, collected in document order and attached to
  /// the container through Frame2.axsx.
  /// </summary>
  internal CellData ReadShapeElement(ElementNode5 element) {
    ShapeCollection2 shapes = conversion.ajqb.ork();
    CellData group = shapes.CreateShape((ShapeKind4)0, (ShapeKind2)4095, parserContext.bdid);
    group.Hyperlink = new fly(true);
    shapeId = element.bibm(StringPool.Lookup(-187707662), (string)null);
    shapeSpid = element.bibm(StringPool.Lookup(-187998058), (string)null);
    // The anchor lookup uses the id and spid read just above. Children later overwrite these
    // fields, so everything needed from the anchor is copied here, before the child loop.
    currentAnchor = conversion.ajqs(shapeId, shapeSpid, true);
    bool clearIds = false;
    if (this.currentAnchor != null && currentAnchor.pdm != null) {
      // Decided while the anchor is still current and held in a local, because reading children
      // replaces currentAnchor.
      clearIds = !string.IsNullOrEmpty(currentAnchor.pbz);
      shapes.Remove(currentAnchor.pdm);
      group.Hyperlink.azpl = currentAnchor.pck;
      group.Hyperlink.azpp = currentAnchor.pcb;
      group.Hyperlink.azpk = currentAnchor.pdm.Hyperlink.azpk;
      group.UniqueId = currentAnchor.pdm.UniqueId;
      // The anchor now points at the container instead of the removed shape, and pdn(false) is
      // called on it.
      currentAnchor.pdm = group;
      currentAnchor.pdn(false);
    }
    // Attributes such as the coordinate origin and size are applied to the container before any
    // child is read.
    this.ReadShapeAttributes(element, group, (DocumentOptions)null);
    System.Collections.ArrayList children = new System.Collections.ArrayList();
    // Only element children count. Type elements nested here are registered like top-level ones,
    // and nested containers recurse, so groups can nest to any depth.
    for (Node2 node = element.bwuv(); node != null; node = node.bwux()) {
      if (node is ElementNode5) {
        ElementNode5 child = (ElementNode5)node;
        string name = child.bwum;
        if (name == StringPool.Lookup(-187843682)) {
          this.ReadShape(children, child, (ShapeKind4)29, (ShapeKind2)4095);
        } else if (name == StringPool.Lookup(-187970604)) {
          this.ReadShape(children, child, (ShapeKind4)30, (ShapeKind2)4095);
        } else if (name == StringPool.Lookup(-187843698)) {
          RegisterShapeType(child);
        } else if (name == StringPool.Lookup(-187826442)) {
          this.ReadShape(children, child, (ShapeKind4)2, (ShapeKind2)4095);
        } else if (name == StringPool.Lookup(-187774346)) {
          this.ReadShape(children, child, (ShapeKind4)1, (ShapeKind2)4095);
        } else if (name == StringPool.Lookup(-187950629)) {
          children.Add(this.ReadShapeElement(child));
        }
      }
    }
    Frame2 frame = (Frame2)(object)group;
    // When the anchor's pbz was non-empty, the id and spid are cleared on the container and on
    // each direct child, but not on deeper descendants.
    if (clearIds) {
      group.Hyperlink.azpf = null;
      group.Hyperlink.azpg = null;
    }
    if (children.Count > 0) {
      for (int i = 0; i < children.Count; i++) {
        CellData child = (CellData)children[i];
        if (clearIds) {
          child.Hyperlink.azpf = null;
          child.Hyperlink.azpg = null;
        }
        // Children are attached in the order they were read, which keeps document order within the
        // container.
        frame.axsx(child);
      }
    }
    return group;
  }

  /// <summary>
  /// Returns true for the listed kinds. Kind 8 counts only when it carries ExtraData, object data
  /// in btra, or a Chart. Kind 20 also returns true, and every other kind returns false.
  /// </summary>
  internal bool IsRenderable(CellData shape) {
    switch (shape.GetKind()) {
    case (ShapeKind4)7:
    case (ShapeKind4)11:
    case (ShapeKind4)12:
    case (ShapeKind4)14:
    case (ShapeKind4)16:
    case (ShapeKind4)17:
    case (ShapeKind4)18:
    case (ShapeKind4)19:
    case (ShapeKind4)24:
    case (ShapeKind4)25:
      return true;
    case (ShapeKind4)8:
      if (null != shape.ExtraData) {
        return true;
      }
      if (null != ((AnnotationField)(object)shape).btra) {
        return true;
      }
      return (null != shape.Chart);
    case (ShapeKind4)20:
      return true;
    default:
      return false;
    }
  }

  /// <summary>
  /// Elements without an id are ignored. A later element with the same id replaces the earlier one
  /// in the map.
  /// </summary>
  private void RegisterShapeType(ElementNode5 element) {
    string id = element.bibm(StringPool.Lookup(-187707662), (string)null);
    if (null != id) {
      shapeTypes[id] = element;
    }
  }

  /// <summary>
  /// Calls ajqr until it returns null and returns every anchor it yielded for this id and spid
  /// pair, in the order they were returned.
  /// </summary>
  private System.Collections.ArrayList FindAnchors(string id, string spid) {
    System.Collections.ArrayList anchors = new System.Collections.ArrayList();
    for (ShapeAnchor anchor = conversion.ajqr(id, spid, true); anchor != null; anchor = conversion.ajqr(id, spid, true)) {
      anchors.Add(anchor);
    }
    return anchors;
  }

  /// <summary>
  /// Resets the per-shape fields and reads the element's ids. It then builds one shape per anchor
  /// that has a shape in pdm, or a single shape when no anchor is found. Anchors with a null pdm
  /// are passed over.
  /// </summary>
  private void ReadShape(System.Collections.ArrayList created, ElementNode5 element, ShapeKind4 kind, ShapeKind2 shapeKind) {
    currentAnchor = null;
    shapeSpid = null;
    shapeId = null;
    existingShape = null;
    shapeId = element.bibm(StringPool.Lookup(-187707662), (string)null);
    shapeSpid = element.bibm(StringPool.Lookup(-187998058), (string)null);
    System.Collections.ArrayList anchors = this.FindAnchors(shapeId, shapeSpid);
    if (anchors.Count > 0) {
      foreach (ShapeAnchor anchor in anchors) {
        currentAnchor = null;
        existingShape = null;
        currentAnchor = (null != anchor.pdm) ? anchor : null;
        if (currentAnchor != null) {
          // The anchor's own pcl takes priority. Only when it is null is a lookup by id and spid
          // made.
          existingShape = currentAnchor.pcl;
          if (null == existingShape) {
            existingShape = conversion.ajqr(shapeId, shapeSpid);
            // A looked-up shape must match the anchor's cached index as text. For example, a
            // cached index of 3 requires bqlu to be "3", otherwise this anchor is skipped. A null
            // lookup result is not checked and the shape is still read.
            if (existingShape != null && currentAnchor.pdm.GetCachedIndex().ToString() != existingShape.bqlu) {
              continue;
            }
          }
          ReadSingleShape(created, element, kind, shapeKind);
        }
      }
    }else {
      if (null == existingShape) {
        // Without anchors, currentAnchor stays null, so the new shape is placed by its own style
        // or client data rather than by an anchor.
        existingShape = conversion.ajqr(shapeId, shapeSpid);
      }
      ReadSingleShape(created, element, kind, shapeKind);
    }
  }

  /// <summary>
  /// Creates one shape and reads its attributes and children. buildPath is cleared before
  /// CreateShapeFor, which may set it, and cleared again afterwards so it does not carry over to
  /// the next shape. When no shape is created, the element's attributes and children are not read
  /// at all.
  /// </summary>
  private void ReadSingleShape(System.Collections.ArrayList created, ElementNode5 element, ShapeKind4 kind, ShapeKind2 shapeKind) {
    buildPath = false;
    CellData shape = this.CreateShapeFor(element, kind, shapeKind);
    if (null == shape) {
      return;
    }
    if (null != created) {
      // The shape goes into the caller's list before its attributes are read, so a container sees
      // its children in creation order.
      created.Add(shape);
    }
    this.ReadShapeAttributes(element, shape, (DocumentOptions)null);
    ReadChildElements(element, shape, (DocumentOptions)null);
    buildPath = false;
  }

  /// <summary>
  /// Creates the UTF-8 writer on the first unknown element, sets thb and calls gcl.bduw on it once.
  /// Each element is then serialised to the same writer with kjg.
  /// </summary>
  private void WriteUnknownElement(ElementNode5 element) {
    if (null == unknownStream) {
      unknownStream = new System.IO.MemoryStream();
      unknownWriter = new MarkupWriter(unknownStream, System.Text.Encoding.UTF8);
      unknownWriter.thb = true;
      gcl.bduw(unknownWriter);
    }
    element.kjg(unknownWriter);
  }

  /// <summary>
  /// Applies an element's attributes to a shape and then post-processes ids, fill, stroke, path
  /// geometry, text frame mode, arc size and from/to bounds. It also runs for type elements through
  /// the type reference. In that case isShapeType is true: the id and spid attributes leave the
  /// shape alone and some values go into the shared options instead.
  /// </summary>
  private void ReadShapeAttributes(ElementNode5 element, CellData shape, DocumentOptions inherited) {
    DocumentOptions options = inherited;
    bool isShapeType = false;
    if (element.bwum == StringPool.Lookup(-187843698)) {
      isShapeType = true;
    }
    if (null == options) {
      // The options object is shared with the recursive call for the type element. Values set by
      // the type and by the shape land in the same fields, so the one applied last in attribute
      // order wins.
      options = new DocumentOptions();
    }
    string fromValue = null;
    string toValue = null;
    string insetMode = null;
    string arcSize = null;
    foreach (ArchiveEntry2 attribute in element.bibl()) {
      string name = attribute.bwum.Trim();
      string value = attribute.bwun;
      if (name == StringPool.Lookup(-187707662)) {
        if (!isShapeType) {
          shape.Hyperlink.azpf = value;
        }
      } else if (name == StringPool.Lookup(-187855821)) {
        toValue = value;
      } else if (name == StringPool.Lookup(-187998058)) {
        if (!isShapeType) {
          // Stores the shapeSpid field, which ReadShape or ReadShapeElement read earlier from this
          // same attribute name, rather than this attribute's value.
          shape.Hyperlink.azpg = shapeSpid;
        }
      } else if (name == StringPool.Lookup(-187747941)) {
        shape.Hyperlink.azpi = value;
        if (null == options) {
          options = new DocumentOptions();
        }
        // The text after the first character is the type id. The type's attributes and then its
        // child elements are applied to this shape with the same options, before the rest of the
        // shape's own attributes.
        if (value.StartsWith(StringPool.Lookup(-187750772))) {
          string typeId = value.Substring(1);
          ElementNode5 shapeType = (ElementNode5)shapeTypes[typeId];
          if (null != shapeType) {
            this.ReadShapeAttributes(shapeType, shape, options);
            ReadChildElements(shapeType, shape, options);
          }
        }
      } else if (name == StringPool.Lookup(-187814886)) {
        shape.AddParagraphText(value);
      } else if (name == StringPool.Lookup(-187855826)) {
        fromValue = value;
      } else if (name == StringPool.Lookup(-187829817)) {
        options.Suffix = value;
      } else if (name == StringPool.Lookup(-187970652)) {
        if (isShapeType) {
          int shapeTypeId = (int)ColorCodec.agro(value);
          // Only the values 201, 202 and 75 are kept. Any other value leaves SelectedIndex as it
          // was, and that field is later compared against -1.
          if (shapeTypeId == 201 || shapeTypeId == 202 || shapeTypeId == 75) {
            options.SelectedIndex = shapeTypeId;
            shape.GetDrawingContext().agak().bajx(options.SelectedIndex);
          }
        }
      } else if (name == StringPool.Lookup(-187974536)) {
        shape.SetAltText(value);
      } else if (name == StringPool.Lookup(-187703669)) {
        options.Prefix = value;
      } else if (name == StringPool.Lookup(-187974573)) {
        options.Author = value;
      } else if (name == StringPool.Lookup(-187970642)) {
        insetMode = value;
      } else if (name == StringPool.Lookup(-188018319)) {
        // For Frame2 shapes the two comma-separated values set the frame's zey and zfa and mark
        // zfb. For type elements they become PageWidth and PageHeight, the coordinate size used
        // when the path is built. For example, 21600,21600 gives both as 21600; a single value is
        // ignored.
        if ((object)shape is Frame2) {
          string[] size = value.Split(new char[]{','});
          if (size.Length > 1) {
            Frame2 frame = (Frame2)(object)shape;
            frame.axsx().zey = ColorCodec.agrv(size[0]);
            frame.axsx().zfa = ColorCodec.agrv(size[1]);
            frame.axsx().zfb = true;
          }
        }else if (isShapeType) {
          string[] size = value.Split(new char[]{','});
          if (size.Length > 1) {
            options.PageWidth = ColorCodec.agrv(size[0]);
            options.PageHeight = ColorCodec.agrv(size[1]);
          }
        }
      } else if (name == StringPool.Lookup(-188018199)) {
        options.Subject = value;
      } else if (name == StringPool.Lookup(-187970626)) {
        arcSize = value.Trim();
      } else if (name == StringPool.Lookup(-187974621)) {
        options.Keywords = value;
      } else if (name == StringPool.Lookup(-187974993)) {
        // Each origin part is applied only when non-empty, so ",500" sets only zez. The
        // type-element branch needs both parts and then stores them as FirstIndex and SecondIndex.
        if ((object)shape is Frame2) {
          string[] origin = value.Split(new char[]{','});
          Frame2 frame = (Frame2)(object)shape;
          if (!(string.IsNullOrEmpty(origin[0]))) {
            frame.axsx().zex = ColorCodec.agrv(origin[0]);
          }
          if (origin.Length > 1 && !(string.IsNullOrEmpty(origin[1]))) {
            frame.axsx().zez = ColorCodec.agrv(origin[1]);
          }
          frame.axsx().zfb = true;
        }else if (isShapeType) {
          string[] origin = value.Split(new char[]{','});
          if (origin.Length > 1) {
            options.FirstIndex = ColorCodec.agrv(origin[0]);
            options.SecondIndex = ColorCodec.agrv(origin[1]);
          }
        }
      } else if (name == StringPool.Lookup(-187747897)) {
        // Style is parsed where it appears among the attributes. From/to bounds are applied after
        // the loop, so they override any position the style set.
        this.ReadStyle(value, shape);
      } else if (name == StringPool.Lookup(-188018406)) {
        options.Title = value;
      } else if (name == StringPool.Lookup(-187974595)) {
        options.Creator = value;
      } else if (name == StringPool.Lookup(-187957346)) {
        shape.SetFlag831(ColorCodec.aguu(value));
      } else if (name == StringPool.Lookup(-187970676)) {
        shape.SetShapeType((ShapeKind2)0);
      }
    }
    // Everything up to the geometry step runs only for real shapes, not for type elements.
    if (!isShapeType) {
      switch (shape.GetKind()) {
      case (ShapeKind4)1:
      case (ShapeKind4)2:
      case (ShapeKind4)6:
        // For kinds 1, 2 and 6 without the inset-mode attribute, the id becomes the primary text
        // and both ids are cleared. The id checks that follow therefore see null for these shapes.
        if (null == insetMode) {
          if (shape.Hyperlink.azpf != null) {
            shape.SetPrimaryText(shape.Hyperlink.azpf);
          }
          shape.Hyperlink.azpf = null;
          shape.Hyperlink.azpg = null;
        }
        break;
      }
      if (shape.Hyperlink.azpf != null && shape.GetKind() != (ShapeKind4)24) {
        if (null == shape.Hyperlink.azpg && !(string.IsNullOrEmpty(shape.Hyperlink.azpf)) && shape.Hyperlink.azpf[0] == 0 && shape.Hyperlink.azpf[1] == 's') {
          int id = ColorCodec.agtz(shape.Hyperlink.azpf);
          if (shape.GetDrawingContext().agak().bajz() < id) {
            shape.GetDrawingContext().agak().bajz(id);
          }
          if (id > shape.GetOwner().GetStore().aiut().bcrs()) {
            shape.GetOwner().GetStore().aiut().bcrr(id);
          }
        }
        // A shape still empty of text takes its id as primary text when a spid exists or the id is
        // non-empty.
        if (shape.IsTextEmpty() && (shape.Hyperlink.azpg != null || !(string.IsNullOrEmpty(shape.Hyperlink.azpf)) && shape.Hyperlink.azpf[0] != 0)) {
          shape.SetPrimaryText(shape.Hyperlink.azpf);
        }
      }
      // The spid's number, parsed with agtz, raises the store's counter when larger. For example,
      // a parsed 1030 with bcrs() at 1025 calls bcrr(1030); a smaller value changes nothing.
      if (null != shape.Hyperlink.azpg) {
        int spid = ColorCodec.agtz(shape.Hyperlink.azpg);
        if (spid > shape.GetOwner().GetStore().aiut().bcrs()) {
          shape.GetOwner().GetStore().aiut().bcrr(spid);
        }
      }
      // Fill and stroke are applied only after every attribute, including those from the type, has
      // been read into options.
      this.ApplyFillAndStroke(shape, options);
      // A null Suffix also passes this test, so the shape-type reset to 0 can happen without a
      // path string. Geometry itself is built only when Suffix is non-empty and buildPath is set.
      if (options != null && options.Suffix != string.Empty) {
        if (options.SelectedIndex == -1) {
          shape.SetShapeType((ShapeKind2)0);
        }
        // Adjust values come from a comma-separated list, and non-numeric entries become 0. For
        // example, 5400,,x gives 5400, 0 and 0. They are indexed by position when formulas and
        // path arguments refer to them.
        int[] adjust = null;
        if (options.Prefix != null && options.Prefix != string.Empty) {
          string[] values = options.Prefix.Split(new char[]{','});
          int count = values.Length;
          adjust = new int[count];
          for (int i = 0; i < count; i++) {
            if (NumericText.IsLocalizedNumber(values[i])) {
              adjust[i] = ColorCodec.agrv(values[i]);
            }else {
              adjust[i] = 0;
            }
          }
        }
        if (options.Suffix != null && options.Suffix != string.Empty && buildPath) {
          // Formulas are evaluated first, because path arguments may refer to their results. The
          // guide builder is attached to the shape before BuildPath adds segments to it.
          int[] formulas = this.EvaluateFormulas(shape, adjust, options);
          PathBuilder3 builder = new PathBuilder3(shape);
          shape.SetGeometryGuides((CopyableItem)builder);
          this.BuildPath(builder, options, formulas);
        }
      }
    }
    // Kinds 8 and 24 keep their text frame setting. Every other kind gets axrf(true) only when the
    // inset mode equals one specific value and axrf(false) otherwise, including when the attribute
    // is absent.
    switch (shape.GetKind()) {
    case (ShapeKind4)8:
      break;
    case (ShapeKind4)24:
      break;
    default:
      if (insetMode != StringPool.Lookup(-187885819)) {
        shape.GetTextFrame().ExtraState.axrf(false);
      }else {
        shape.GetTextFrame().ExtraState.axrf(true);
      }
      break;
    }
    // Applied only to shape type 2. The parsed fraction is scaled by 100000 and truncated: if bcoj
    // yields 0.25, the stored text ends in 25000.
    if (null != arcSize && shape.GetShapeType() == (ShapeKind2)2) {
      int area = (int)(fws.bcoj(arcSize) * 100000d);
      string text = StringPool.Lookup(-187703619) + area.ToString();
      PercentValue percent = new PercentValue(StringPool.Lookup(-187703669), text);
      shape.EnsureGeometry().GetOrCreateItems().wmr(percent);
    }
    // Both points must have two parts each. The far corner is turned into a size: converted values
    // of 100, 50, 400 and 250 give bounds at 100, 50 with size 300 by 200.
    if (null != fromValue && null != toValue) {
      int left = 0;
      int top = 0;
      int right = 0;
      int bottom = 0;
      string[] from = fromValue.Split(new char[]{','});
      string[] to = toValue.Split(new char[]{','});
      if (from.Length > 1 && to.Length > 1) {
        left = (int)UnitConverter3.msv(from[0], StringPool.Lookup(-187867535), resolution);
        top = (int)UnitConverter3.msv(from[1], StringPool.Lookup(-187867535), resolution);
        right = (int)UnitConverter3.msv(to[0], StringPool.Lookup(-187867535), resolution);
        bottom = (int)UnitConverter3.msv(to[1], StringPool.Lookup(-187867535), resolution);
        this.SetBounds(shape, left, top, right - left, bottom - top);
      }
    }
  }

  /// <summary>
  /// Picks the shape for an element. With a client-data child, its object-type value can reuse an
  /// existing drawing matched by row and column, create a picture, remap the kind, or set
  /// buildPath. Without client data, only kind 29 is reclassified. A kind still 29 at the end
  /// produces no shape, so the element is skipped.
  /// </summary>
  private CellData CreateShapeFor(ElementNode5 element, ShapeKind4 kind, ShapeKind2 shapeKind) {
    // Computed from the incoming kind before any remapping, so an element that arrives as kind 29
    // never gets fill type 1, even after being reclassified.
    bool clearFill = !(kind == (ShapeKind4)29);
    CellData shape = null;
    conversion.ajqb.ork();
    ElementNode5 clientData = NodeLookup.FindChildNode(element, StringPool.Lookup(-187870345));
    if (clientData != null) {
      string objectType = NodeLookup.FindChildValue(clientData, StringPool.Lookup(-187974411));
      if (objectType != null) {
        if (objectType == StringPool.Lookup(-187786779)) {
          // The first drawing in ord() whose Width() equals the parsed row and whose Height()
          // equals the parsed column is reused as is. No new shape is created for it.
          ElementNode5 rowNode = NodeLookup.FindChildNode(clientData, StringPool.Lookup(-187970963));
          ElementNode5 columnNode = NodeLookup.FindChildNode(clientData, StringPool.Lookup(-187744597));
          if (rowNode != null && columnNode != null) {
            string rowText = NodeLookup.GetNodeText(rowNode);
            string columnText = NodeLookup.GetNodeText(columnNode);
            if (rowText != null && columnText != null) {
              int row = ColorCodec.agrv(rowText);
              int column = ColorCodec.agrv(columnText);
              AnchorCollection anchors = conversion.ajqb.ord();
              int count = anchors.Count;
              for (int i = 0; i < count; i++) {
                DiagramShape anchor = anchors[i];
                if (anchor.Width() == row && anchor.Height() == column) {
                  shape = anchor.Drawing();
                  break;
                }
              }
            }
          }
        } else if (objectType == StringPool.Lookup(-187977699)) {
          shape = this.CreatePictureShape(element);
        } else if (objectType == StringPool.Lookup(-187977370)) {
          kind = (ShapeKind4)11;
        } else if (objectType == StringPool.Lookup(-187711008)) {
          kind = (ShapeKind4)14;
        } else if (objectType == StringPool.Lookup(-187711109)) {
          kind = (ShapeKind4)7;
        } else if (objectType == StringPool.Lookup(-187977353)) {
          kind = (ShapeKind4)15;
        } else if (objectType == StringPool.Lookup(-187918299)) {
          kind = (ShapeKind4)20;
        } else if (objectType == StringPool.Lookup(-187918236)) {
          kind = (ShapeKind4)16;
        } else if (objectType == StringPool.Lookup(-187918210)) {
          kind = (ShapeKind4)18;
        } else if (objectType == StringPool.Lookup(-187918321)) {
          kind = (ShapeKind4)12;
        } else if (objectType == StringPool.Lookup(-187918269)) {
          kind = (ShapeKind4)19;
        } else if (objectType == StringPool.Lookup(-187917935)) {
          kind = (ShapeKind4)17;
        } else if (objectType == StringPool.Lookup(-187977350)) {
          // buildPath is set here, and the kind becomes 6 only when a text-box child is present.
          // Otherwise the incoming kind is kept.
          buildPath = true;
          if (NodeLookup.FindChildNode(element, StringPool.Lookup(-187787673)) != null) {
            kind = (ShapeKind4)6;
          }
        } else if (objectType == StringPool.Lookup(-187970664)) {
          if (kind == (ShapeKind4)30) {
            shapeKind = (ShapeKind2)2;
          }
        }
      }
    } else if (kind == (ShapeKind4)29) {
      // Without client data, a text-box child makes kind 6. An image-data child returns a picture
      // with buildPath cleared. Otherwise the kind becomes 30 when the adjust attribute is
      // present, or 2 when it is not.
      buildPath = true;
      string adjust = element.bibm(StringPool.Lookup(-187970676), (string)null);
      if (NodeLookup.FindChildNode(element, StringPool.Lookup(-187787673)) != null) {
        kind = (ShapeKind4)6;
      } else {
        if (NodeLookup.FindChildNode(element, StringPool.Lookup(-187870361)) != null) {
          buildPath = false;
          return this.CreatePictureShape(element);
        }
        if (adjust != null) {
          kind = (ShapeKind4)30;
        } else {
          kind = (ShapeKind4)2;
        }
      }
    }
    if (shape != null) {
      // A reused or picture shape only gets a fresh hyperlink object. Its fill and collection
      // position are left as they were.
      shape.Hyperlink = new fly();
    } else if (kind != (ShapeKind4)29) {
      // The chart flag is true only when the looked-up existing shape is an ItemRecord2.
      // CreateShapeOfKind uses it for the kind 8 path and to link the chart data.
      shape = this.CreateShapeOfKind(kind, shapeKind, existingShape != null && (object)existingShape is ItemRecord2);
      if (null == shape) {
        return null;
      }
      if (clearFill) {
        shape.GetFill().SetFillType((FillKind2)1);
      }
    }
    return shape;
  }

  /// <summary>
  /// Creates a shape in the sheet's collection, or in the first orc() item's collection when the
  /// sheet state is 2 and orc() is not empty. When the current anchor already holds a shape, the
  /// new one takes its place, position, text, frame, context, flags, UniqueId and cached order, and
  /// the old one is removed recursively.
  /// </summary>
  private CellData CreateShapeOfKind(ShapeKind4 kind, ShapeKind2 shapeKind, bool isChart) {
    ShapeCollection2 shapes = conversion.ajqb.ork();
    if (conversion.ajqb.opn() == (SheetState)2) {
      if (conversion.ajqb.orc().Count > 0) {
        shapes = conversion.ajqb.orc()[0].bwqh();
      }
    }
    int count = shapes.Count;
    CellData shape;
    if (isChart && kind == (ShapeKind4)8) {
      // A chart shape of kind 8 is refused only when the 134217728 bit of bdid is clear and
      // IsFlagClear also holds. When created, it always uses that flag value and btrg(true) is set
      // on it.
      if ((parserContext.bdid & (RecordFlags)134217728) == 0 && ShapeCollection2.IsFlagClear(parserContext.bdid)) {
        shape = null;
      }else {
        shape = shapes.CreateShape((ShapeKind4)8, shapeKind, (RecordFlags)134217728);
        ((AnnotationField)(object)shape).btrg(true);
      }
    }else {
      shape = shapes.CreateShape(kind, shapeKind, parserContext.bdid);
    }
    if (null == shape) {
      return null;
    }
    shape.Hyperlink = new fly();
    if (currentAnchor != null && currentAnchor.pdm != null) {
      // count was taken before CreateShape, so the entry at that index is removed and the shape is
      // reinserted at the anchor's pbv position.
      shapes.RemoveAndShift(count);
      CellData previous = currentAnchor.pdm;
      if (!(previous.IsTextEmpty())) {
        shape.SetPrimaryText(previous.GetName());
      }
      shapes.RemoveRecursive(currentAnchor.pdm);
      shapes.InsertAt(currentAnchor.pbv, shape);
      if (previous.UserData is Frame2) {
        ((Frame2)previous.UserData).axsx(shape);
      }
      CopyContext copyContext = new CopyContext((CopyScope)0);
      if (null != previous.TextFrame) {
        shape.GetTextFrame().bibz(previous.GetTextFrame(), copyContext);
      }
      shape.Context.agaj().ayru(previous.Context.agaj());
      if (!(PointConverter.bjwo(shape.GetKind()))) {
        shape.SetOutlineFlag(previous.GetAttributeFlag());
      }
      shape.SetAttributeFlag(previous.IsDrawn());
      shape.UniqueId = previous.UniqueId;
      // The new shape adopts the previous shape's cached order. When the collection's last id
      // equals the order just given to the new shape, that counter is stepped back by one.
      if (shapes.GetLastId() == shape.GetCachedOrder()) {
        ShapeCollection2 owner = shapes;
        int lastId = owner.GetLastId();
        owner.SetLastId(lastId - 1);
      }
      shape.SetCachedOrder(previous.GetCachedOrder());
    }
    if (isChart) {
      // The existing chart record is linked to the shape, and the shape's attribute flag is
      // cleared when the record's bwfu is false.
      shape.Chart = (ItemRecord2)(object)existingShape;
      if (!(shape.Chart.bwfu)) {
        shape.SetAttributeFlag(false);
      }
    }
    return shape;
  }

  /// <summary>
  /// Returns null both for a null key and for a key with no matching entry. Callers treat null as
  /// "nothing to load".
  /// </summary>
  private string ResolveFullPath(string key) {
    if (key != null) {
      FileEntry entry = EntryCollection8.FindByKey(entries, key);
      if (entry != null) {
        return entry.FullPath;
      }
    }
    return null;
  }

  private byte[] ReadPartBytes(string path) {
    // The first two characters of the path are dropped and a fixed prefix is put in front. For
    // example, "ab/c.bin" becomes the prefix followed by "/c.bin". The path must be non-null and
    // at least two characters long.
    string partName = StringPool.Lookup(-187908169) + path.Substring(2);
    return Compressor.nqy(package, partName, false);
  }

  /// <summary>
  /// Fills an embedded object from its ImagePart2 record. In order, it stores the preview image,
  /// loads the object bytes, applies either the link reference or the prog id and link entry, lets
  /// cacc override the prog id, then copies text, preview and visibility flags. Finally it records
  /// the preview's file name.
  /// </summary>
  private void LoadOleObject(ImagePart2 part, string path) {
    EmbeddedOleObject ole = part.Color;
    byte[] data = null;
    string fullName = null;
    if (null != path) {
      fullName = StringPool.Lookup(-187908169) + path.Substring(2);
      data = Compressor.nqy(package, fullName, false);
      // The image bytes are added through ywq and the returned index is stored plus one, so an
      // index of 0 returned there is stored as 1.
      int index = parserContext.bdhs.apnn().bcxu().ywq(data, (string)null) + 1;
      ole.SetStoredIndex(index);
    }
    if (null != part.bqlv) {
      string objectName = part.bqlv;
      objectName = StringPool.Lookup(-187908169) + objectName.Substring(2);
      byte[] objectData = Compressor.nqy(package, objectName, false);
      ole.LoadFromBytes(objectData);
      // The file name is set from the object part name only when the object is not linked.
      if (!(ole.IsLinked())) {
        ole.SetDecodedFileName(System.IO.Path.GetFileName(objectName));
      }
    }
    if (null != part.cacd) {
      ole.ParseLinkReference(part.cacd);
      ole.SetReadOnly(part.cace);
    }else {
      ole.SetProgId(part.cach);
      if (null != part.caci) {
        ole.CreateLinkEntry(part.caci);
      }
    }
    // Applied after both branches above, so cacc replaces any prog id set by cach.
    if (null != part.cacc) {
      ole.SetProgId(part.cacc);
    }
    if (null != ole.Hyperlink && (!(string.IsNullOrEmpty(ole.Hyperlink.azpf)) && ole.Hyperlink.azpf[0] != 0)) {
      ole.SetPrimaryText(ole.Hyperlink.azpf);
    }
    ole.SetPreviewFlag(part.cacf);
    ole.SetVisible(part.cacg);
    if (null != fullName) {
      parserContext.bdhs.apml.aqeg.Add(System.IO.Path.GetFileName(fullName));
    }
  }

  /// <summary>
  /// Builds the shape for a picture or object element and queues its bytes. When the current anchor
  /// already has pca, it only writes the ids onto the anchor's shape and returns null. ImagePart2
  /// records become objects of kind 24. Other pictures become kind 8 and need the 134217728 flag,
  /// unless they are charts, and a parsed id or spid.
  /// </summary>
  [ToggleAttribute(true)]
  private CellData CreatePictureShape(ElementNode5 element) {
    if (currentAnchor != null && currentAnchor.pca != null) {
      currentAnchor.pdm.Hyperlink.azpf = shapeId;
      currentAnchor.pdm.Hyperlink.azpg = shapeSpid;
      return null;
    }
    string path = null;
    if (existingShape != null) {
      path = existingShape.bqlw;
    }
    // The existing shape's bqlw path takes priority. Only when it is null is the path resolved
    // from the image-data child's relationship attribute through the file entries.
    if (path == null) {
      string relationId = null;
      ElementNode5 imageData = NodeLookup.FindChildNode(element, StringPool.Lookup(-187870361));
      if (imageData != null) {
        relationId = NodeLookup.FindChildValue(imageData, StringPool.Lookup(-187957634));
      }
      path = this.ResolveFullPath(relationId);
    }
    if ((object)existingShape is ImagePart2) {
      // Object records are created only when the 268435456 bit of bdid is set.
      if ((parserContext.bdid & (RecordFlags)268435456) == 0) {
        return null;
      }
      if (null != path) {
        parserContext.bdhs.apml.aqeg.Add(PathUtil.avzm(path));
      }
      ImagePart2 part = (ImagePart2)(object)existingShape;
      CellData shape = part.Color;
      // With no shape on the record, a new kind 24 shape is created. With a shape and bdin false,
      // the record's shape is reused. Both cases queue the record. With a shape and bdin true, the
      // shape is returned with only its wrap flag cleared and nothing queued.
      if (null == shape || !(parserContext.bdin)) {
        if (null == shape || parserContext.bdin) {
          shape = this.CreateShapeOfKind((ShapeKind4)24, (ShapeKind2)4095, false);
        }
        shape.SetWrapFlag(false);
        EmbeddedOleObject ole = (EmbeddedOleObject)(object)shape;
        if (null != part.bqlv) {
          string objectName = part.bqlv;
          objectName = StringPool.Lookup(-187908169) + objectName.Substring(2);
          // When the record names an object part that bypw cannot find in the package, null is
          // returned and nothing is queued.
          if (null == package.bypw(objectName)) {
            return null;
          }
        }
        part.Color = ole;
        // Queued as a pair, so LoadOleObject runs for this record in FinishReading. The path may
        // be null here.
        pendingImages.Add(part);
        pendingImages.Add(path);
      }else {
        shape.SetWrapFlag(false);
      }
      return shape;
    }
    bool isChart = existingShape != null && (object)existingShape is ItemRecord2;
    // Non-object pictures need the 134217728 bit. Without it, only chart shapes for which
    // IsFlagClear is false may continue.
    if ((parserContext.bdid & (RecordFlags)134217728) == 0) {
      if (!isChart || ShapeCollection2.IsFlagClear(parserContext.bdid)) {
        return null;
      }
    }
    int id = -1;
    int spid = -1;
    if (null != shapeId) {
      id = ColorCodec.agtz(shapeId);
    }
    if (null != shapeSpid) {
      spid = ColorCodec.agtz(shapeSpid);
    }
    // At least one of id and spid must parse to something other than -1, otherwise no picture is
    // created.
    if (id == -1 && spid == -1) {
      return null;
    }
    if (null != path) {
      parserContext.bdhs.apml.aqeg.Add(PathUtil.avzm(path));
      CellData picture = this.CreateShapeOfKind((ShapeKind4)8, (ShapeKind2)4095, isChart);
      // A picture with no anchor gets anchor mode 0.
      if (null == currentAnchor) {
        picture.SetAnchorMode((Anchor)0);
      }
      // The bytes for this picture are loaded in FinishReading and passed to it with btrc.
      pendingImages.Add(picture);
      pendingImages.Add(path);
      return picture;
    }
    return null;
  }

  /// <summary>
  /// Parses a "name:value;name:value" style string. Declarations that do not split into exactly two
  /// parts on ':' are ignored, so a value containing a colon is dropped. Position and size are
  /// applied only when no anchor is current and a width was declared; width starts at -1 and height
  /// at 0.
  /// </summary>
  private void ReadStyle(string style, CellData shape) {
    int left = 0;
    int top = 0;
    int width = -1;
    int height = 0;
    foreach (string declaration in style.Split(new char[]{';'})) {
      string[] parts = declaration.Split(new char[]{':'});
      if (parts.Length == 2) {
        string name = parts[0].Trim();
        // Two declaration names are accepted for the left position and two for the top.
        if (name == StringPool.Lookup(-187869935) || name == StringPool.Lookup(-187748166)) {
          left = (int)UnitConverter3.msv(parts[1], StringPool.Lookup(-187867535), resolution);
        } else if (name == StringPool.Lookup(-187748209) || name == StringPool.Lookup(-187869861)) {
          top = (int)UnitConverter3.msv(parts[1], StringPool.Lookup(-187867535), resolution);
        } else if (name == StringPool.Lookup(-187870036)) {
          width = (int)UnitConverter3.msv(parts[1], StringPool.Lookup(-187867535), resolution);
        } else if (name == StringPool.Lookup(-187869850)) {
          height = (int)UnitConverter3.msv(parts[1], StringPool.Lookup(-187867535), resolution);
        } else if (name == StringPool.Lookup(-187848627)) {
          // A value that fails to parse is ignored and azpj keeps its previous value.
          try {
            shape.Hyperlink.azpj = ColorCodec.agrv(parts[1]);
          } catch {
          }
        } else if (name == StringPool.Lookup(-187950990)) {
          // For kind 25 one value hides the range's bounds. For other kinds a different value sets
          // the wrap flag. Values are trimmed before comparing.
          if (shape.GetKind() == (ShapeKind4)25) {
            if (parts[1].Trim().Equals(StringPool.Lookup(-187886468))) {
              ((SpreadsheetRange)(object)shape).GetBounds2().IsHidden(true);
            }
          }else if (parts[1].Trim().Equals(StringPool.Lookup(-187748330))) {
            shape.SetWrapFlag(true);
          }
        } else if (name == StringPool.Lookup(-188018614)) {
          // The one-character suffix is tested first. If that does not match, a two-character
          // suffix is removed. The rest is parsed as the rotation.
          if (parts[1].EndsWith(StringPool.Lookup(-187774875))) {
            parts[1] = parts[1].Substring(0, parts[1].Length - 1);
          }else if (parts[1].EndsWith(StringPool.Lookup(-187971005))) {
            parts[1] = parts[1].Substring(0, parts[1].Length - 2);
          }
          shape.SetRotation(ColorCodec.agro(parts[1]));
        } else if (name == StringPool.Lookup(-187970953)) {
          string anchor = parts[1];
          // Only three values change the text alignment; any other leaves it unchanged.
          if (anchor == StringPool.Lookup(-187748209)) {
            shape.GetTextStyle().axqt(Alignment8.Top);
          }else if (anchor == StringPool.Lookup(-187747483)) {
            shape.GetTextStyle().axqt(Alignment8.Bottom);
          }else if (anchor == StringPool.Lookup(-187867472)) {
            shape.GetTextStyle().axqt(Alignment8.Center);
          }
        } else if (name == StringPool.Lookup(-188000238)) {
          string flip = parts[1];
          // Each of two values sets one of the two flags, and either of two further values sets
          // both.
          if (flip == StringPool.Lookup(-187886137)) {
            shape.akzy(true);
          }else if (flip == StringPool.Lookup(-187830158)) {
            shape.albi(true);
          }else if (flip == StringPool.Lookup(-187970998) || flip == StringPool.Lookup(-187970979)) {
            shape.akzy(true);
            shape.albi(true);
          }
        }
      }
    }
    if (null == currentAnchor && width >= 0 && height >= 0) {
      this.SetBounds(shape, left, top, width, height);
    }
  }

  /// <summary>
  /// For attached shapes, left and top are stored as fractions of the host's akzh extents passed
  /// through UnitConverter3.mtl, while width and height are stored unchanged. For example, left 200
  /// on a host extent of 400 passes 0.5. Other shapes get absolute geometry with anchor mode 0.
  /// </summary>
  private void SetBounds(CellData shape, int left, int top, int width, int height) {
    if (shape.IsAttached()) {
      CellData host = ((ChartItem)shape.Owner.GetHost()).bwox();
      shape.GetRawData().ayrw((Anchor)1);
      shape.GetRawData().ayrx(UnitConverter3.mtl((double)left / (double)host.akzh(true)));
      shape.GetRawData().ayrw(UnitConverter3.mtl((double)top / (double)host.akzh(false)));
      shape.GetRawData().aysb(width);
      shape.GetRawData().aysa(height);
      return;
    }
    shape.SetRawGeometry((Anchor)0, false, (double)left, (double)top, (double)width, (double)height);
  }

  /// <summary>
  /// Reads fill attributes unless the fill type is already 3. A relationship attribute queues the
  /// resolved path with the fill, or with its pattern fill when the type is 5. An opacity attribute
  /// sets transparency when alcv() holds and the value parses. Other attributes are ignored.
  /// </summary>
  private void ReadFill(ElementNode5 element, CellData shape) {
    if (shape.GetFill().GetFillType() == (FillKind2)3) {
      return;
    }
    foreach (ArchiveEntry2 attribute in element.bibl()) {
      string name = attribute.bwum;
      string value = attribute.bwun;
      if (!(name.Equals(StringPool.Lookup(-187954817)))) {
        if (name.Equals(StringPool.Lookup(-187957634))) {
          string path = this.ResolveFullPath(value);
          if (null != path) {
            if (shape.GetFill().GetFillType() == (FillKind2)5) {
              pendingImages.Add(shape.GetFill().GetPatternFill());
            }else {
              pendingImages.Add(shape.GetFill());
            }
            pendingImages.Add(path);
          }
        }
        continue;
      }
      if (!(shape.alcv())) {
        continue;
      }
      double opacity = ParseOpacity(value);
      if (!(opacity > -1)) {
        continue;
      }
      // A fill of type 0 is switched to type 2 before transparency is set, so the transparency
      // applies to a concrete fill type.
      if ((int)shape.GetFill().GetFillType() == 0) {
        shape.GetFill().SetFillType((FillKind2)2);
      }
      shape.GetFill().SetTransparency(opacity);
    }
  }

  /// <summary>
  /// Values with the suffix are fixed-point and are divided by 65536, so 32768 with the suffix
  /// gives 0.5. Other values are parsed directly. Any parse failure returns -1, which ReadFill
  /// treats as no value.
  /// </summary>
  private static double ParseOpacity(string text) {
    double result;
    try {
      if (text.EndsWith(StringPool.Lookup(-187774875))) {
        text = text.Substring(0, text.Length - 1);
        result = ColorCodec.agrv(text) / 65536d;
      }else {
        result = ColorCodec.agro(text);
      }
    } catch {
      result = -1.0;
    }
    return result;
  }

  /// <summary>
  /// Dispatches each child element by name in document order. When called from ReadSingleShape,
  /// options is null, so ReadFormulas returns at once there; formulas are read only when the type
  /// element's pass supplies options.
  /// </summary>
  private void ReadChildElements(ElementNode5 element, CellData shape, DocumentOptions options) {
    for (Node2 node = element.bwuv(); node != null; node = node.bwux()) {
      if (node is ElementNode5) {
        ElementNode5 child = (ElementNode5)node;
        string name = child.bwum;
        if (name == StringPool.Lookup(-187748302)) {
          this.ReadFill(child, shape);
        } else if (name == StringPool.Lookup(-187957643)) {
          ReadLock(child, shape);
        } else if (name == StringPool.Lookup(-187829817)) {
          this.ReadPathElement(child, shape, options);
        } else if (name == StringPool.Lookup(-187870361)) {
          this.ReadImageData(child, shape);
        } else if (name == StringPool.Lookup(-187870345)) {
          ReadClientData(child, shape);
        } else if (name == StringPool.Lookup(-187787673)) {
          // The text box gets the client-data child of the same parent, looked up again here, so
          // alignment from client data applies whatever the order of the two children.
          ElementNode5 clientData = NodeLookup.FindChildNode(element, StringPool.Lookup(-187870345));
          this.ReadTextBox(child, clientData, shape);
        } else if (name == StringPool.Lookup(-187971036)) {
          this.ReadObjectData(child, shape);
        } else if (name == StringPool.Lookup(-187826404)) {
          ReadStroke(child, shape);
        } else if (name == StringPool.Lookup(-187935971)) {
          ReadShadow(child, shape);
        } else if (name == StringPool.Lookup(-187971024)) {
          this.ReadFormulas(child, shape, options);
        }
      }
    }
  }

  private void ReadPathElement(ElementNode5 element, CellData shape, DocumentOptions options) {
  }

  /// <summary>
  /// Replaces the option's formula list with the child elements of this element. Each formula's
  /// name is read from an attribute made of a prefix plus its position among element children.
  /// EvaluateOperand uses that same prefix to refer to earlier results.
  /// </summary>
  private void ReadFormulas(ElementNode5 element, CellData shape, DocumentOptions options) {
    if (options == null) {
      return;
    }
    int index = 0;
    options.Items.Clear();
    for (Node2 node = element.bwuv(); node != null; node = node.bwux()) {
      if (node is ElementNode5) {
        ElementNode5 formula = (ElementNode5)node;
        string name = formula.bibm(StringPool.Lookup(-187819433) + index.ToString());
        string equation = formula.bibm(StringPool.Lookup(-188017896));
        options.Items.Add(new hki(name, equation));
        index++;
      }
    }
  }

  /// <summary>
  /// Three attributes each set alko through a different parser, so whichever comes last in
  /// attribute order wins. The fourth sets alkp from a boolean.
  /// </summary>
  private void ReadShadow(ElementNode5 element, CellData shape) {
    ddf format = shape.GetFillFormatNew();
    foreach (ArchiveEntry2 attribute in element.bibl()) {
      string name = attribute.bwum;
      if (name == StringPool.Lookup(-187710546)) {
        format.alko(ColorCodec.agrl(attribute.bwun, false));
      }else if (name == StringPool.Lookup(-187747500)) {
        format.alko(this.ParseColor(attribute.bwun, shape.GetPresentation()));
      }else if (name == StringPool.Lookup(-187954817)) {
        format.alko(ColorCodec.agrs(attribute.bwun));
      }else if (name == StringPool.Lookup(-187977438)) {
        format.alkp(ColorCodec.aguu(attribute.bwun));
      }
    }
  }

  /// <summary>
  /// Applies only to kind 8 shapes. Attributes with a null name are skipped. The collected record
  /// is assigned to btra even when no attribute matched.
  /// </summary>
  private void ReadObjectData(ElementNode5 element, CellData shape) {
    if (shape.GetKind() != (ShapeKind4)8) {
      return;
    }
    jsq data = new jsq();
    bool useLink = false;
    string link = null;
    foreach (ArchiveEntry2 attribute in element.bibl()) {
      string name = attribute.bwum;
      string value = attribute.bwun;
      if (name == null) {
        continue;
      }
      if (name == StringPool.Lookup(-187977168)) {
        data.bzwd(ColorCodec.aguu(value));
      } else if (name == StringPool.Lookup(-187971071)) {
        data.bzwd(value);
      } else if (name == StringPool.Lookup(-187977130)) {
        data.bzvz = value;
      } else if (name == StringPool.Lookup(-187977180)) {
        data.bzwe(ColorCodec.aguu(value));
      } else if (name == StringPool.Lookup(-188009716)) {
        data.bzvr = value;
      } else if (name == StringPool.Lookup(-187707662)) {
        data.bzwe(ColorCodec.agsb(value));
      } else if (name == StringPool.Lookup(-187977202)) {
        data.bzwg(ColorCodec.agsb(value));
      } else if (name == StringPool.Lookup(-187977187)) {
        useLink = ColorCodec.aguu(value);
      } else if (name == StringPool.Lookup(-187977004)) {
        data.bzwf(ColorCodec.aguu(value));
      } else if (name == StringPool.Lookup(-187971041)) {
        data.bzwe(value);
      } else if (name == StringPool.Lookup(-187970828)) {
        data.bzwf(value);
      } else if (name == StringPool.Lookup(-187970871)) {
        link = value;
      } else if (name == StringPool.Lookup(-187970909)) {
        data.bzvu = value;
      }
    }
    // When the use-link flag is set, the link value is passed to bzwg after the loop, replacing
    // any value set earlier through another attribute. A null link is passed as well.
    if (useLink) {
      data.bzwg(link);
    }
    ((AnnotationField)(object)shape).btra = data;
  }

  /// <summary>
  /// Maps image attributes onto the shape's shadow-format setters by name, read with apvu. One
  /// attribute is scaled by 65536 and truncated, so 0.5 gives 32768.
  /// </summary>
  private void ReadImageData(ElementNode5 element, CellData shape) {
    foreach (ArchiveEntry2 attribute in element.bibl()) {
      string name = attribute.apvu();
      string value = attribute.bwun;
      if (name == null) {
        continue;
      }
      if (name == StringPool.Lookup(-188017786)) {
        shape.GetShadowFormat().yji(fws.bcoj(value));
      } else if (name == StringPool.Lookup(-188018070)) {
        shape.GetShadowFormat().yjf(ColorCodec.agrl(value, false));
      } else if (name == StringPool.Lookup(-188018054)) {
        shape.GetShadowFormat().yjc(ColorCodec.agrl(value, false));
      } else if (name == StringPool.Lookup(-188017712)) {
        shape.GetShadowFormat().yjd(fws.bcoj(value));
      } else if (name == StringPool.Lookup(-188017765)) {
        shape.GetShadowFormat().yjn(fws.bcoj(value));
      } else if (name == StringPool.Lookup(-188017754)) {
        shape.GetShadowFormat().yje(fws.bcoj(value));
      } else if (name == StringPool.Lookup(-188017743)) {
        shape.GetShadowFormat().yjg(fws.bcoj(value));
      } else if (name == StringPool.Lookup(-188017770)) {
        shape.GetShadowFormat().yjc((int)(fws.bcoj(value) * 65536));
      } else if (name == StringPool.Lookup(-187999734)) {
        shape.GetShadowFormat().yjo(fws.bcoj(value));
      }
    }
  }

  /// <summary>
  /// Fills a shape's text frame from a text box. Kinds 7, 11, 12, 14, 15 and 19 are filled only
  /// while their first run text is empty. Kinds 2, 6 and 25 are always filled, and other kinds are
  /// ignored. Alignment comes from client data, the text from the content child, margins from the
  /// inset value, and direction from the style.
  /// </summary>
  private void ReadTextBox(ElementNode5 textBox, ElementNode5 clientData, CellData shape) {
    StyledText frame = null;
    ShapeKind4 kind = shape.GetKind();
    switch (kind) {
    case (ShapeKind4)7:
    case (ShapeKind4)11:
    case (ShapeKind4)12:
    case (ShapeKind4)14:
    case (ShapeKind4)15:
    case (ShapeKind4)19:
      if (!(string.IsNullOrEmpty(shape.GetFirstRunText()))) {
        return;
      }
      frame = shape.GetTextFrame();
      break;
    case (ShapeKind4)2:
    case (ShapeKind4)6:
    case (ShapeKind4)25:
      frame = shape.GetTextFrame();
      break;
    default:
      return;
    }
    // These defaults come first, so the client-data values found below replace them.
    frame.ExtraState.axqw(true);
    frame.ExtraState.axqs((AnchorMode)0);
    if (null != clientData) {
      ElementNode5 alignment = NodeLookup.FindChildNode(clientData, StringPool.Lookup(-187970894));
      if (alignment != null) {
        string text = NodeLookup.GetNodeText(alignment);
        frame.ExtraState.axqt(ColorCodec.aguf(text));
      }
      alignment = NodeLookup.FindChildNode(clientData, StringPool.Lookup(-187970931));
      if (alignment != null) {
        string text = NodeLookup.GetNodeText(alignment);
        frame.ExtraState.axqs(ColorCodec.aguf(text));
      }
    }
    ElementNode5 content = NodeLookup.FindChildNode(textBox, StringPool.Lookup(-187746049));
    if (content != null) {
      // A kind 25 shape whose frame already has text keeps that text.
      if (shape.GetKind() != (ShapeKind4)25 || (string.IsNullOrEmpty(frame.bico()))) {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        this.ReadTextRuns(content, frame, builder, 0);
        // A single trailing space is dropped from the text, and the last run is shortened by one
        // to match; it is removed when it becomes empty. For example, "Hi " with a last run length
        // of 3 becomes "Hi" with length 2.
        if (builder.Length > 0 && builder[builder.Length - 1] == ' ') {
          frame.bibt = builder.ToString(0, builder.Length - 1);
          LayoutCell last = frame[frame.Count - 1];
          last.column = last.column - 1;
          if (last.column == 0) {
            frame.RemoveAt(frame.Count - 1);
          }
        }else {
          frame.bibt = builder.ToString();
        }
      }
    }
    string inset = NodeLookup.FindChildValue(textBox, StringPool.Lookup(-187867257));
    if (inset != null) {
      // The auto-margin flag is read before the margins are set and written back with axrf
      // afterwards.
      bool autoMargins = shape.GetTextFrame().ExtraState.axrt();
      string[] margins = inset.Split(new char[]{','});
      // Exactly four comma-separated parts are needed, and empty ones are skipped, so a,,b,c sets
      // the first, third and fourth margins. These use the default resolution from
      // UnitConverter3.msv() rather than the field.
      if (margins.Length == 4) {
        if (margins[0] != string.Empty) {
          shape.GetTextFrame().ExtraState.axqv(UnitConverter3.msv(margins[0], StringPool.Lookup(-187822018), UnitConverter3.msv()));
        }
        if (margins[1] != string.Empty) {
          shape.GetTextFrame().ExtraState.axqt(UnitConverter3.msv(margins[1], StringPool.Lookup(-187822018), UnitConverter3.msv()));
        }
        if (margins[2] != string.Empty) {
          shape.GetTextFrame().ExtraState.axqw(UnitConverter3.msv(margins[2], StringPool.Lookup(-187822018), UnitConverter3.msv()));
        }
        if (margins[3] != string.Empty) {
          shape.GetTextFrame().ExtraState.axqu(UnitConverter3.msv(margins[3], StringPool.Lookup(-187822018), UnitConverter3.msv()));
        }
        shape.GetTextFrame().ExtraState.axrf(autoMargins);
      }
    }
    string style = NodeLookup.FindChildValue(textBox, StringPool.Lookup(-187747897));
    if (null != style) {
      if (style.IndexOf(StringPool.Lookup(-187970916)) != -1) {
        shape.GetTextFrame().ExtraState.axrd(true);
      }
      int position = style.IndexOf(StringPool.Lookup(-187974363));
      // Reads the character 18 positions after the start of the match. 'R' sets right-to-left and
      // returns, 'L' sets left-to-right, and any other character changes nothing.
      if (position >= 0 && position + 18 < style.Length) {
        position = position + 18;
        if (style[position] == 'R') {
          shape.SetAlignment(TextDirection2.RightToLeft);
          return;
        }else if (style[position] == 'L') {
          shape.SetAlignment(TextDirection2.LeftToRight);
        }
      }
    }
  }

  /// <summary>
  /// Appends text with its leading and trailing whitespace collapsed to at most one space each, and
  /// returns how many characters were added. For example, builder "ab" with "  cd  " appends " cd "
  /// and returns 4. Builder "ab " with " cd" appends "cd" and returns 2.
  /// </summary>
  private int AppendText(System.Text.StringBuilder builder, string text) {
    string trimmed = text.TrimStart();
    int added = 0;
    if (trimmed.Length < text.Length) {
      // A leading space is added only when the builder does not already end in one. At the very
      // start it is added only for a no-break space (160), so plain leading spaces are dropped
      // there.
      if (builder.Length > 0) {
        if (builder[builder.Length - 1] != ' ') {
          builder.Append(' ');
          added++;
        }
      }else if (builder.Length == 0 && text[0] == 160) {
        builder.Append(' ');
        added++;
      }
    }
    // Text that is all whitespace adds at most the single leading space above.
    if (trimmed.Length != 0) {
      text = trimmed;
      trimmed = text.TrimEnd();
      builder.Append(trimmed);
      added += trimmed.Length;
      if (trimmed.Length < text.Length) {
        builder.Append(' ');
        added++;
      }
    }
    return added;
  }

  /// <summary>
  /// Reads the text box content. It appends text nodes and font runs to the builder and registers
  /// each appended span on the frame with bicc. Element children of one name are recursed into with
  /// the current position. The returned position is the builder length reached, which the caller
  /// passes back in when recursing.
  /// </summary>
  private int ReadTextRuns(ElementNode5 element, StyledText frame, System.Text.StringBuilder builder, int position) {
    Node2 node;
    ElementNode5 child;
    string align = element.bibm(StringPool.Lookup(-187747897));
    // Two values set left and right alignment; any other value, including none, sets center.
    if (align == StringPool.Lookup(-187850252)) {
      frame.ExtraState.axqs(Alignment8.Left);
    }else if (align == StringPool.Lookup(-187850302)) {
      frame.ExtraState.axqs(Alignment8.Right);
    }else {
      frame.ExtraState.axqs(Alignment8.Center);
    }
    for (node = element.bwuv(); node != null; node = node.bwux()) {
      // Plain text nodes get a run with no formatting of their own.
      if (node.bwuk == (NodeKind2)3) {
        int added = this.AppendText(builder, node.kjf());
        if (added != 0) {
          frame.bicc(position, added);
          position += added;
        }
      }else if (node is ElementNode5) {
        child = (ElementNode5)node;
        string name = child.bwum;
        if (name.Equals(StringPool.Lookup(-187748261))) {
          TextSegment segment = ReadFontRun(child);
          int added = this.AppendText(builder, segment.casd);
          if (added != 0) {
            LayoutCell cell = frame.bicc(position, added);
            // Only font runs copy formatting onto the run's formatter. Elements with any other
            // name are skipped together with their text.
            if (segment.casc != null) {
              segment.casc.wxn(cell.GetFormatter());
            }
            position += added;
          }
        }else if (name.Equals(StringPool.Lookup(-187791466))) {
          position = this.ReadTextRuns(child, frame, builder, position);
        }
      }
    }
    return position;
  }

  /// <summary>
  /// Builds a formatted segment from a font element. Face, size and color are each read when
  /// present, and the matching sfz flag marks which of them were set. The text under the element is
  /// collected recursively.
  /// </summary>
  [ToggleAttribute(true)]
  private TextSegment ReadFontRun(ElementNode5 element) {
    TextSegment segment = new TextSegment();
    segment.casc = new ReferenceTarget();
    string face = NodeLookup.FindChildValue(element, StringPool.Lookup(-187844379));
    if (face != null) {
      segment.casc.wxw(face);
      segment.casc.wwp.sfz((FlagValue2)32);
    }
    string size = NodeLookup.FindChildValue(element, StringPool.Lookup(-187747342));
    if (null != size) {
      // The size is divided by 20 and truncated to a whole number, so 240 gives 12 and 250 also
      // gives 12.
      segment.casc.wxn((double)(int)(ColorCodec.agro(size) / 20d));
      segment.casc.wwp.sfz((FlagValue2)8);
    }
    string color = NodeLookup.FindChildValue(element, StringPool.Lookup(-187747500));
    // One specific color value is skipped. Text after the first-character prefix is read as
    // hexadecimal ARGB, and anything else is an index into the workbook palette. A failure in
    // either leaves the color unset.
    if (color != null && color != StringPool.Lookup(-187885819)) {
      try {
        int argb = 0;
        if (color.StartsWith(StringPool.Lookup(-187750772))) {
          argb = int.Parse(color.Substring(1), System.Globalization.NumberStyles.HexNumber);
        }else {
          int index = ColorCodec.agrv(color);
          argb = parserContext.bdhs.apnn().bcwf().pwh(index).ToArgb();
        }
        CellColor cellColor = new CellColor(false);
        cellColor.anii((ColorModel)2, argb);
        segment.casc.wxn(cellColor);
        segment.casc.wwp.sfz((FlagValue2)64);
      } catch {
      }
    }
    System.Text.StringBuilder builder = new System.Text.StringBuilder();
    CollectText(builder, element, segment);
    segment.casd = builder.ToString();
    return segment;
  }

  /// <summary>
  /// Appends all text under an element to the builder in document order. One element name appends a
  /// fixed string, another sets wxq(true) on the segment's formatting and recurses, and any other
  /// element is recursed into.
  /// </summary>
  private static void CollectText(System.Text.StringBuilder builder, ElementNode5 element, TextSegment segment) {
    int i;
    char[] chars;
    Node2 node;
    char current;
    System.Collections.IEnumerator enumerator = element.GetEnumerator();
    while (enumerator.MoveNext()) {
      node = (Node2)enumerator.Current;
      NodeKind2 kind = node.bwuk;
      string text;
      bool skipping;
      string name;
      if (kind == (NodeKind2)1) {
        name = node.bwum;
        if (name == StringPool.Lookup(-187886984)) {
          builder.Append(StringPool.Lookup(-187751704));
        }else if (name == StringPool.Lookup(-187720321)) {
          segment.casc.wxq(true);
          CollectText(builder, (ElementNode5)node, segment);
        }else {
          CollectText(builder, (ElementNode5)node, segment);
        }
      }else if (kind == (NodeKind2)3) {
        text = node.bwun;
        if (text != null) {
          chars = text.ToCharArray();
          for (i = 0; i < chars.Length; i++) {
            current = chars[i];
            switch (current) {
            // Line breaks are dropped and never become spaces.
            case '\n':
            case '\r':
              break;
            case ' ':
            case '\u00A0':
              // A no-break space is kept as itself only at the start of the builder and becomes a
              // plain space elsewhere. A plain space is added only when the builder is not empty
              // and does not end in a space.
              if (chars[i] == 160) {
                char space = (builder.Length == 0) ? chars[i] : ' ';
                builder.Append(space);
              }else if (builder.Length > 0 && builder[builder.Length - 1] != ' ') {
                builder.Append(' ');
              }
              skipping = true;
              i++;
              // Skips the rest of the whitespace run and appends the first other character. The
              // outer loop's increment then moves past it, so "a   b" becomes "a b".
              while (i < chars.Length & skipping) {
                switch (chars[i]) {
                case '\n':
                case '\r':
                case ' ':
                case '\u00A0':
                  i++;
                  break;
                default:
                  builder.Append(chars[i]);
                  skipping = false;
                  break;
                }
              }
              break;
            default:
              builder.Append(chars[i]);
              break;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Applies one client-data entry by name, from a client-data child or a chart attribute. Most
  /// entries only record a value in a field for ReadClientData to use later. Some act on the shape
  /// at once: flags, text, text-frame switches and image bytes.
  /// </summary>
  private void ApplyClientData(CellData shape, string name, string value) {
    if (null == name) {
      return;
    }
    if (name == StringPool.Lookup(-187970190)) {
      // The anchor value is ignored for sheet state 2 and kept only with at least eight parts.
      if (shape.GetDocument().opn() == (SheetState)2) {
        return;
      }
      string[] parts = value.Split(new char[]{','});
      if (parts.Length >= 8) {
        anchorParts = parts;
      }
    } else if (name == StringPool.Lookup(-187870394)) {
      // An empty value turns moving with cells off. Otherwise the parsed boolean is inverted, so a
      // true value also turns it off.
      if (null == value || value == string.Empty) {
        moveWithCells = false;
        return;
      }
      moveWithCells = !(ColorCodec.aguu(value));
    } else if (name == StringPool.Lookup(-187870382)) {
      if (null == value || value == string.Empty) {
        sizeWithCells = false;
        return;
      }
      sizeWithCells = !(ColorCodec.aguu(value));
    } else if (name == StringPool.Lookup(-187870418)) {
      if (StringPool.Lookup(-187751928).Equals(value)) {
        shape.SetAttributeFlag(false);
      }
    } else if (name == StringPool.Lookup(-187870403)) {
      if (StringPool.Lookup(-187751928).Equals(value)) {
        shape.SetOutlineFlag(false);
      }
    } else if (name == StringPool.Lookup(-187775364)) {
      shape.GetTextFrame().bica(true);
    } else if (name == StringPool.Lookup(-187970239)) {
      shape.SetText(value);
    } else if (name == StringPool.Lookup(-187970223) || name == StringPool.Lookup(-187918273)) {
      // Both forms of image bytes are produced by bdix from the shape and the value.
      shape.SecondaryImageBytes = conversion.ajqm.bdix(shape, value);
    } else if (name == StringPool.Lookup(-187970271) || name == StringPool.Lookup(-187970058) || name == StringPool.Lookup(-187970105) || name == StringPool.Lookup(-187970092) || name == StringPool.Lookup(-187918290)) {
      shape.ImageBytes = conversion.ajqm.bdix(shape, value);
    } else if (name == StringPool.Lookup(-187970255) || name == StringPool.Lookup(-187970303) || name == StringPool.Lookup(-187974066) || name == StringPool.Lookup(-187918252)) {
      printEnabled = false;
    } else if (name == StringPool.Lookup(-187970287) || name == StringPool.Lookup(-187918091)) {
      dropLinesValue = value;
    } else if (name == StringPool.Lookup(-187970079)) {
      shape.ExtraData = parserContext.bdix(shape, value);
    } else if (name == StringPool.Lookup(-187870442)) {
      embeddedValue = ColorCodec.agrl(value, true);
    } else if (name == StringPool.Lookup(-187970139)) {
      if (null == listItems) {
        listItems = new System.Collections.ArrayList();
      }
      // Repeated entries add to the list, and ReadChartData appends more items after them.
      listItems.Add(value);
    } else if (name == StringPool.Lookup(-187970134) || name == StringPool.Lookup(-187918208)) {
      // An empty multi-select value is ignored and the previous value is kept.
      if (string.IsNullOrEmpty(value)) {
        return;
      }
      multiSelectValue = value;
    } else if (name == StringPool.Lookup(-187918317) || name == StringPool.Lookup(-187924883)) {
      checkedValue = value;
    } else if (name == StringPool.Lookup(-187970117) || name == StringPool.Lookup(-187917462)) {
      selectionTypeValue = value;
    } else if (name == StringPool.Lookup(-187842810)) {
      visibleFlag = true;
    } else if (name == StringPool.Lookup(-187970167)) {
      shape.GetTextFrame().bibz(true);
    } else if (name == StringPool.Lookup(-187695573)) {
      shape.GetTextFrame().bicc(true);
    } else if (name == StringPool.Lookup(-187813096) || name == StringPool.Lookup(-187711318)) {
      minValue = value;
    } else if (name == StringPool.Lookup(-187813098) || name == StringPool.Lookup(-187711328)) {
      maxValue = value;
    } else if (name == StringPool.Lookup(-187970145) || name == StringPool.Lookup(-187918146)) {
      incrementValue = value;
    } else if (name == StringPool.Lookup(-187970463) || name == StringPool.Lookup(-187710620) || name == StringPool.Lookup(-187917993) || name == StringPool.Lookup(-187750068)) {
      currentValue = value;
    } else if (name == StringPool.Lookup(-187970453) || name == StringPool.Lookup(-187918176)) {
      selectedValue = value;
    } else if (name == StringPool.Lookup(-187841644) || name == StringPool.Lookup(-187774341)) {
      pageValue = value;
    } else if (name == StringPool.Lookup(-187970435)) {
      shape.GetTextFrame().bicb(true);
    } else if (name == StringPool.Lookup(-187970490) || name == StringPool.Lookup(-187918166)) {
      isHorizontal = true;
    } else if (name == StringPool.Lookup(-187970486) || name == StringPool.Lookup(-187918119)) {
      widthValue = value;
    }
  }

  /// <summary>
  /// Reads extra control data from the chart record's bwfv bytes when bwfx holds. The root
  /// element's attributes go through ApplyClientData, so they override values read from client
  /// data. Each item under a certain child element adds one entry to listItems.
  /// </summary>
  private void ReadChartData(CellData shape) {
    if (shape.Chart != null && shape.Chart.bwfx() && shape.Chart.bwfv != null) {
      TokenReader chartReader = StreamFactory.OpenReader(new System.IO.MemoryStream(shape.Chart.bwfv));
      chartReader.ajic();
      if (chartReader.ajii() == StringPool.Lookup(-187917910)) {
        if (chartReader.ajif()) {
          while (chartReader.ajie()) {
            this.ApplyClientData(shape, chartReader.ajii(), chartReader.ajil());
          }
          chartReader.ajid();
        }
      }
      // The reader returns early when ajig holds, once before and once after entering the root,
      // and ajhn is not called on those paths.
      if (chartReader.ajig()) {
        return;
      }
      chartReader.ajhq();
      if (chartReader.ajig()) {
        return;
      }
      if (chartReader.ajii() == StringPool.Lookup(-187970467)) {
        chartReader.ajhq();
        while (NodeLookup.ReadToElement(chartReader)) {
          if (chartReader.ajii() == StringPool.Lookup(-187814673)) {
            string item = chartReader.ajho(StringPool.Lookup(-187710620), (string)null);
            if (item != null) {
              if (listItems == null) {
                listItems = new System.Collections.ArrayList();
              }
              listItems.Add(item);
            }
          }
          chartReader.ajhx();
        }
      }
      chartReader.ajhn();
    }
  }

  /// <summary>
  /// Resets the client-data state, seeds it by shape kind, applies each child's trimmed text, then
  /// applies chart data. It writes the collected values onto the control for the shape's kind and
  /// finally sets the anchor mode and, where given, the linked bounds.
  /// </summary>
  private void ReadClientData(ElementNode5 element, CellData shape) {
    moveWithCells = true;
    sizeWithCells = true;
    embeddedValue = false;
    printEnabled = true;
    checkedValue = null;
    minValue = null;
    maxValue = null;
    incrementValue = null;
    pageValue = null;
    isHorizontal = false;
    currentValue = null;
    selectedValue = null;
    dropLinesValue = null;
    listItems = null;
    multiSelectValue = null;
    selectionTypeValue = null;
    anchorParts = null;
    ShapeKind4 kind = shape.GetKind();
    // Kinds 8 and 24 start with printing off, so only a client-data entry cannot turn it back on.
    // Kind 25 seeds visibleFlag from its bounds.
    if (kind == (ShapeKind4)8 || kind == (ShapeKind4)24) {
      printEnabled = false;
    } else if (kind == (ShapeKind4)25) {
      visibleFlag = ((SpreadsheetRange)(object)shape).GetBounds2().IsVisible();
    }
    for (Node2 node = element.bwuv(); node != null; node = node.bwux()) {
      if (node is ElementNode5) {
        ElementNode5 child = (ElementNode5)node;
        string name = child.bwum;
        string text = NodeLookup.GetNodeText(child).Trim();
        this.ApplyClientData(shape, name, text);
      }
    }
    ReadChartData(shape);
    shape.SetEffectEnabled(printEnabled);
    switch (shape.GetKind()) {
    case (ShapeKind4)25:
      ((SpreadsheetRange)(object)shape).GetBounds2().IsHidden(visibleFlag);
      break;
    case (ShapeKind4)24:
      ((EmbeddedOleObject)(object)shape).SetEmbedded(embeddedValue);
      break;
    case (ShapeKind4)12: {
        LinkedBlob radio = (LinkedBlob)(object)shape;
        string state = checkedValue;
        // For the radio kind, one value selects and another deselects. A third value leaves the
        // state unchanged, and anything else is parsed as a boolean defaulting to false.
        if (state == StringPool.Lookup(-187918317)) {
          radio.IsSelected = true;
        } else if (state == StringPool.Lookup(-187970525)) {
          radio.IsSelected = false;
        } else if (state != StringPool.Lookup(-187918111)) {
          radio.IsSelected = ColorCodec.agrl(checkedValue, false);
        }
      }
      break;
    case (ShapeKind4)11: {
        CheckBoxControl checkBox = (CheckBoxControl)(object)shape;
        if (null != checkedValue) {
          // For the check-box kind, a present but unknown value gives UnChecked. Two values each
          // give Checked and two give Mixed.
          CheckMode mode = CheckMode.UnChecked;
          string state = checkedValue;
          if (state == StringPool.Lookup(-187720485) || state == StringPool.Lookup(-187918317)) {
            mode = CheckMode.Checked;
          } else if (state == StringPool.Lookup(-187711090) || state == StringPool.Lookup(-187918111)) {
            mode = CheckMode.Mixed;
          }
          checkBox.SetCheckStateRaw(mode);
        }
      }
      break;
    case (ShapeKind4)17: {
        GroupShape scrollBar = (GroupShape)(object)shape;
        if (null != incrementValue) {
          scrollBar.buwf(ColorCodec.agrv(incrementValue));
        }
        if (null != pageValue) {
          scrollBar.buwg(ColorCodec.agrv(pageValue));
        }
        // The horizontal flag is always applied. The other scroll values are applied only when
        // present.
        scrollBar.buwc(isHorizontal);
        if (null != maxValue) {
          scrollBar.buwe(ColorCodec.agrv(maxValue));
        }
        if (null != minValue) {
          scrollBar.buwd(ColorCodec.agrv(minValue));
        }
        if (null != currentValue) {
          scrollBar.buwb(ColorCodec.agrv(currentValue));
        }
        if (null != widthValue) {
          scrollBar.buwa = ColorCodec.agrv(widthValue);
        }
      }
      break;
    case (ShapeKind4)16: {
        PictureShape2 spinner = (PictureShape2)(object)shape;
        if (null != currentValue) {
          spinner.bmac(ColorCodec.agrv(currentValue));
        }
        if (null != minValue) {
          spinner.bmad(ColorCodec.agrv(minValue));
        }
        if (null != maxValue) {
          spinner.bmae(ColorCodec.agrv(maxValue));
        }
        if (null != incrementValue) {
          spinner.bmaf(ColorCodec.agrv(incrementValue));
        }
        if (null != pageValue) {
          spinner.bmag(ColorCodec.agrv(pageValue));
        }
        if (null != widthValue) {
          spinner.bmaa = ColorCodec.agrv(widthValue);
        }
      }
      break;
    case (ShapeKind4)20: {
        DocumentNode dropDown = (DocumentNode)(object)shape;
        if (null != selectedValue) {
          // The stored selection is one-based and passed as zero-based, so 3 becomes
          // SelectIndex(2). Zero and negative values are ignored.
          int selected = ColorCodec.agrv(selectedValue);
          if (selected > 0) {
            dropDown.SelectIndex(selected - 1);
          }
        }
        if (null != dropLinesValue) {
          dropDown.SetSpacing(ColorCodec.agrv(dropLinesValue));
        }
        // Items are copied in the order read, client-data entries first and then chart entries. An
        // empty list leaves the current items in place.
        if (null != listItems) {
          int count = listItems.Count;
          if (count > 0) {
            dropDown.Items = new string[count];
            for (int i = 0; i < count; i++) {
              string item = (string)listItems[i];
              dropDown.Items[i] = item;
            }
          }
        }
      }
      break;
    case (ShapeKind4)18: {
        TextShape listBox = (TextShape)(object)shape;
        int selected = -1;
        if (null != currentValue) {
          listBox.aeci(ColorCodec.agrv(currentValue));
        }
        if (null != minValue) {
          listBox.aecj(ColorCodec.agrv(minValue));
        }
        if (null != maxValue) {
          listBox.aeck(ColorCodec.agrv(maxValue));
        }
        if (null != incrementValue) {
          listBox.aecl(ColorCodec.agrv(incrementValue));
        }
        if (null != pageValue) {
          listBox.aecm(ColorCodec.agrv(pageValue));
        }
        if (null != selectedValue) {
          selected = ColorCodec.agrv(selectedValue);
        }
        if (null != selectionTypeValue) {
          listBox.aecc(ColorCodec.agus(selectionTypeValue));
        }
        if (null != widthValue) {
          listBox.aecb = ColorCodec.agrv(widthValue);
        }
        // Selection is applied only when SecondaryImageBytes is set, and aech() decides the form.
        // Type 0 uses the single selection. Type 1 uses the comma list made zero-based, so "1, 3"
        // gives 0 and 2. Type 2 applies both.
        if (null != listBox.SecondaryImageBytes) {
          switch (listBox.aech()) {
          case (Classification)0:
            if (selected > 0) {
              listBox.aecd(selected - 1);
            }
            break;
          case (Classification)1:
            if (null != multiSelectValue) {
              string[] indexes = multiSelectValue.Split(new char[]{','});
              System.Collections.ArrayList selection = new System.Collections.ArrayList(indexes.Length);
              for (int i = 0; i < indexes.Length; i++) {
                selection.Add((ushort)(ushort.Parse(indexes[i].Trim(), System.Globalization.CultureInfo.InvariantCulture) - 1));
              }
              listBox.aecc(selection);
            }
            break;
          case (Classification)2:
            if (selected > 0) {
              listBox.aecc(selected - 1);
            }
            if (null != multiSelectValue) {
              string[] indexes = multiSelectValue.Split(new char[]{','});
              System.Collections.ArrayList selection = new System.Collections.ArrayList(indexes.Length);
              for (int i = 0; i < indexes.Length; i++) {
                selection.Add((ushort)(ushort.Parse(indexes[i].Trim(), System.Globalization.CultureInfo.InvariantCulture) - 1));
              }
              listBox.aecc(selection);
            }
            break;
          }
        }
      }
      break;
    }
    // Moving and sizing gives 2, moving only gives 1, sizing only gives 2, and neither gives 0.
    // Every branch overwrites the initial value.
    Anchor anchor = (Anchor)2;
    if (moveWithCells) {
      if (sizeWithCells) {
        anchor = (Anchor)2;
      }else {
        anchor = (Anchor)1;
      }
    }else if (sizeWithCells) {
      anchor = (Anchor)2;
    }else {
      anchor = (Anchor)0;
    }
    if (shape.GetKind() == (ShapeKind4)25) {
      if (null != anchorParts && ((SpreadsheetRange)(object)shape).Bounds().HasEntries()) {
        // The eight anchor values are passed reordered as parts 2, 3, 0, 1, 6, 7, 4, 5, with each
        // odd-numbered part converted to double. This happens only when the range's bounds have
        // entries.
        shape.SetLinkedBoundsPrecise(anchor, ColorCodec.agrv(anchorParts[2]), (double)ColorCodec.agrv(anchorParts[3]), ColorCodec.agrv(anchorParts[0]), (double)ColorCodec.agrv(anchorParts[1]), ColorCodec.agrv(anchorParts[6]), (double)ColorCodec.agrv(anchorParts[7]), ColorCodec.agrv(anchorParts[4]), (double)ColorCodec.agrv(anchorParts[5]));
        return;
      }
      shape.ApplyAnchor(anchor);
      return;
    }
    // A shape placed through an anchor gets only the mode; its position comes from the anchor.
    if (null != currentAnchor) {
      shape.ApplyAnchor(anchor);
      return;
    }
    if (null == anchorParts) {
      // Without anchor text, only attached shapes get a mode, and only a non-zero one.
      if (shape.IsAttached() && (int)anchor != 0) {
        shape.ApplyAnchor(anchor);
      }
      return;
    }
    shape.SetLinkedBoundsPrecise(anchor, ColorCodec.agrv(anchorParts[2]), (double)ColorCodec.agrv(anchorParts[3]), ColorCodec.agrv(anchorParts[0]), (double)ColorCodec.agrv(anchorParts[1]), ColorCodec.agrv(anchorParts[6]), (double)ColorCodec.agrv(anchorParts[7]), ColorCodec.agrv(anchorParts[4]), (double)ColorCodec.agrv(anchorParts[5]));
  }

  /// <summary>
  /// Any attribute with one particular name sets SetTitleLike(true), whatever its value. Other
  /// attributes are ignored.
  /// </summary>
  private void ReadLock(ElementNode5 element, CellData shape) {
    System.Collections.IEnumerator enumerator = element.bibl().GetEnumerator();
    try {
      while (enumerator.MoveNext()) {
        if (((ArchiveEntry2)enumerator.Current).apvu() == StringPool.Lookup(-188018568)) {
          shape.SetTitleLike(true);
        }
      }
    }finally {
      System.IDisposable disposable = enumerator as System.IDisposable;
      if (disposable != null) {
        disposable.Dispose();
      }
    }
  }

  /// <summary>
  /// Gathers the stroke attributes first and applies them afterwards, so attribute order does not
  /// matter. Nothing is applied when the line's aovf() is false.
  /// </summary>
  private void ReadStroke(ElementNode5 element, CellData shape) {
    string dashStyle = null;
    string lineStyle = null;
    string color = null;
    string secondColor = null;
    string endCap = null;
    foreach (ArchiveEntry2 attribute in element.bibl()) {
      string name = attribute.bwum;
      if (name == StringPool.Lookup(-187974212)) {
        dashStyle = attribute.bwun;
      } else if (name == StringPool.Lookup(-187974555)) {
        lineStyle = attribute.bwun;
      } else if (name == StringPool.Lookup(-187970509)) {
        color = attribute.bwun;
      } else if (name == StringPool.Lookup(-187970560)) {
        secondColor = attribute.bwun;
      } else if (name == StringPool.Lookup(-187974250)) {
        endCap = attribute.bwun;
      }
    }
    ColumnFormatter2 line = shape.GetStyleFormatting().aggu();
    if (!(line.aovf())) {
      return;
    }
    if (lineStyle != null) {
      line.aovh(ColorCodec.ParseCompoundBorder(lineStyle));
    }
    if (null != dashStyle) {
      // A single-word dash value goes through the parser. Of the multi-word values, one gives
      // style 5 or 7 depending on the end-cap value, another gives RoundDot, and any other is
      // ignored.
      if (dashStyle.IndexOf(' ') == -1) {
        line.aovh(ColorCodec.ParseLineDashStyle(dashStyle));
      }else if (dashStyle == StringPool.Lookup(-187974260)) {
        line.aovh((DashStyle2)((endCap == StringPool.Lookup(-187954212)) ? 5 : 7));
      }else if (dashStyle == StringPool.Lookup(-187970541)) {
        line.aovh(DashStyle2.RoundDot);
      }
    }
    if (null != color) {
      line.aovf(ColorLookup.bbhf(color));
    }
    if (null != secondColor) {
      line.aovh(ColorLookup.bbhf(secondColor));
    }
  }

  /// <summary>
  /// Resolves a color string in one of three forms. A bracketed index reads the workbook palette,
  /// but only when a workbook is given. A '#' value is parsed as hex. Anything else is matched
  /// case-insensitively against sixteen names. Unknown names and any exception, including an empty
  /// string, give Color.Empty.
  /// </summary>
  private System.Drawing.Color ParseColor(string text, Workbook3 workbook) {
    System.Drawing.Color result = System.Drawing.Color.Empty;
    try {
      int open = text.IndexOf('[');
      int close = text.IndexOf(']');
      if (-1 != open && -1 != close && workbook != null) {
        int index = ColorCodec.agrv(text.Substring(open + 1, close - open - 1));
        result = workbook.bcwf().pwh(index);
      }else if ('#' == text[0]) {
        if (text.Length == 4) {
          // The three-digit form is expanded by doubling each digit, so #abc becomes six digits
          // aabbcc after the prefix.
          text = StringPool.Lookup(-187750772) + text[1] + text[1] + text[2] + text[2] + text[3] + text[3];
        }
        result = ColorCodec.agrz(text.Substring(1));
      }else {
        string name = text.ToLower();
        if (name == StringPool.Lookup(-187953668)) {
          result = System.Drawing.Color.Black;
        } else if (name == StringPool.Lookup(-187970327)) {
          result = System.Drawing.Color.Silver;
        } else if (name == StringPool.Lookup(-187870954)) {
          result = System.Drawing.Color.Gray;
        } else if (name == StringPool.Lookup(-187826437)) {
          result = System.Drawing.Color.White;
        } else if (name == StringPool.Lookup(-187970308)) {
          result = System.Drawing.Color.Maroon;
        } else if (name == StringPool.Lookup(-187774661)) {
          result = System.Drawing.Color.Red;
        } else if (name == StringPool.Lookup(-187953751)) {
          result = System.Drawing.Color.Purple;
        } else if (name == StringPool.Lookup(-187970377)) {
          result = System.Drawing.Color.Fuchsia;
        } else if (name == StringPool.Lookup(-187774707)) {
          result = System.Drawing.Color.Green;
        } else if (name == StringPool.Lookup(-187970365)) {
          result = System.Drawing.Color.Lime;
        } else if (name == StringPool.Lookup(-187970331)) {
          result = System.Drawing.Color.Olive;
        } else if (name == StringPool.Lookup(-187953702)) {
          result = System.Drawing.Color.Yellow;
        } else if (name == StringPool.Lookup(-187970348)) {
          result = System.Drawing.Color.Navy;
        } else if (name == StringPool.Lookup(-187774703)) {
          result = System.Drawing.Color.Blue;
        } else if (name == StringPool.Lookup(-187970343)) {
          result = System.Drawing.Color.Teal;
        } else if (name == StringPool.Lookup(-187970398)) {
          result = System.Drawing.Color.Aqua;
        } else {
          result = System.Drawing.Color.Empty;
        }
      }
    } catch {
    }
    return result;
  }

  /// <summary>
  /// Splits a path string into command entries, each holding a letter command and its argument
  /// tokens. An entry is emitted when a new command letter arrives and the current one has
  /// arguments, or when the current command is one of two argumentless commands. Letters that
  /// arrive otherwise are joined into a longer command.
  /// </summary>
  public static System.Collections.ArrayList SplitPathCommands(string path) {
    System.Collections.ArrayList commands = new System.Collections.ArrayList();
    string token = string.Empty;
    string command = string.Empty;
    System.Collections.ArrayList arguments = null;
    char previous = ' ';
    foreach (char current in path) {
      switch (current) {
      case 'a':
      case 'b':
      case 'c':
      case 'e':
      case 'f':
      case 'l':
      case 'm':
      case 'n':
      case 'q':
      case 'r':
      case 's':
      case 't':
      case 'v':
      case 'w':
      case 'x':
      case 'y':
        // A pending token is saved before the letter is handled. An empty slot right after a comma
        // becomes the placeholder argument, so "m,5" records the placeholder before 5.
        if (token != string.Empty) {
          arguments.Add(token);
          token = string.Empty;
        }else if (previous == ',') {
          arguments.Add(StringPool.Lookup(-187721598));
        }
        if (command == string.Empty) {
          command += current.ToString();
          arguments = new System.Collections.ArrayList();
        }else if (arguments.Count != 0) {
          een entry = new een();
          entry.arrn = command;
          entry.arro = arguments;
          commands.Add(entry);
          command = current.ToString();
          arguments = new System.Collections.ArrayList();
        }else if (command == StringPool.Lookup(-187886137) || command == StringPool.Lookup(-188014681)) {
          een entry = new een();
          entry.arrn = command;
          commands.Add(entry);
          command = current.ToString();
          arguments = new System.Collections.ArrayList();
        }else {
          command += current.ToString();
        }
        break;
      case ' ':
        if (token != string.Empty) {
          arguments.Add(token);
          token = string.Empty;
        }
        break;
      case ',':
        if (token != string.Empty) {
          arguments.Add(token);
          token = string.Empty;
        }else {
          arguments.Add(StringPool.Lookup(-187721598));
        }
        break;
      case '\t':
      case '\n':
      case '\r':
        break;
      case '@':
        if (token != string.Empty) {
          arguments.Add(token);
          // '@' closes any pending token and starts a new one that begins with '@'.
          token = current.ToString();
        }else {
          token += current.ToString();
        }
        break;
      default:
        token += current.ToString();
        break;
      }
      previous = current;
    }
    // After the loop, only a trailing x or e adds a final entry, with no arguments. For example,
    // "m0,0l10,10x" gives m with 0,0, then l with 10,10, then x.
    if (previous == 'x' || previous == 'e') {
      een last = new een();
      last.arrn = command;
      commands.Add(last);
    }
    return commands;
  }

  /// <summary>
  /// Turns the command list into segments on the builder. A new Row2 carries PageWidth and
  /// PageHeight as its size. Only single-letter commands count: m moves the current point, l adds
  /// one segment per argument pair, x and e add segments of types 3 and 4, and other letters are
  /// skipped.
  /// </summary>
  private void BuildPath(PathBuilder3 builder, DocumentOptions options, int[] formulas) {
    System.Collections.ArrayList commands = SplitPathCommands(options.Suffix);
    Row2 row = new Row2();
    row.bufq = options.PageWidth;
    row.bufp = options.PageHeight;
    builder.xmb().ryo(row);
    ValuePair5 point = new ValuePair5();
    int y = 0;
    foreach (een command in commands) {
      System.Collections.ArrayList arguments = command.arro;
      int count = arguments != null ? arguments.Count : 0;
      string name = command.arrn;
      if (null == name || name.Length != 1) {
        continue;
      }
      btb segment;
      switch (name[0]) {
      case 'm':
        // A move needs exactly two arguments, otherwise it is ignored. The segment records only
        // the new point, which becomes the start of the next line.
        if (count == 2) {
          segment = new btb((fhr)2);
          int x = this.LookupValue((string)arguments[0], formulas);
          y = this.LookupValue((string)arguments[1], formulas);
          point = new ValuePair5(x, y);
          segment.aclp().anep(point);
          row.bufs(segment);
        }
        break;
      case 'l':
        if (count != 0) {
          if (count % 2 != 0) {
            arguments.Add(StringPool.Lookup(-187721598));
          }
          // Each segment records the previous point and the new one. For example, four arguments
          // give two segments, the second starting where the first ended.
          int pairs = count / 2;
          for (int i = 0; i < pairs; i++) {
            segment = new btb((fhr)0);
            segment.aclp().anep(point);
            int x = this.LookupValue((string)arguments[i * 2], formulas);
            y = this.LookupValue((string)arguments[i * 2 + 1], formulas);
            point = new ValuePair5(x, y);
            segment.aclp().anep(point);
            row.bufs(segment);
          }
        }
        break;
      case 'x':
        segment = new btb((fhr)3);
        row.bufs(segment);
        break;
      case 'e':
        segment = new btb((fhr)4);
        row.bufs(segment);
        break;
      }
    }
  }

  /// <summary>
  /// Evaluates formulas in list order. Each one can see the results of earlier formulas through
  /// values, while later ones still read 0.
  /// </summary>
  private int[] EvaluateFormulas(CellData shape, int[] adjust, DocumentOptions options) {
    int[] values = new int[options.Items.Count];
    for (int i = 0; i < options.Items.Count; i++) {
      hki formula = (hki)options.Items[i];
      values[i] = this.EvaluateFormula(shape, formula, adjust, values, options);
    }
    return values;
  }

  /// <summary>
  /// Splits the equation on spaces into an operator and up to three operands; missing operands are
  /// 0. The result is floored, so 7.9 gives 7 and -2.5 gives -3. An unknown operator returns 0.
  /// </summary>
  private int EvaluateFormula(CellData shape, hki formula, int[] adjust, int[] values, DocumentOptions options) {
    double result = 0;
    if (null != formula.liu()) {
      string[] parts = formula.liu().Split(new char[]{' '});
      double first = 0;
      double second = 0;
      double third = 0;
      switch (parts.Length) {
      // With one operand, a plain number is parsed directly; anything else goes through
      // EvaluateOperand. Equations with more than four parts leave all operands at 0.
      case 2:
        if (NumericText.IsLocalizedNumber(parts[1])) {
          first = ColorCodec.agro(parts[1]);
        } else {
          first = this.EvaluateOperand(shape, adjust, values, parts[1], options);
        }
        break;
      case 3:
        first = this.EvaluateOperand(shape, adjust, values, parts[1], options);
        second = this.EvaluateOperand(shape, adjust, values, parts[2], options);
        break;
      case 4:
        first = this.EvaluateOperand(shape, adjust, values, parts[1], options);
        second = this.EvaluateOperand(shape, adjust, values, parts[2], options);
        third = this.EvaluateOperand(shape, adjust, values, parts[3], options);
        break;
      }
      string operation = parts[0];
      if (operation == StringPool.Lookup(-187909248)) {
        result = first + second - third;
      } else if (operation == StringPool.Lookup(-187909198)) {
        // The +0.5 rounds before flooring. For example, 3 * 5 / 2 = 7.5 becomes 8.
        result = first * second / third + 0.5;
      } else if (operation == StringPool.Lookup(-187969715)) {
        // Negative averages are rounded toward zero before the floor, so (-3 + 0) / 2 = -1.5 gives
        // -1 rather than -2.
        result = (first + second) / 2;
        if (result < 0) {
          result = System.Math.Ceiling(result);
        }
      } else if (operation == StringPool.Lookup(-187711294)) {
        result = System.Math.Abs(first);
      } else if (operation == StringPool.Lookup(-187711318)) {
        result = System.Math.Min(first, second);
      } else if (operation == StringPool.Lookup(-187711328)) {
        result = System.Math.Max(first, second);
      } else if (operation == StringPool.Lookup(-187953266)) {
        result = first > 0 ? second : third;
      } else if (operation == StringPool.Lookup(-187711300)) {
        result = System.Math.Sqrt(first * first + second * second + third * third);
      } else if (operation == StringPool.Lookup(-187953222)) {
        // The arctangent is converted to degrees here, while the sine, cosine and tangent
        // operators take their angle argument as given.
        result = System.Math.Atan(second / first) * 180 / 3.141592653589793;
      } else if (operation == StringPool.Lookup(-187711352)) {
        result = first * System.Math.Sin(second);
      } else if (operation == StringPool.Lookup(-187711266)) {
        result = first * System.Math.Cos(second);
      } else if (operation == StringPool.Lookup(-187969705)) {
        result = first * System.Math.Cos(System.Math.Atan(third / second));
      } else if (operation == StringPool.Lookup(-187969756)) {
        result = first * System.Math.Sin(System.Math.Atan(third / second));
      } else if (operation == StringPool.Lookup(-187710652)) {
        result = System.Math.Sqrt(first);
      } else if (operation == StringPool.Lookup(-187969739)) {
        result = first + second * 65536 - third * 65536;
      } else if (operation == StringPool.Lookup(-187856374)) {
        result = third * System.Math.Sqrt(1 - first / second * (first / second));
      } else if (operation == StringPool.Lookup(-187711342)) {
        result = first * System.Math.Tan(second);
      } else if (operation == StringPool.Lookup(-187710620)) {
        result = first;
      }
    }
    return (int)System.Math.Floor(result);
  }

  /// <summary>
  /// Lower-cases the operand, then reads it as an adjust reference, a reference to an earlier
  /// formula, a named value, or a number. A named value can be the page width or height, the line's
  /// aovs, one of two shape sizes, or a 1/0 flag. Anything unrecognised is 0.
  /// </summary>
  private double EvaluateOperand(CellData shape, int[] adjust, int[] values, string operand, DocumentOptions options) {
    double result = 0d;
    operand = operand.ToLower();
    if (operand.StartsWith(StringPool.Lookup(-187750772))) {
      result = this.LookupValue(operand, adjust);
    }else if (operand.StartsWith(StringPool.Lookup(-187819433))) {
      result = this.LookupValue(operand, values);
    }else {
      if (operand == StringPool.Lookup(-187870036)) {
        result = options.PageWidth;
      } else if (operand == StringPool.Lookup(-187869850)) {
        result = options.PageHeight;
      } else if (operand == StringPool.Lookup(-187969626)) {
        result = shape.GetLine().aovs();
      } else if (operand == StringPool.Lookup(-187969603)) {
        // The two size names swap width and albv() when the shape has vertical rotation.
        if (shape.IsVerticalRotation()) {
          result = shape.albv();
        }else {
          result = shape.GetWidthPixels();
        }
      } else if (operand == StringPool.Lookup(-187969633)) {
        if (shape.IsVerticalRotation()) {
          result = shape.GetWidthPixels();
        }else {
          result = shape.albv();
        }
      } else if (operand == StringPool.Lookup(-187969578)) {
        result = (!(shape.GetLine().GetFillType() == (FillKind2)1)) ? 1 : 0;
      } else if (NumericText.IsLocalizedNumber(operand)) {
        result = ColorCodec.agro(operand);
      }
    }
    return result;
  }

  /// <summary>
  /// A plain number is returned as is. A prefixed index reads from the array, so the prefix plus
  /// "2" over {10, 20, 30} gives 30. A null array, an out-of-range index or any other text gives 0.
  /// </summary>
  private int LookupValue(string text, int[] values) {
    int result = 0;
    if (NumericText.IsLocalizedNumber(text)) {
      result = ColorCodec.agrv(text);
    }else {
      string indexText = string.Empty;
      if (text.StartsWith(StringPool.Lookup(-187750772))) {
        indexText = text.Substring(1).Trim();
      }else if (text.StartsWith(StringPool.Lookup(-187819433))) {
        indexText = text.Substring(1).Trim();
      }
      if (NumericText.IsLocalizedNumber(indexText)) {
        int index = ColorCodec.agrv(indexText);
        if (null != values && index < values.Length) {
          result = values[index];
        }
      }
    }
    return result;
  }

  /// <summary>
  /// Applies fill and stroke from options. Title decides whether the shape is filled and Subject
  /// whether it is stroked, both defaulting to true. For kinds 8 and 24 absence means false, and
  /// for kinds 11 and 12 a missing Title means filled. Colors come from Author and Keywords and the
  /// line width from Creator.
  /// </summary>
  private void ApplyFillAndStroke(CellData shape, DocumentOptions options) {
    bool filled = ColorCodec.agrl(options.Title, true);
    bool stroked = ColorCodec.agrl(options.Subject, true);
    switch (shape.GetKind()) {
    case (ShapeKind4)8:
    case (ShapeKind4)24:
      if (null == options.Title) {
        filled = false;
      }
      if (null == options.Subject) {
        stroked = false;
      }
      break;
    case (ShapeKind4)11:
    case (ShapeKind4)12:
      if (null == options.Title) {
        filled = true;
      }
      break;
    }
    // Fill types 3 and 5 are left unchanged here.
    if ((int)shape.GetFill().GetFillType() != 3 && (int)shape.GetFill().GetFillType() != 5) {
      if (!filled) {
        shape.akyo(false);
      }else {
        bool colored = false;
        if (options.Author != null) {
          // A color value containing a certain substring is not parsed. When no color is applied,
          // a fill of type 1 becomes type 0.
          if (options.Author.IndexOf(StringPool.Lookup(-187905826)) == -1) {
            System.Drawing.Color color = this.ParseColor(options.Author, parserContext.bdhs.apnn());
            if (!color.IsEmpty) {
              shape.GetFill().SetFillType((FillKind2)2);
              shape.GetFill().GetSolidFill().ajjm(color);
              colored = true;
            }
          }
        }
        if (!colored && shape.GetFill().GetFillType() == (FillKind2)1) {
          shape.GetFill().SetFillType((FillKind2)0);
        }
      }
    }
    if (!stroked) {
      shape.GetStyleFormatting().aggu().SetFillType((FillKind2)1);
    }else {
      bool colored = false;
      if (null != options.Keywords && options.Keywords.IndexOf(StringPool.Lookup(-187905826)) == -1) {
        System.Drawing.Color color = this.ParseColor(options.Keywords, parserContext.bdhs.apnn());
        if (!color.IsEmpty) {
          shape.GetStyleFormatting().aggu().SetFillType((FillKind2)2);
          shape.GetStyleFormatting().aggu().GetSolidFill().ajjm(color);
          colored = true;
        }
      }
      // When no stroke color is applied, a line of type 1 becomes type 2, so a stroked shape keeps
      // a visible line.
      if (!colored && shape.GetStyleFormatting().aggu().GetFillType() == (FillKind2)1) {
        shape.GetStyleFormatting().aggu().SetFillType((FillKind2)2);
      }
      // A line width is applied only when it contains no comma, and it is converted with the
      // instance resolution.
      if (options.Creator != null && options.Creator.IndexOf(',') == -1) {
        shape.GetStyleFormatting().aggu().aovh(UnitConverter3.msv(options.Creator, StringPool.Lookup(-187822018), resolution));
      }
    }
  }
}
