/*
 * Keeps texts in a flat list, in the order they were appended. The private list is marked
 * [JsonProperty], so Newtonsoft.Json serializes it even in opt-in mode. Add writes the key into
 * the text's Id, and GetText later matches on that Id. FindTextBox searches one level deeper, in
 * the blocks each text holds.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Objects;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Types
{
    /// <summary>
    /// Text Collection
    /// </summary>
    [JsonObjectAttribute(MemberSerialization.OptIn)]
    public class CdrTextCollection
    {
        [JsonProperty]
        private List<CdrText> cdrTexts = new List<CdrText>();

        [Obsolete]
        public void Add(int key, CdrText cdrText)
        {
            // The key overwrites any Id the text already has, and a null text throws here before
            // anything is appended.
            cdrText.Id = key;
            AppendText(cdrText);
        }

        [Obsolete]
        public CdrText[] GetText(int key)
        {
            CdrText tmp_text = null;
            List<CdrText> listText = new List<CdrText>();

            // Several texts may share an Id, so every match is collected in list order; no match
            // gives an empty array, not null.
            foreach (CdrText text in cdrTexts)
            {
                tmp_text = (CdrText)text;
                if (tmp_text.Id == key)
                {
                    listText.Add(tmp_text);
                }
            }

            return listText.ToArray();
        }

        public CdrTextCollection()
        {
        }

        internal void AppendText(CdrText cdrText)
        {
            cdrTexts.Add(cdrText);
        }

        internal CdrTextBlock FindTextBox(int id)
        {
            CdrText tmp_text = null;

            foreach (CdrText text in cdrTexts)
            {
                tmp_text = (CdrText)text;
                // Texts with no block list are skipped. The first block whose Id matches is
                // returned, and null is returned if none matches.
                if (tmp_text.CdrTextBoxes != null)
                {
                    foreach (CdrTextBlock textBox in tmp_text.CdrTextBoxes)
                    {
                        if (textBox.Id == id)
                        {
                            return textBox;
                        }
                    }
                }
            }

            return null;
        }
    }
}
