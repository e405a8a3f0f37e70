// Stand-in for the DraneZo PDF library's PdfFileSignature facade: signature fields of the AcroForm, signing with PDFsharp's PKCS#7 signer.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.Signatures;

namespace DraneZo.Facades
{
    public class PdfFileSignature : IDisposable
    {
        private DraneZo.Document _doc;
        private Stream _input;
        private Forms.PKCS7 _signature;
        private int _page;
        private bool _visible;
        private System.Drawing.Rectangle _rect;

        public void BindPdf(Stream srcStream)
        {
            _input = srcStream;
            _doc = new DraneZo.Document(srcStream);
        }

        /// <summary>
        /// True when a signature field of the form holds a signature.
        /// </summary>
        public bool ContainsSignature()
        {
            return GetSignNames().Count > 0;
        }

        /// <summary>
        /// Full names of the signed signature fields.
        /// </summary>
        public IList<string> GetSignNames()
        {
            List<string> names = new List<string>();
            foreach (KeyValuePair<string, PdfDictionary> field in SignatureFields())
            {
                if (field.Value.Elements.ContainsKey("/V"))
                    names.Add(field.Key);
            }
            return names;
        }

        /// <summary>
        /// Takes the signature field out of the form and its widgets off the pages.
        /// </summary>
        public bool RemoveSignature(string signName)
        {
            foreach (KeyValuePair<string, PdfDictionary> field in SignatureFields())
            {
                if (field.Key != signName)
                    continue;
                _doc.Touch();
                PdfDictionary dict = field.Value;
                PdfDictionary parent = dict.Elements.GetDictionary("/Parent");
                PdfArray owner = parent != null ? parent.Elements.GetArray("/Kids") : AcroForm().Elements.GetArray("/Fields");
                Remove(owner, dict);
                List<PdfDictionary> widgets = new List<PdfDictionary> { dict };
                PdfArray kids = dict.Elements.GetArray("/Kids");
                if (kids != null)
                {
                    for (int i = 0; i < kids.Elements.Count; i++)
                        widgets.Add(kids.Elements.GetDictionary(i));
                }
                foreach (PdfPage page in _doc.Pdf.Pages)
                {
                    PdfArray annots = page.Elements.GetArray("/Annots");
                    if (annots != null)
                    {
                        foreach (PdfDictionary widget in widgets)
                            Remove(annots, widget);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Signs on Save, on the given page (1-based); an invisible signature when visible is false.
        /// </summary>
        public void Sign(int page, bool visible, System.Drawing.Rectangle annotRect, Forms.PKCS7 sig)
        {
            _page = page;
            _visible = visible;
            _rect = annotRect;
            _signature = sig;
        }

        /// <summary>
        /// Writes the document, signed when Sign was called; into the bound stream itself, that stream is written
        /// over from its start.
        /// </summary>
        public void Save(Stream outputStream)
        {
            byte[] data;
            if (_signature == null)
            {
                MemoryStream plain = new MemoryStream();
                _doc.Save(plain);
                data = plain.ToArray();
            }
            else
            {
                PdfDocument pdf = _doc.OutputCopy();
                DigitalSignatureOptions options = new DigitalSignatureOptions
                {
                    Reason = _signature.Reason,
                    Location = _signature.Location,
                    PageIndex = Math.Max(0, _page - 1),
                    Rectangle = _visible ? new XRect(_rect.X, _rect.Y, _rect.Width, _rect.Height) : new XRect(0, 0, 0, 0)
                };
                DigitalSignatureHandler.ForDocument(pdf, new PdfSharpDefaultSigner(_signature.Certificate, PdfMessageDigestType.SHA256, null), options);
                data = _doc.Write(pdf);
            }
            if (outputStream == _input && outputStream.CanSeek)
            {
                outputStream.Seek(0, SeekOrigin.Begin);
                outputStream.SetLength(0);
            }
            outputStream.Write(data, 0, data.Length);
        }

        public void Dispose()
        {
            if (_doc != null)
                _doc.Dispose();
        }

        private PdfDictionary AcroForm()
        {
            return _doc.Pdf.Internals.Catalog.Elements.GetDictionary("/AcroForm");
        }

        private IEnumerable<KeyValuePair<string, PdfDictionary>> SignatureFields()
        {
            PdfDictionary form = AcroForm();
            PdfArray fields = form == null ? null : form.Elements.GetArray("/Fields");
            List<KeyValuePair<string, PdfDictionary>> found = new List<KeyValuePair<string, PdfDictionary>>();
            if (fields != null)
                Collect(fields, "", null, found);
            return found;
        }

        private static void Collect(PdfArray fields, string prefix, string inheritedType, List<KeyValuePair<string, PdfDictionary>> found)
        {
            for (int i = 0; i < fields.Elements.Count; i++)
            {
                PdfDictionary field = fields.Elements.GetDictionary(i);
                if (field == null)
                    continue;
                string partial = field.Elements.GetString("/T");
                string name = string.IsNullOrEmpty(partial) ? prefix : (prefix.Length > 0 ? prefix + "." + partial : partial);
                string type = field.Elements.ContainsKey("/FT") ? field.Elements.GetName("/FT") : inheritedType;
                PdfArray kids = field.Elements.GetArray("/Kids");
                if (type == "/Sig" && !string.IsNullOrEmpty(partial))
                    found.Add(new KeyValuePair<string, PdfDictionary>(name, field));
                else if (kids != null)
                    Collect(kids, name, type, found);
            }
        }

        private static void Remove(PdfArray array, PdfDictionary item)
        {
            if (array == null)
                return;
            for (int i = array.Elements.Count - 1; i >= 0; i--)
            {
                PdfItem element = array.Elements[i];
                if (element == item || (element is PdfReference && ((PdfReference)element).Value == item))
                    array.Elements.RemoveAt(i);
            }
        }
    }
}
