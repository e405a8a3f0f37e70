/*
 * Holds a set of font settings and also records which of them were assigned. Each property setter
 * stores its value and then turns on a matching bit in the shared status vector. IsSet later reads
 * that vector, so a caller can tell a property that was explicitly set apart from one that only
 * holds its field default. Bits are only ever turned on, never cleared.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// SetFont属性获取
	/// </summary>
	[Serializable]
	public class GDFont
	{
		private Color color;
		private bool isBold;
		private bool isItalic;
		private bool isStrikeout;
		private bool isSubscript;
		private bool isSuperscript;
		private string name;

		private float size;

		/// <summary>
		/// Each bit records that one property's setter has run at least once. A new instance starts
		/// with every flag clear.
		/// </summary>
		private BitVector32 status = new BitVector32(0);

		/// <summary>
		/// Each mask is a distinct power of two, 1 &lt;&lt; n for n from 0 to 9. This lets IsSet
		/// rebuild a mask from a shift count.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int NameBit = 1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int SizeBit = 2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int BoldBit = 4;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int ItalicBit = 8;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int StrikeoutBit = 16;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int UnderlineBit = 32;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int ColorBit = 64;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int SubscriptBit = 128;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int SuperscriptBit = 256;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int ThemeColorBit = 512;

		private ThemeColor themeColor;
		private bool isUnderline;

		/// <summary>
		/// 设置字体颜色
		/// </summary>
		public Color Color
		{
			get =>
color;
			set
			{
				this.color = value;
				// The flag is raised whatever the value is, so assigning Color.Empty still counts
				// as set.
				this.status[ ColorBit ]=true;
			}
		}
		/// <summary>
		/// 是否加粗
		/// </summary>
		public bool IsBold
		{
			get =>
isBold;
			set
			{
				this.isBold = value;
				this.status[ BoldBit ]=true;
			}
		}
		/// <summary>
		/// 字体是否倾斜
		/// </summary>
		public bool IsItalic
		{
			get =>
isItalic;
			set
			{
				this.isItalic=value;
				this.status[ ItalicBit ]=true;
			}
		}
		/// <summary>
		/// 是否删除线
		/// </summary>
		public bool IsStrikeout
		{
			get =>
isStrikeout;
			set
			{
				this.isStrikeout = value;
				this.status[ StrikeoutBit ]=true;
			}
		}
		/// <summary>
		/// 是否下标
		/// </summary>
		public bool IsSubscript
		{
			get =>
isSubscript;
			set
			{
				this.isSubscript = value;
				this.status[ SubscriptBit ]=true;
			}
		}
		public bool IsSuperscript
		{
			get =>
isSuperscript;
			set
			{
				this.isSuperscript = value;
				this.status[ SuperscriptBit ]=true;
			}
		}
		public string Name
		{
			get =>
name;
			set
			{
				this.name=value;
				this.status[ NameBit ]=true;
			}
		}
		public float Size
		{
			get =>
size;
			set
			{
				this.size= value;
				this.status[ SizeBit ]=true;
			}
		}
		public ThemeColor ThemeColor
		{
			get =>
themeColor;
			set
			{
				this.themeColor = value;
				// ThemeColor has its own flag, separate from ColorBit, so both can be marked as
				// set on the same font.
				this.status[ ThemeColorBit ]=true;
			}
		}
		/// <summary>
		/// 是否添加下划线
		/// </summary>
		public bool IsUnderline
		{
			get =>
isUnderline;
			set
			{
				this.isUnderline = value;
				this.status[ UnderlineBit ]=true;
			}
		}
internal bool IsSet( FontAttribute attribute )

		{

			// The enum value is used as a shift count. For example, a value of 2 gives 1 << 2 = 4,
			// which is the bit that the IsBold setter turns on.
			return this.status[1<<(int)attribute];

		}
		/// <summary>
		/// Every field keeps its default value and every flag stays clear. IsSet therefore returns
		/// false for each attribute until its setter runs.
		/// </summary>
		public GDFont()
		{
		}
	}
}
