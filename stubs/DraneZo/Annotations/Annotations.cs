// Stand-in for the DraneZo PDF library's page annotations: the page's /Annots read through PDFsharp, form widgets with their appearance streams.
using System.Collections;
using System.Collections.Generic;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace DraneZo.Annotations
{
    public class AnnotationCollection : IEnumerable<Annotation>
    {
        private readonly List<Annotation> _items = new List<Annotation>();

        internal AnnotationCollection(DraneZo.Page page)
        {
            PdfArray annots = page.PdfPage.Elements.GetArray("/Annots");
            if (annots == null)
                return;
            for (int i = 0; i < annots.Elements.Count; i++)
            {
                PdfDictionary dict = annots.Elements.GetDictionary(i);
                if (dict == null)
                    continue;
                _items.Add(dict.Elements.GetName("/Subtype") == "/Widget" ? new WidgetAnnotation(dict) : new Annotation(dict));
            }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public IEnumerator<Annotation> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Annotation
    {
        internal readonly PdfDictionary Dictionary;

        internal Annotation(PdfDictionary dictionary)
        {
            Dictionary = dictionary;
        }

        public string Contents
        {
            get { return Dictionary.Elements.GetString("/Contents"); }
        }
    }

    /// <summary>
    /// A form field's widget.
    /// </summary>
    public class WidgetAnnotation : Annotation
    {
        internal WidgetAnnotation(PdfDictionary dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// The field's partial names from the root down, joined with dots.
        /// </summary>
        public string FullName
        {
            get
            {
                string name = "";
                for (PdfDictionary node = Dictionary; node != null; node = node.Elements.GetDictionary("/Parent"))
                {
                    string partial = node.Elements.GetString("/T");
                    if (!string.IsNullOrEmpty(partial))
                        name = name.Length == 0 ? partial : partial + "." + name;
                }
                return name;
            }
        }

        /// <summary>
        /// The appearance streams: "N", "R" and "D" when given directly, else by appearance state name.
        /// </summary>
        public IEnumerable<KeyValuePair<string, XForm>> Appearance
        {
            get
            {
                List<KeyValuePair<string, XForm>> forms = new List<KeyValuePair<string, XForm>>();
                PdfDictionary ap = Dictionary.Elements.GetDictionary("/AP");
                if (ap == null)
                    return forms;
                foreach (string key in ap.Elements.Keys)
                {
                    PdfDictionary entry = ap.Elements.GetDictionary(key);
                    if (entry == null)
                        continue;
                    if (entry.Stream != null)
                        forms.Add(new KeyValuePair<string, XForm>(key.TrimStart('/'), new XForm(entry)));
                    else
                    {
                        foreach (string state in entry.Elements.Keys)
                        {
                            PdfDictionary stream = entry.Elements.GetDictionary(state);
                            if (stream != null && stream.Stream != null)
                                forms.Add(new KeyValuePair<string, XForm>(state.TrimStart('/'), new XForm(stream)));
                        }
                    }
                }
                return forms;
            }
        }
    }

    /// <summary>
    /// An appearance stream; Contents lists its content operators.
    /// </summary>
    public class XForm
    {
        private readonly PdfDictionary _stream;

        internal XForm(PdfDictionary stream)
        {
            _stream = stream;
        }

        public Operators.OperatorCollection Contents
        {
            get { return new Operators.OperatorCollection(_stream.Stream.UnfilteredValue); }
        }
    }
}
