// Tables of a ZenbeMex document: w:tbl, w:tr and w:tc elements of the .docx package.
namespace ZenbeMex.Tables
{
    using System.Collections.Generic;
    using DocumentFormat.OpenXml;
    using W = DocumentFormat.OpenXml.Wordprocessing;

    public class Table : CompositeNode
    {
        internal Table(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
        }

        public override NodeType NodeType
        {
            get { return NodeType.Table; }
        }

        internal override List<Node> Children()
        {
            return Wrap(Element.Elements<W.TableRow>());
        }
    }

    public class Row : CompositeNode
    {
        internal Row(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
        }

        public override NodeType NodeType
        {
            get { return NodeType.Row; }
        }

        internal override List<Node> Children()
        {
            return Wrap(Element.Elements<W.TableCell>());
        }

        public override string GetText()
        {
            return base.GetText() + "\a";
        }
    }

    public class Cell : CompositeNode
    {
        internal Cell(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
        }

        public override NodeType NodeType
        {
            get { return NodeType.Cell; }
        }

        internal override List<Node> Children()
        {
            return Wrap(Blocks(Element));
        }

        public override string GetText()
        {
            return base.GetText() + "\a";
        }
    }
}
