/*
 * Reads list definitions, their levels and picture bullets from the context's element reader into
 * the document's list collection. ReadFieldBlock walks the child elements of the block and
 * dispatches by local name. Each list definition is built in ReadAbstractNumbering, which fills
 * its levels through ReadLevel and ReadLevelProperties. When alternate content appears,
 * ReadAlternateContent and ReadChoice feed back into ReadLevelProperties. Picture bullet ids are
 * appended to context.akih() as they are read, and a level's bullet reference is later turned into
 * its position in that list, so bullets have to be read before the levels that use them.
 * context.dzbc() maps each abstract id to the definition registered for it.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;

internal sealed partial class NumberingReader
{
    /// <summary>
    /// Together with runReader, receives the level's formatting targets in ReadLevelProperties.
    /// </summary>
    private readonly Nonce paragraphReader;
    private readonly FieldWriterNode runReader;
    /// <summary>
    /// May be null; shape elements inside picture bullets are then skipped.
    /// </summary>
    private readonly IShapeFinder shapeFinder;

    internal NumberingReader(Nonce paragraphReader, FieldWriterNode runReader, IShapeFinder shapeFinder)
    {
        this.paragraphReader = paragraphReader;
        this.runReader = runReader;
        this.shapeFinder = shapeFinder;
    }

    internal void ReadFieldBlock(ReaderContext context)
    {
        // Nothing is read when this state check is true, and akic is not called either.
        if (context.dzbi().fgju()) {
            return;
        }
        ReaderBase2 reader = context.akib(context.akhl().aige());
        if (reader == null) {
            return;
        }
        // bcub drives the loop until the named element ends; unknown children are skipped whole so
        // the reader stays aligned.
        while (reader.bcub(StringTable2.Lookup(-2076984807))) {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076407419)) {
                ReadPictureBullet(context);
            } else if (name == StringTable2.Lookup(-2076407382)) {
                ReadAbstractNumbering(context);
            } else if (name == StringTable2.Lookup(-2076407336)) {
                ReadNumbering(context);
            } else if (name == StringTable2.Lookup(-2076407338)) {
                // This element contributes only its integer attribute, with 0 as the default,
                // which is passed straight to the list collection.
                context.akhs().Lists.fgdl((object)reader.GetAttributeInt(StringTable2.Lookup(-2076800189), 0));
            } else {
                reader.SkipToEnd();
            }
        }
        context.akic();
    }

    private void ReadPictureBullet(ReaderContext context)
    {
        int bulletId = context.akhr().GetAttributeInt(StringTable2.Lookup(-2076407298), 0);
        // The id's position in this list is what level bullet references are mapped to later in
        // ReadLevelProperties.
        context.akih().Add(bulletId);
        foreach (ShapeBase shape in ReadPictureBulletShapes(context)) {
            context.akhs().Lists.fgdl((Shape)shape);
        }
    }

    private List<ShapeBase> ReadPictureBulletShapes(ReaderContext context)
    {
        ReaderBase2 reader = context.akhr();
        // The name is captured before the loop so the loop ends at the close of the current
        // picture-bullet element.
        string endName = reader.GetLocalName();
        List<ShapeBase> shapes = new List<ShapeBase>();
        while (reader.bcub(endName)) {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076875575)) {
                if (shapeFinder == null) {
                    reader.SkipToEnd();
                    continue;
                }
                shapes.AddRange(shapeFinder.FindShapes(context));
            } else if (name == StringTable2.Lookup(-2076324063)) {
                // A temporary paragraph collects the content read between the two dzap calls. Its
                // Shape children are then detached and kept, and the paragraph itself is removed,
                // so only the shapes survive.
                Paragraph paragraph = new Paragraph(context.akhs());
                context.dzap(paragraph);
                BlockWriterFactory.azpz().bqku(context, new FontProperties());
                context.dzap(NodeType.Paragraph);
                foreach (Node node in paragraph.GetChildNodes(NodeType.Any, false)) {
                    Shape shape = node as Shape;
                    if (shape != null) {
                        node.Remove();
                        shapes.Add(shape);
                    }
                }
                paragraph.Remove();
            } else if (name == StringTable2.Lookup(-2076312160)) {
                // The resolved shape is detached from the document so it exists only as a bullet
                // image.
                ShapeBase shape = ((IShapeResolver2)context).ResolveShape(new FontProperties());
                context.akhs().RemoveChild(shape);
                shapes.Add(shape);
            } else {
                reader.SkipToEnd();
            }
        }
        return shapes;
    }

    private void ReadAbstractNumbering(ReaderContext context)
    {
        ReaderBase2 reader = context.akhr();
        DocumentBase document = context.akhs();
        ListDefinition3 definition = null;
        int abstractId = 0;
        int listId = 0;
        // Defaults used when the matching child elements are absent: hybrid multi-level kind,
        // template code 0 and list id 0.
        ListTemplateKind kind = ListTemplateKind.HybridMultiLevel;
        int templateCode = 0;
        string listName = null;
        string styleLink = null;
        bool hasListId = false;
        bool restartAfterBreak = false;
        while (reader.HasAttributes()) {
            string attribute = reader.GetLocalName();
            if (attribute == StringTable2.Lookup(-2076407327)) {
                abstractId = reader.ValueFlags();
                // Only the first of the two attributes is handled this way: IsDuplicate returning
                // true ends the method without registering anything.
                if (IsDuplicate(context, abstractId)) {
                    return;
                }
            } else if (attribute == StringTable2.Lookup(-2076407787)) {
                // Reading this attribute also records a Word 2013 compatibility version on the
                // parse state.
                context.dzbj().evfu(CompatVersion.Word2013);
                restartAfterBreak = reader.ValueBool();
            }
        }

        int levelCount = 0;
        while (reader.bcub(StringTable2.Lookup(-2076407382))) {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076407756)) {
                hasListId = true;
                listId = ValueConverter8.ParseInt(reader.ReadValueString());
                // int.MinValue is treated as a failed parse and not applied. Before the first
                // level the id is only held, to be passed to the constructor later. hasListId
                // stays true either way.
                if (listId == int.MinValue || definition == null) {
                    continue;
                }
                definition.crzj(listId);
            } else if (name == StringTable2.Lookup(-2076407714)) {
                kind = CharacterFormatter.bdbi(reader.ReadValueString());
            } else if (name == StringTable2.Lookup(-2076407775)) {
                templateCode = ValueConverter8.ParseLastEightHex(reader.ReadValueString());
            } else if (name == StringTable2.Lookup(-2076914704)) {
                listName = reader.ReadValueString();
            } else if (name == StringTable2.Lookup(-2076407743)) {
                styleLink = reader.ReadValueString();
            } else if (name == StringTable2.Lookup(-2076407695)) {
                styleLink = reader.ReadValueString();
            } else if (name == StringTable2.Lookup(-2076770001)) {
                // The definition is built at the first level element, so id, kind, template code
                // and name that appear after it do not reach the constructor.
                if (definition == null) {
                    definition = new ListDefinition3(document, listId, kind, templateCode);
                    definition.crzj(listName);
                }
                int levelIndex = reader.GetAttributeInt(StringTable2.Lookup(-2076407706), 0);
                // Single-level lists keep only level 0, so higher levels are skipped with their
                // content.
                if (kind == ListTemplateKind.SingleLevel && levelIndex > 0) {
                    reader.SkipToEnd();
                    continue;
                }
                // An index of -1 after earlier levels clears level 0's number style, format and
                // fggz collection, and skips the element.
                if (levelIndex == -1 && levelCount > 0) {
                    definition.crzr()[0].NumberStyle = NumberStyle.None;
                    definition.crzr()[0].NumberFormat = string.Empty;
                    definition.crzr()[0].fggz().Clear();
                    context.akhr().SkipToEnd();
                } else {
                    // An index of -1 on the first level, or one past the definition's level count,
                    // is read into level 0. Example: with 9 levels, index 12 is read into level 0.
                    if (levelIndex == -1 || levelIndex >= definition.crzr().Count) {
                        levelIndex = 0;
                    }
                    ReadLevel(definition.crzr()[levelIndex], context);
                }
                levelCount++;
            } else {
                reader.SkipToEnd();
            }
        }

        // If the document already holds a list with this id, the abstract id is mapped to that
        // list and the new definition is dropped.
        ListDefinition3 existing = document.Lists.fgdn(listId);
        if (existing != null) {
            context.dzbc()[abstractId] = existing;
            return;
        }
        if (definition == null) {
            // Covers elements with no level children, which never reached the creation at the
            // first level.
            definition = new ListDefinition3(document, listId, kind, templateCode);
            definition.crzj(listName);
        }
        if (!hasListId) {
            // With no id element in the input, the list collection supplies the id.
            listId = document.Lists.fgdl();
            definition.crzj(listId);
        }
        if (styleLink != null) {
            definition.crzo(context.cpzk(styleLink, 12));
        }
        definition.crzj(restartAfterBreak);
        document.Lists.fgdn(definition);
        // Later numbering entries find this definition through its abstract id.
        context.dzbc()[abstractId] = definition;
    }

    private void ReadLevel(ListLevel level, ReaderContext context)
    {
        ReaderBase2 reader = context.akhr();
        bool isTentative = false;
        while (reader.HasAttributes()) {
            string attribute = reader.GetLocalName();
            if (attribute == StringTable2.Lookup(-2076407661)) {
                // The parse result here is not stored.
                ValueConverter8.ParseLastEightHex(reader.GetValue());
            } else if (attribute == StringTable2.Lookup(-2076407672)) {
                isTentative = reader.ValueBool();
            }
        }
        // Returns the reader from the attributes to the element so the child loop in
        // ReadLevelProperties can start.
        reader.MoveToElement();
        level.fgfo = isTentative;
        // StartAt is zeroed before the child properties are read, so only what those children set
        // survives.
        level.StartAt = 0;
        ReadLevelProperties(level, context);
    }

    private void ReadLevelProperties(ListLevel level, ReaderContext context)
    {
        ReaderBase2 reader = context.akhr();
        ParseState3 state = context.dzbj();
        // Captured so the loop ends at the close of whichever element is current: a level, or a
        // Choice or Fallback element reached through alternate content.
        string endName = reader.GetLocalName();
        while (reader.bcub(endName)) {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2077014167)) {
                level.fggn(reader.ReadIntValue());
            } else if (name == StringTable2.Lookup(-2076407624)) {
                level.IsLegal = reader.ReadToggle();
            } else if (name == StringTable2.Lookup(-2076407628)) {
                level.Alignment = CharacterFormatter.bdbh(reader.ReadValueString(), state);
            } else if (name == StringTable2.Lookup(-2076407597)) {
                // Each of the three attributes is applied separately, so any one of them can be
                // absent.
                while (reader.HasAttributes()) {
                    string attribute = reader.GetLocalName();
                    if (attribute == StringTable2.Lookup(-2076407597)) {
                        level.fggn(reader.ValueBool());
                    } else if (attribute == StringTable2.Lookup(-2076407025)) {
                        level.fggr(reader.ReadIntPoints(state));
                    } else if (attribute == StringTable2.Lookup(-2076406979)) {
                        level.fghc(reader.ReadIntPoints(state));
                    }
                }
            } else if (name == StringTable2.Lookup(-2076322747)) {
                level.NumberStyle = EnumStringConverter.ParseNumberStyle(reader.ReadValueString());
                if (level.NumberStyle == NumberStyle.Custom) {
                    // Only custom styles read this extra attribute, which defaults to an empty
                    // string.
                    level.fggo(reader.GetAttribute(StringTable2.Lookup(-2076404436), string.Empty));
                }
            } else if (name == StringTable2.Lookup(-2076407648)) {
                level.fggp(context.cpzk(reader.ReadValueString(), 12287));
            } else if (name == StringTable2.Lookup(-2076316310)) {
                paragraphReader.eexm((DocumentWriter3)context, level.fggz(), level.fgha());
            } else if (name == StringTable2.Lookup(-2076316807)) {
                runReader.Send((DocumentWriter3)context, level.fgha());
            } else if (name == StringTable2.Lookup(-2076407602)) {
                // The stored value is one less than the one read. Example: 3 is stored as 2.
                level.fggo(reader.ReadIntValue() - 1);
            } else if (name == StringTable2.Lookup(-2076407555)) {
                level.TrailingCharacter = CharacterFormatter.bdbh(reader.ReadValueString());
            } else if (name == StringTable2.Lookup(-2076407574)) {
                while (reader.HasAttributes()) {
                    string attribute = reader.GetLocalName();
                    if (attribute == StringTable2.Lookup(-2076800189)) {
                        level.fggn(ValueConverter8.UnescapeControlChars(reader.GetValue()));
                    } else if (attribute == StringTable2.Lookup(-2076897377)) {
                        // Because attributes are read in order, this empty string replaces a text
                        // value read earlier from the same element.
                        if (reader.ValueBool()) {
                            level.fggn(string.Empty);
                        }
                    }
                }
            } else if (name == StringTable2.Lookup(-2076407580)) {
                // The raw bullet id is stored first. If that id was recorded in context.akih(), it
                // is replaced by its position there; otherwise the raw id stays. Example: with
                // akih holding [5, 9], id 9 becomes 1.
                level.fggq(reader.ReadIntValue());
                int bulletIndex = context.akih().IndexOf(level.fggp());
                if (bulletIndex < 0) {
                    continue;
                }
                level.fggq(bulletIndex);
            } else if (name == StringTable2.Lookup(-2076324063)) {
                ReadAlternateContent(level, context);
            } else {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Only the first Choice that ReadChoice accepts is read. Later choices are skipped, and the
    /// Fallback is read only when no choice was handled.
    /// </summary>
    private void ReadAlternateContent(ListLevel level, ReaderContext context)
    {
        ReaderBase2 reader = context.akhr();
        bool handled = false;
        while (reader.bcub(StringTable2.Lookup(-2076324063))) {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076324022)) {
                if (!handled) {
                    handled = ReadChoice(level, context);
                } else {
                    reader.SkipToEnd();
                }
            } else if (name == StringTable2.Lookup(-2076324027)) {
                if (!handled) {
                    ReadLevelProperties(level, context);
                } else {
                    reader.FlushWarning();
                }
            } else {
                reader.RaiseWarning(WarningType.UnexpectedContent, WarningSource.Docx, reader.GetLocalName());
            }
        }
    }

    /// <summary>
    /// A Choice counts as supported when the named attribute holds a valid prefix whose namespace
    /// BoolParser.bqke accepts. Other attributes only produce warnings, and an unsupported choice
    /// is skipped whole.
    /// </summary>
    private bool ReadChoice(ListLevel level, ReaderContext context)
    {
        bool isSupported = false;
        ReaderBase2 reader = context.akhr();
        while (reader.HasAttributes()) {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076319542)) {
                string prefix = reader.GetValue();
                isSupported = StringHelper.IsValid(prefix) && BoolParser.bqke(reader.LookupNamespace(prefix));
            } else {
                reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.Docx, reader.GetLocalName());
            }
        }
        reader.MoveToElement();
        if (isSupported) {
            ReadLevelProperties(level, context);
        } else {
            reader.SkipToEnd();
        }
        return isSupported;
    }

    /// <summary>
    /// Only abstract id 0 that is already registered counts as a duplicate; any other id is
    /// registered again, replacing the earlier mapping.
    /// </summary>
    private static bool IsDuplicate(ReaderContext context, int abstractId)
    {
        return abstractId == 0 && context.dzbc().ContainsKey(abstractId);
    }

    /// <summary>
    /// Applies only when at least one override already has ajnd set; every other override then gets
    /// ajnc 0 and ajnd set to true.
    /// </summary>
    private static void ApplyDefaultOverrides(ZenbeMex.Lists.List list)
    {
        if (!HasOverrides(list)) {
            return;
        }
        foreach (LevelOverride levelOverride in list.fgcw()) {
            if (!levelOverride.ajnd) {
                levelOverride.ajnc = 0;
                levelOverride.ajnd = true;
            }
        }
    }

    private static bool HasOverrides(ZenbeMex.Lists.List list)
    {
        foreach (LevelOverride levelOverride in list.fgcw()) {
            if (levelOverride.ajnd) {
                return true;
            }
        }
        return false;
    }
}
