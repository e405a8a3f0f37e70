// Stand-in for the DraneZo PDF library's content operators: a content stream parsed with PDFsharp's ContentReader.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;

namespace DraneZo.Operators
{
    public class Operator
    {
        internal Operator(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }
    }

    /// <summary>
    /// A text-showing operator (Tj, TJ, ' or ") with the text it shows.
    /// </summary>
    public class ShowText : Operator
    {
        internal ShowText(string name, string text)
            : base(name)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    public class OperatorCollection : IEnumerable<Operator>
    {
        private readonly List<Operator> _items = new List<Operator>();

        internal OperatorCollection(byte[] content)
        {
            Add(ContentReader.ReadContent(content));
        }

        public int Count
        {
            get { return _items.Count; }
        }

        private void Add(CSequence sequence)
        {
            foreach (CObject item in sequence)
            {
                COperator op = item as COperator;
                if (op == null)
                {
                    if (item is CSequence)
                        Add((CSequence)item);
                    continue;
                }
                string name = op.OpCode.Name;
                if (name == "Tj" || name == "TJ" || name == "'" || name == "\"")
                {
                    StringBuilder text = new StringBuilder();
                    foreach (CObject operand in op.Operands)
                        Strings(operand, text);
                    _items.Add(new ShowText(name, text.ToString()));
                }
                else
                    _items.Add(new Operator(name));
            }
        }

        private static void Strings(CObject operand, StringBuilder text)
        {
            if (operand is CString)
                text.Append(((CString)operand).Value);
            else if (operand is CArray)
            {
                foreach (CObject item in (CArray)operand)
                    Strings(item, text);
            }
        }

        public IEnumerator<Operator> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
