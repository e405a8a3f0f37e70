/*
 * Stores one glyph's text, position, scale, spacing and category, plus an optional transform and
 * offset. The full constructor takes every value from the caller. The short constructor starts
 * with an empty caption and component list and, for codes that begin with a pooled prefix, parses
 * the rest as a hexadecimal code point. Setting the transform or the offset discards the stored
 * Outline and Bounds.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Drawing.Text;
using System.IO.Compression;



    internal sealed class TextGlyph
    {
        internal PointF Origin;
        internal PointF Anchor;
        internal string Caption;
        private string name;
        internal PointF Offset = new PointF(0.0f, 0.0f);
        private string category;
        internal List<string> Components;
        internal string Language;
        internal float Scale;
        internal GraphicsPath Outline = (GraphicsPath)null;
        internal RectangleF Bounds = new RectangleF();
        internal float Spacing;
        internal int Codepoint = 0;
        internal Matrix Transform;

        /// <summary>
        /// Arguments go into differently named fields: angle to Scale, size to Spacing, fs to
        /// Codepoint, color to Language, fn to Caption, txt to name and uic to category.
        /// </summary>
        public TextGlyph(string txt, IList textRows, string color, string fn, PointF position, PointF translatePos, float angle, float size, int fs, string uic)
        {
            this.name = txt;
            this.Caption = fn;
            this.Origin = position;
            this.Anchor = translatePos;
            this.Scale = angle;
            this.Spacing = size;
            this.Codepoint = fs;
            this.category = uic;
            // textRows must be a List<string>: another IList type makes the cast throw, and null
            // makes the List constructor throw. The copy keeps later changes to the caller's list
            // out of Components.
            this.Components = new List<string>((List<string>)textRows);
            this.Language = color;
        }

        public TextGlyph(string ca, float f, string e)
        {
            this.name = ca;
            this.Caption = string.Empty;
            this.Components = new List<string>();
            this.Scale = f;
            // Replace removes every occurrence of both pooled strings, not only the leading
            // prefix. The remainder must be hexadecimal, so 41 becomes 65, and anything else makes
            // int.Parse throw. Codes without the prefix keep Codepoint at 0.
            if (ca.StartsWith(StringPool.Lookup(-188260907)))
                this.Codepoint = int.Parse(ca.Replace(StringPool.Lookup(-188260907), string.Empty).Replace(StringPool.Lookup(-187745842), string.Empty), System.Globalization.NumberStyles.AllowHexSpecifier);
            this.category = e;
        }

        public string GetCode()
        {
            return this.name;
        }

        public ArrayList GetComponents()
        {
            // Returns a new ArrayList on each call, so changes to it leave Components unchanged.
            return new ArrayList((ICollection)this.Components);
        }

        public string GetLanguage()
        {
            return this.Language;
        }

        public int GetCodepoint()
        {
            return this.Codepoint;
        }

        public Matrix GetTransform()
        {
            return this.Transform;
        }

        public void SetTransform(Matrix a)
        {
            this.Transform = a;
            // Outline is reset to null and Bounds to an empty rectangle, so nothing stored under
            // the previous transform remains.
            this.Outline = (GraphicsPath)null;
            this.Bounds = new RectangleF();
        }

        public PointF GetOffset()
        {
            return this.Offset;
        }

        public void SetOffset(PointF a)
        {
            // Copies the coordinates into the existing Offset, then clears Outline and Bounds the
            // same way SetTransform does.
            this.Offset.X = (float)a.X;
            this.Offset.Y = (float)a.Y;
            this.Outline = (GraphicsPath)null;
            this.Bounds = new RectangleF();
        }

        public string GetCaption()
        {
            return this.Caption;
        }

        public PointF GetOrigin()
        {
            return this.Origin;
        }

        public PointF GetAnchor()
        {
            return this.Anchor;
        }

        public float GetScale()
        {
            return this.Scale;
        }

        public float GetSpacing()
        {
            return this.Spacing;
        }

        public string GetName()
        {
            return this.name;
        }

        public void SetName(string value)
        {
            this.name = value;
        }

        public string GetCategory()
        {
            return this.category;
        }

        public void SetCategory(string value)
        {
            this.category = value;
        }
    }
