/*
 * Base for entries that pair an RGa value with a flag under a subclass-supplied name; c appends
 * the name, a colon, the value's text and, when the flag is set, a fixed suffix.
 */
using System.Text;

internal abstract class UIa
{
	private readonly RGa value;

	private readonly bool flag;

	internal abstract string UIa1RIe();

	protected UIa(RGa value, bool flag)
	{
		this.value = value;
		this.flag = flag;
	}

	internal void c(StringBuilder builder)
	{
		builder.Append(this.UIa1RIe());
		builder.Append(':');
		this.value.RGa1RIk(builder);
		if (this.flag)
		{
			builder.Append(iEb.i(-612475719));
		}
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		return obj.GetType() == this.GetType() && this.d((UIa)obj);
	}

	protected bool d(UIa other)
	{
		if (other == null)
		{
			return false;
		}
		return this.flag == other.flag && this.value.e(other.value);
	}

	public override int GetHashCode()
	{
		// The type is left out of the hash, so different subclasses may collide, but Equals still
		// tells them apart by type.
		return this.flag.GetHashCode() * 397 ^ this.value.GetHashCode();
	}

	internal RGa f()
	{
		return this.value;
	}

	internal bool g()
	{
		return this.flag;
	}

	internal bool h(oMa keyword)
	{
		return this.f().d() == 1 && this.f().q().Zc() == keyword;
	}
}
