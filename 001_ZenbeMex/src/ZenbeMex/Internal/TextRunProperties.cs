using System;
using System.Text;
using System.Runtime.InteropServices;

#if !NETSTANDARD2_0
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
#endif

using ZenbeMex.Fonts;
using ZenbeMex.Shaping;
using ZenbeMex.Shaping.HarfBuzz;
using ZenbeMex.Internal;
using ZenbeMex.Rendering;

namespace ZenbeMex.Internal
{
    internal sealed class TextRunProperties
    {
        public TextRunProperties()
        {
        }

        public string GetTitle()
        {
            return this.title;
        }

        public void SetTitle(string value)
        {
            this.title = value;
        }

        public string GetSubtitle()
        {
            return this.subtitle;
        }

        public void SetSubtitle(string value)
        {
            this.subtitle = value;
        }

        public string GetCategory()
        {
            return this.category;
        }

        public void SetCategory(string value)
        {
            this.category = value;
        }

        public string GetTag()
        {
            return this.tag;
        }

        public void SetTag(string value)
        {
            this.tag = value;
        }

        public string GetDescription()
        {
            return this.description;
        }

        public void SetDescription(string value)
        {
            this.description = value;
        }

        /// <summary>
        ///Gets the name given by the owner's name provider, or a generated fallback name.
        /// </summary>
        public string GetDisplayName()
        {
            if (this.GetOwner() == null)
                return null;

            INameProvider provider = this.GetOwner().GetResource() as INameProvider;

            if (provider == null)
                return this.BuildFallbackName();

            return provider.GetName();
        }

        public CharacterMap GetGlyphs()
        {
            return this.glyphs;
        }

        public void SetGlyphs(CharacterMap value)
        {
            this.glyphs = value;
        }

        /// <summary>
        ///Gets or sets the style information (bold, italic) applied to text.
        /// </summary>
        public FontStyle GetStyle()
        {
            return this.style;
        }

        public void SetStyle(FontStyle value)
        {
            this.style = value;
        }

        /// <summary>
        ///Returns true if the text is bold.
        /// </summary>
        public bool IsBold()
        {
            return (this.GetStyle() & FontStyle.Bold) != 0;
        }

        /// <summary>
        ///Returns true if the text is italic.
        /// </summary>
        public bool IsItalic()
        {
            return (this.GetStyle() & FontStyle.Italic) != 0;
        }

        public int GetOrdinal()
        {
            return this.ordinal;
        }

        public void SetOrdinal(int value)
        {
            this.ordinal = value;
        }

        public int GetWidth()
        {
            return this.width;
        }

        public void SetWidth(int value)
        {
            this.width = value;
        }

        public int GetMarginStart()
        {
            return this.GetTertiaryBorder().GetStart();
        }

        public int GetMarginEnd()
        {
            return this.GetTertiaryBorder().GetEnd();
        }

        public int GetMarginTotal()
        {
            return this.GetMarginStart() + this.GetMarginEnd();
        }

        public int GetMarginBase()
        {
            return this.GetTertiaryBorder().GetBase();
        }

        public int GetLeft()
        {
            return this.left;
        }

        public void SetLeft(int value)
        {
            this.left = value;
        }

        public int GetTop()
        {
            return this.top;
        }

        public void SetTop(int value)
        {
            this.top = value;
        }

        public int GetRight()
        {
            return this.right;
        }

        public void SetRight(int value)
        {
            this.right = value;
        }

        public int GetBottom()
        {
            return this.bottom;
        }

        public void SetBottom(int value)
        {
            this.bottom = value;
        }

        public int GetOffset()
        {
            return this.offset;
        }

        public void SetOffset(int value)
        {
            this.offset = value;
        }

        public int GetAscent()
        {
            return this.ascent;
        }

        public void SetAscent(int value)
        {
            this.ascent = value;
        }

        public int GetDescent()
        {
            return this.descent;
        }

        public void SetDescent(int value)
        {
            this.descent = value;
        }

        public int GetLeading()
        {
            return this.leading;
        }

        public void SetLeading(int value)
        {
            this.leading = value;
        }

        public int GetBaseline()
        {
            return this.baseline;
        }

        public void SetBaseline(int value)
        {
            this.baseline = value;
        }

        public int GetSpacing()
        {
            return this.spacing;
        }

        public void SetSpacing(int value)
        {
            this.spacing = value;
        }

        public int GetKerning()
        {
            return this.kerning;
        }

        public void SetKerning(int value)
        {
            this.kerning = value;
        }

        public int GetMargin()
        {
            return this.margin;
        }

        public void SetMargin(int value)
        {
            this.margin = value;
        }

        public int GetPadding()
        {
            return this.padding;
        }

        public void SetPadding(int value)
        {
            this.padding = value;
        }

        public float GetScale()
        {
            return this.scale;
        }

        public void SetScale(float value)
        {
            this.scale = value;
        }

        internal int GetAdvance(int codePoint)
        {
            return this.GetGlyphs().GetMetrics(codePoint).GetAdvance();
        }

        internal int GetHeight(int codePoint)
        {
            return this.GetGlyphs().GetMetrics(codePoint).GetHeight();
        }

        public int GetHalfWidth()
        {
            return this.GetWidth() / 2;
        }

        public float ConvertUnits(float value, float ldb)
        {
            float num = (float)this.GetWidth() / ldb;
            return value / num;
        }

        public int ConvertUnitsRounded(float value, float ldb)
        {
            float num = (float)this.GetWidth() / ldb;
            return MathUtil.RoundToInt(value * num);
        }

        public bool HasSpecialLayout()
        {
            return this.GetLayout().GetKind() == LayoutKind3.Special;
        }

        public LayoutInfo GetLayout()
        {
            return this.layout;
        }

        public void SetLayout(LayoutInfo value)
        {
            this.layout = value;
        }

        public bool GetVisible()
        {
            return this.visible;
        }

        public void SetVisible(bool value)
        {
            this.visible = value;
        }

        internal bool GetHidden()
        {
            return this.hidden;
        }

        internal void SetHidden(bool value)
        {
            this.hidden = value;
        }

        internal IndexedList<int> GetBreaks()
        {
            return this.breaks;
        }

        internal void SetBreaks(IndexedList<int> value)
        {
            this.breaks = value;
        }

        public IEmbeddedResource GetOwnerNode()
        {
            return this.GetOwner().GetResource();
        }

        public BaseElement GetOwner()
        {
            return this.owner;
        }

        public void SetOwner(BaseElement value)
        {
            this.owner = value;
        }

        public bool GetSelected()
        {
            return this.selected;
        }

        public void SetSelected(bool value)
        {
            this.selected = value;
        }

        public bool GetLocked()
        {
            return this.locked;
        }

        public void SetLocked(bool value)
        {
            this.locked = value;
        }

        public bool GetEditable()
        {
            return this.editable;
        }

        public void SetEditable(bool value)
        {
            this.editable = value;
        }

        public bool GetReadOnly()
        {
            return this.readOnly;
        }

        public void SetReadOnly(bool value)
        {
            this.readOnly = value;
        }

        public bool GetDirty()
        {
            return this.dirty;
        }

        public void SetDirty(bool value)
        {
            this.dirty = value;
        }

        internal bool HasOwnerFlag()
        {
            return this.GetOwner().IsEmbeddedOwner();
        }

        public int GetOwnerIndex()
        {
            if (!this.GetOwner().IsEmbeddedOwner())
                return 0;

            return ((EmbeddedOwner)this.GetOwner()).GetIndex();
        }

        /// <summary>
        ///Gets a cached key joined from the category, the title and the style.
        /// </summary>
        public string GetKey()
        {
            if (!StringHelper.IsNotEmpty(this.key))
            {
                this.key = JoinWithDashes(new string[]
                {
                this.GetCategory(),
                this.GetTitle(),
                FormatHelper.FormatIntCurrent((int)this.GetStyle())
                });
            }
            return this.key;
        }

        public bool GetCollapsed()
        {
            return this.collapsed;
        }

        public void SetCollapsed(bool value)
        {
            this.collapsed = value;
        }

        public bool GetExpanded()
        {
            return this.expanded;
        }

        public void SetExpanded(bool value)
        {
            this.expanded = value;
        }

        public bool GetPinned()
        {
            return this.pinned;
        }

        public void SetPinned(bool value)
        {
            this.pinned = value;
        }

        public bool IsEmbedded()
        {
            return this.GetOwnerNode().IsEmbedded;
        }

        public BorderStyle GetPrimaryBorder()
        {
            return this.primaryBorder;
        }

        public void SetPrimaryBorder(BorderStyle value)
        {
            this.primaryBorder = value;
        }

        public BorderStyle GetSecondaryBorder()
        {
            return this.secondaryBorder;
        }

        public void SetSecondaryBorder(BorderStyle value)
        {
            this.secondaryBorder = value;
        }

        public BorderStyle GetTertiaryBorder()
        {
            return this.tertiaryBorder;
        }

        public void SetTertiaryBorder(BorderStyle value)
        {
            this.tertiaryBorder = value;
        }

        public bool GetFrozen()
        {
            return this.frozen;
        }

        public void SetFrozen(bool value)
        {
            this.frozen = value;
        }

        public FontDefault GetRenderer()
        {
            return this.renderer;
        }

        public void SetRenderer(FontDefault value)
        {
            this.renderer = value;
        }

        public ValueProvider2 GetProvider()
        {
            return this.provider;
        }

        public void SetProvider(ValueProvider2 value)
        {
            this.provider = value;
        }

        public short GetLevel()
        {
            return this.level;
        }

        public void SetLevel(short value)
        {
            this.level = value;
        }

        public short GetOrder()
        {
            return this.order;
        }

        public void SetOrder(short value)
        {
            this.order = value;
        }

        public bool GetAligned()
        {
            return this.aligned;
        }

        public void SetAligned(bool value)
        {
            this.aligned = value;
        }

        public FontInfo2 GetSource()
        {
            return this.source;
        }

        public void SetSource(FontInfo2 value)
        {
            this.source = value;
        }

        /// <summary>
        ///Returns a string in which each code point is replaced by its mapping, if there is one.
        /// </summary>
        public string ApplyCharacterMapping(string text)
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (int codePoint in new CodePointEnumerable(text))
            {
                CharMapping mapping = !this.GetGlyphs().IsExcluded(codePoint, false) ? this.GetGlyphs().GetMapping(codePoint) : null;
                int num = mapping != null ? mapping.GetCodePoint() : codePoint;
                CharAppender.AppendCodePoint(stringBuilder, num);
            }

            return stringBuilder.ToString();
        }

        private string BuildFallbackName()
        {
            byte[] array = new byte[16];
            ArrayHelper.WriteInt32(this.GetTitle().GetHashCode(), array, 0);
            ArrayHelper.WriteInt32((int)this.GetStyle(), array, 4);
            ArrayHelper.WriteInt32(this.GetCategory().GetHashCode(), array, 8);
            Guid guid = new Guid(array);
            string text = guid.ToString("N");
            string str = this.IsItalic() ? "_Bold_Italic" : "_Bold";
            return string.Format("{0}{1}_fb", text, str);
        }

        public Builder CreateWriter(bool sfntTables, bool postTable, bool forBatch)
        {
            if (sfntTables)
                return new ShapeRenderer3(this);

            if (this.GetVisible())
                return new StreamTextSerializer(this, postTable);

            return new DefaultBuilder(this, forBatch);
        }

        public Builder CreateBuilder(bool postTable)
        {
            return this.CreateWriter(postTable, false, false);
        }

        public Builder CreateAlternateBuilder(bool variationsTableRequired)
        {
            if (this.GetVisible())
                return new StreamTextSerializer(this, false);
            else
                return new StreamExportWriter(this, variationsTableRequired);
        }

        public static string JoinWithDashes(string[] parts)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < parts.Length; i++)
            {
                stringBuilder.Append(parts[i]);
                if (i < parts.Length - 1)
                {
                    stringBuilder.Append('-');
                }
            }
            return stringBuilder.ToString();
        }

        public static string JoinPair(string s1, string s2)
        {
            return s1 + "-" + s2;
        }

        internal bool TestFlag(int flag)
        {
            return this.GetRenderer().Contains(flag);
        }

        private string title;

        private string subtitle;

        private string category;

        private string tag;

        private string description;

        private CharacterMap glyphs;

        private FontStyle style;

        private int ordinal;

        private int width;

        private int left;

        private int top;

        private int right;

        private int bottom;

        private int offset;

        private int ascent;

        private int descent;

        private int leading;

        private int baseline;

        private int spacing;

        private int kerning;

        private int margin;

        private int padding;

        private float scale;

        private LayoutInfo layout;

        private bool visible;

        private bool hidden;

        private IndexedList<int> breaks;

        private BaseElement owner;

        private bool selected;

        private bool locked;

        private bool editable;

        private bool readOnly;

        private bool dirty;

        private bool collapsed;

        private bool expanded;

        private bool pinned;

        private BorderStyle primaryBorder;

        private BorderStyle secondaryBorder;

        private BorderStyle tertiaryBorder;

        private bool frozen;

        private FontDefault renderer;

        private ValueProvider2 provider;

        private short level;

        private short order;

        private bool aligned;

        private FontInfo2 source;

        /// <summary>
        ///Cache for the <see cref="ZenbeMex.Internal.TextRunProperties.GetKey"/> method.
        /// </summary>
        private string key;
    }
}
