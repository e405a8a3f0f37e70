// Fields of a ZenbeMex document: complex fields of the .docx package (field characters around the code and the result).
namespace ZenbeMex.Fields
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using ZenbeMex.Properties;
    using W = DocumentFormat.OpenXml.Wordprocessing;

    public enum FieldType
    {
        FieldNone,
        FieldUnknown,
        FieldDocProperty,
        FieldHyperlink,
        FieldAddin,
        FieldAddressBlock,
        FieldAdvance,
        FieldAsk,
        FieldAuthor,
        FieldAutoNum,
        FieldAutoNumLegal,
        FieldAutoNumOutline,
        FieldAutoText,
        FieldAutoTextList,
        FieldBarcode,
        FieldBibliography,
        FieldBidiOutline,
        FieldCannotParse,
        FieldCitation,
        FieldComments,
        FieldCompare,
        FieldCreateDate,
        FieldDDE,
        FieldDDEAuto,
        FieldData,
        FieldDatabase,
        FieldDate,
        FieldDisplayBarcode,
        FieldDocVariable,
        FieldEditTime,
        FieldEmbed,
        FieldEquation,
        FieldFileName,
        FieldFileSize,
        FieldFillIn,
        FieldFootnoteRef,
        FieldFormCheckBox,
        FieldFormDropDown,
        FieldFormTextInput,
        FieldFormula,
        FieldGlossary,
        FieldGoToButton,
        FieldGreetingLine,
        FieldHtmlActiveX,
        FieldIf,
        FieldImport,
        FieldInclude,
        FieldIncludePicture,
        FieldIncludeText,
        FieldIndex,
        FieldIndexEntry,
        FieldInfo,
        FieldKeyword,
        FieldLastSavedBy,
        FieldLink,
        FieldListNum,
        FieldMacroButton,
        FieldMergeBarcode,
        FieldMergeField,
        FieldMergeRec,
        FieldMergeSeq,
        FieldNext,
        FieldNextIf,
        FieldNoteRef,
        FieldNumChars,
        FieldNumPages,
        FieldNumWords,
        FieldOcx,
        FieldPage,
        FieldPageRef,
        FieldPrint,
        FieldPrintDate,
        FieldPrivate,
        FieldQuote,
        FieldRef,
        FieldRefDoc,
        FieldRefNoKeyword,
        FieldRevisionNum,
        FieldSaveDate,
        FieldSection,
        FieldSectionPages,
        FieldSequence,
        FieldSet,
        FieldShape,
        FieldSkipIf,
        FieldStyleRef,
        FieldSubject,
        FieldSymbol,
        FieldTOA,
        FieldTOAEntry,
        FieldTOC,
        FieldTOCEntry,
        FieldTemplate,
        FieldTime,
        FieldTitle,
        FieldUserAddress,
        FieldUserInitials,
        FieldUserName
    }

    public abstract class FieldChar : Node
    {
        internal FieldChar(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
        }
    }

    public class FieldStart : FieldChar
    {
        internal FieldStart(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
        }

        public override NodeType NodeType
        {
            get { return NodeType.FieldStart; }
        }

        public override string GetText()
        {
            return "\u0013";
        }
    }

    public class FieldSeparator : FieldChar
    {
        internal FieldSeparator(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
        }

        public override NodeType NodeType
        {
            get { return NodeType.FieldSeparator; }
        }

        public override string GetText()
        {
            return "\u0014";
        }
    }

    public class FieldEnd : FieldChar
    {
        internal FieldEnd(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
        }

        public override NodeType NodeType
        {
            get { return NodeType.FieldEnd; }
        }

        public override string GetText()
        {
            return "\u0015";
        }
    }

    public class Field
    {
        private readonly Document _doc;

        internal Field(Document doc, FieldStart start, FieldSeparator separator, FieldEnd end)
        {
            _doc = doc;
            Start = start;
            Separator = separator;
            End = end;
        }

        public FieldStart Start { get; private set; }

        internal FieldSeparator Separator { get; private set; }

        internal FieldEnd End { get; private set; }

        public FieldType Type
        {
            get { return TypeOf(GetFieldCode()); }
        }

        internal string GetFieldCode()
        {
            return string.Concat(Runs(Start, (Node)Separator ?? End).Select(r => r.Text)).Trim();
        }

        /// <summary>
        /// A DOCPROPERTY field takes the value of the named built-in or custom property as its result;
        /// other fields keep theirs.
        /// </summary>
        public void Update()
        {
            if (Type != FieldType.FieldDocProperty)
                return;
            List<string> arguments = Arguments(GetFieldCode());
            string name = arguments.Count > 1 ? arguments[1] : "";
            DocumentProperty property = _doc.BuiltInDocumentProperties[name] ?? _doc.CustomDocumentProperties[name];
            object value = property == null ? null : property.Value;
            string text = value == null ? "Error! Unknown document property name."
                : value is DateTime ? (((DateTime)value).TimeOfDay == TimeSpan.Zero ? ((DateTime)value).ToShortDateString() : value.ToString())
                : value.ToString();
            SetResult(text);
        }

        internal void SetResult(string text)
        {
            if (Separator == null)
            {
                W.Run separator = new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.Separate });
                End.Element.InsertBeforeSelf(separator);
                Separator = (FieldSeparator)_doc.Wrap(separator);
            }
            List<Run> result = Runs(Separator, End);
            if (result.Count == 0)
            {
                W.Run run = new W.Run();
                End.Element.InsertBeforeSelf(run);
                result.Add((Run)_doc.Wrap(run));
            }
            result[0].Text = text;
            foreach (Run other in result.Skip(1))
                other.Remove();
        }

        internal void SetFieldCode(string code)
        {
            List<Run> runs = Runs(Start, (Node)Separator ?? End);
            if (runs.Count == 0)
            {
                W.Run run = new W.Run(new W.FieldCode());
                Start.Element.InsertAfterSelf(run);
                runs.Add((Run)_doc.Wrap(run));
            }
            runs[0].Text = " " + code + " ";
            foreach (Run other in runs.Skip(1))
                other.Remove();
        }

        /// <summary>
        /// The runs between two field characters, leaving out those of fields nested in between.
        /// </summary>
        private List<Run> Runs(Node from, Node to)
        {
            List<Run> runs = new List<Run>();
            int depth = 0;
            bool inside = false;
            foreach (Node node in _doc.GetChildNodes(NodeType.Any, true))
            {
                if (node == to)
                    break;
                if (node == from)
                {
                    inside = true;
                    continue;
                }
                if (!inside)
                    continue;
                if (node is FieldStart)
                    depth++;
                else if (node is FieldEnd)
                    depth--;
                else if (depth == 0 && node.NodeType == NodeType.Run)
                    runs.Add((Run)node);
            }
            return runs;
        }

        internal static FieldType TypeOf(string code)
        {
            List<string> arguments = Arguments(code);
            string name = arguments.Count == 0 ? "" : arguments[0].ToUpperInvariant();
            return name == "" ? FieldType.FieldNone
                : name == "DOCPROPERTY" ? FieldType.FieldDocProperty
                : name == "HYPERLINK" ? FieldType.FieldHyperlink
                : FieldType.FieldUnknown;
        }

        /// <summary>
        /// The words of a field code; quoted arguments lose their quotes.
        /// </summary>
        internal static List<string> Arguments(string code)
        {
            return Regex.Matches(code, "\"([^\"]*)\"|(\\S+)").Cast<Match>()
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
        }
    }

    /// <summary>
    /// HYPERLINK field: the target address and the bookmark (\l) within it.
    /// </summary>
    public class FieldHyperlink : Field
    {
        internal FieldHyperlink(Document doc, FieldStart start, FieldSeparator separator, FieldEnd end)
            : base(doc, start, separator, end)
        {
        }

        public string Address
        {
            get { return Parse().Item1; }
            set { Write(value, SubAddress); }
        }

        public string SubAddress
        {
            get { return Parse().Item2; }
            set { Write(Address, value); }
        }

        private Tuple<string, string, List<string>> Parse()
        {
            List<string> arguments = Arguments(GetFieldCode());
            string address = null, subAddress = null;
            List<string> switches = new List<string>();
            for (int i = 1; i < arguments.Count; i++)
            {
                string word = arguments[i];
                if (word.StartsWith("\\", StringComparison.Ordinal))
                {
                    bool withValue = word == "\\l" || word == "\\o" || word == "\\t";
                    string argument = withValue && i + 1 < arguments.Count ? arguments[++i] : null;
                    if (word == "\\l")
                        subAddress = argument;
                    else
                        switches.Add(word + (argument == null ? "" : " \"" + argument + "\""));
                }
                else if (address == null)
                    address = word;
            }
            return Tuple.Create(address, subAddress, switches);
        }

        private void Write(string address, string subAddress)
        {
            string code = "HYPERLINK";
            if (!string.IsNullOrEmpty(address))
                code += " \"" + address + "\"";
            if (!string.IsNullOrEmpty(subAddress))
                code += " \\l \"" + subAddress + "\"";
            foreach (string other in Parse().Item3)
                code += " " + other;
            SetFieldCode(code);
        }
    }

    /// <summary>
    /// The fields of a document in the order they start, nested fields included.
    /// </summary>
    public class FieldCollection : IEnumerable<Field>
    {
        private readonly List<Field> _fields = new List<Field>();

        internal FieldCollection(Document doc)
        {
            ComplexFields.Normalize(doc);
            Stack<Node[]> open = new Stack<Node[]>();
            List<Node[]> found = new List<Node[]>();
            foreach (Node node in doc.GetChildNodes(NodeType.Any, true))
            {
                if (node is FieldStart)
                {
                    Node[] field = new Node[] { node, null, null };
                    open.Push(field);
                    found.Add(field);
                }
                else if (node is FieldSeparator && open.Count > 0)
                    open.Peek()[1] = node;
                else if (node is FieldEnd && open.Count > 0)
                    open.Pop()[2] = node;
            }
            foreach (Node[] field in found.Where(f => f[2] != null))
            {
                Field plain = new Field(doc, (FieldStart)field[0], (FieldSeparator)field[1], (FieldEnd)field[2]);
                _fields.Add(plain.Type == FieldType.FieldHyperlink
                    ? new FieldHyperlink(doc, (FieldStart)field[0], (FieldSeparator)field[1], (FieldEnd)field[2]) : plain);
            }
        }

        public IEnumerator<Field> GetEnumerator()
        {
            return _fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Writes simple fields (w:fldSimple) and hyperlinks (w:hyperlink) as complex fields, so that every
    /// field of the document has field characters, code and result runs.
    /// </summary>
    internal static class ComplexFields
    {
        internal static void Normalize(Document doc)
        {
            MainDocumentPart main = doc.Package.MainDocumentPart;
            Normalize(main, main.Document);
            foreach (HeaderPart part in main.HeaderParts)
                Normalize(part, part.Header);
            foreach (FooterPart part in main.FooterParts)
                Normalize(part, part.Footer);
        }

        private static void Normalize(OpenXmlPart part, OpenXmlElement root)
        {
            foreach (W.SimpleField field in root.Descendants<W.SimpleField>().ToList())
                Replace(field, field.Instruction == null ? "" : field.Instruction.Value);
            foreach (W.Hyperlink link in root.Descendants<W.Hyperlink>().ToList())
            {
                string code = "HYPERLINK";
                HyperlinkRelationship target = link.Id == null ? null : part.HyperlinkRelationships.FirstOrDefault(r => r.Id == link.Id.Value);
                if (target != null)
                    code += " \"" + target.Uri.OriginalString + "\"";
                if (link.Anchor != null)
                    code += " \\l \"" + link.Anchor.Value + "\"";
                Replace(link, code);
            }
        }

        private static void Replace(OpenXmlElement field, string code)
        {
            field.InsertBeforeSelf(new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.Begin }));
            field.InsertBeforeSelf(new W.Run(new W.FieldCode(" " + code.Trim() + " ") { Space = SpaceProcessingModeValues.Preserve }));
            field.InsertBeforeSelf(new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.Separate }));
            foreach (OpenXmlElement child in field.ChildElements.ToList())
            {
                child.Remove();
                field.InsertBeforeSelf(child);
            }
            field.InsertBeforeSelf(new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.End }));
            field.Remove();
        }
    }
}
