/*
 * Models the CSS list-style-image property value: none, an image, or a CSS-wide keyword. The state
 * is a kind byte plus an image reference. It serializes as "list-style-image: value; " and
 * compares by kind and image identity.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class ListStyleImage : IVersionedItem, ITextSerializer, IEquatable<ListStyleImage>, IEquatable<IVersionedItem>
{
	public const string Name = "list-style-image";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IDrawingPage image;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ListStyleImage Inherit = new ListStyleImage((byte)2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ListStyleImage Initial = new ListStyleImage((byte)3);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ListStyleImage Unset = new ListStyleImage((byte)4);

	private ListStyleImage(byte kind)
	{
		this.kind = kind;
	}

	/// <summary>
	/// A null image yields kind 0, so FromUrl(null) equals CreateNone().
	/// </summary>
	private ListStyleImage(IDrawingPage image)
	{
		if (image == null)
		{
			kind = 0;
			return;
		}
		kind = 1;
		this.image = image;
	}

	public string Version()
	{
		return Name;
	}

	public bool IsDeprecated()
	{
		return true;
	}

	public ValueKind Origin()
	{
		return ValueKind.Default;
	}

	/// <summary>
	/// True only for none.
	/// </summary>
	public bool HashKey()
	{
		return kind == 0;
	}

	/// <summary>
	/// True only for kinds 2 to 4, the keyword values.
	/// </summary>
	public bool IsStable()
	{
		if (kind < 2)
		{
			return false;
		}
		return kind <= 4;
	}

	/// <summary>
	/// For keyword kinds this returns the image field, which their constructor leaves null.
	/// </summary>
	public IDrawingPage Url()
	{
		if (kind != 0)
		{
			return image;
		}
		return null;
	}

	public void SetUrl(IDrawingPage value)
	{
		if (value == null)
		{
			kind = 0;
			image = null;
			return;
		}
		kind = 1;
		image = value;
	}

	/// <summary>
	/// Kind 1 quotes FullFileName with double quotes. A kind outside 0 to 4 throws.
	/// </summary>
	public string Revision()
	{
		switch (kind)
		{
		default:
			break;
		case 0:
			return "none";
		case 2:
			return "inherit";
		case 3:
			return "initial";
		case 4:
			return "unset";
		case 1:
			return string.Format("url(\"{0}\")", image.FullFileName());
		}
		throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
	}

	public string __n8d0bb5cffad157a9be152011(FormatOptions options)
	{
		StringBuilder sb = new StringBuilder();
		using (StringWriter sw = new StringWriter(sb))
		{
			__n8d0bb5cffad157a9be152011(options, sw);
		}
		return sb.ToString();
	}

	/// <summary>
	/// If bisp() is true, output is indented with a tab and followed by a newline. Example:
	/// "\tlist-style-image: none; " plus newline. Images use the quote character from biso() and
	/// the text from bism(), not FullFileName.
	/// </summary>
	public void __n8d0bb5cffad157a9be152011(FormatOptions options, TextWriter writer)
	{
		if (options.bisp())
		{
			writer.Write('\t');
		}
		writer.Write(Name);
		writer.Write(": ");
		if (HashKey() || IsStable())
		{
			writer.Write(Revision());
			writer.Write("; ");
			if (options.bisp())
			{
				writer.WriteLine();
			}
			return;
		}
		writer.Write("url(");
		writer.Write((char)options.biso());
		string url = options.bism().__nb8d03a45a9dc2c9844bddf4a(image);
		writer.Write(url);
		writer.Write((char)options.biso());
		writer.Write(")");
		writer.Write("; ");
		if (options.bisp())
		{
			writer.WriteLine();
		}
	}

	/// <summary>
	/// Images compare by reference, so two values for equal but distinct pages are not equal.
	/// </summary>
	private static bool AreEqual(ListStyleImage left, ListStyleImage right)
	{
		if ((object)left == (object)right)
		{
			return true;
		}
		if ((object)right == null)
		{
			return false;
		}
		if ((object)left == null)
		{
			return false;
		}
		return left.kind == right.kind && (object)left.image == (object)right.image;
	}

	public bool Equals(ListStyleImage other)
	{
		return AreEqual(this, other);
	}

	/// <summary>
	/// Routes through Equals(object), so any other IVersionedItem type compares as false.
	/// </summary>
	bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		return AreEqual(this, obj as ListStyleImage);
	}

	/// <summary>
	/// Uses the identity hash of image to match the reference comparison.
	/// RuntimeHelpers.GetHashCode(null) is 0, so none hashes to 0 and inherit to 794.
	/// </summary>
	public override int GetHashCode()
	{
		return (kind * 397) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(image);
	}

	public static bool operator ==(ListStyleImage left, ListStyleImage right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(ListStyleImage left, ListStyleImage right)
	{
		return !AreEqual(left, right);
	}

	/// <summary>
	/// Returns a new instance on each call. All such instances compare equal.
	/// </summary>
	public static ListStyleImage CreateNone()
	{
		return new ListStyleImage((byte)0);
	}

	public static ListStyleImage FromUrl(IDrawingPage image)
	{
		return new ListStyleImage(image);
	}
}
