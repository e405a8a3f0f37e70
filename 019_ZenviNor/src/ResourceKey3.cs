/*
 * Key holding an owner, a version and a byte payload, with value equality. Equals requires the
 * exact same runtime type. SameAs then checks the base key, the owner via object.Equals, the
 * version and the payload bytes element by element. GetHashCode mixes the same parts.
 */
using System;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.System.Collections;
using ZenviNor.FileFormats.Jpg.Segments.JpegMarkers;
using ZenviNor.FileFormats.Wmf.Schema;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Dwg.Objects.DataTypes;
using ZenviNor.Internal.Ionic.Zlib;
using ZenviNor.FileFormats.Dwg.DwgObjects.ExtendedData;
using ZenviNor.CADApp;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.PngJpegMultilayer;
using ZenviNor.Extensions;
using Point = ZenviNor.NonSerializableTypes.Point;
using Pen = ZenviNor.Pen;
using ZenviNor.FileFormats.Cgm.Generators.ImageGenerator;


internal sealed class ResourceKey3 : KeyBase
{
	private GridBox owner;
	private uint version;
	private byte[] payload;

    internal GridBox GetOwner()
    {
        return owner;
    }

    internal void SetOwner(GridBox a)
    {
        owner = a;
    }

    internal uint GetVersion()
    {
        return version;
    }

    internal void SetVersion(uint a)
    {
        version = a;
    }

    internal byte[] GetPayload()
    {
        return payload;
    }

    internal void SetPayload(byte[] a)
    {
        payload = a;
    }

	/// <summary>
	/// Any failing step returns false, and two null owners count as equal through object.Equals.
	/// </summary>
	protected bool SameAs(ResourceKey3 a)
	{
		if (IsSameAs(a))
		{
			if (object.Equals(owner, a.owner))
			{
	            if (version == a.version)
	            {
	                return TextLayout2.ArraysEqual<byte>(payload, a.payload);
	            }
			}
        }
        return false;
    }

    public override bool Equals(Object a)
	{
        if (a == null)
		{
			return false;
		}
        if ((object)this == a)
		{
			return true;
		}
        // This exact type check means a different KeyBase subclass with the same base state is
        // never equal.
        if (a.GetType() != this.GetType())
        {
            return false;
        }

        return SameAs((ResourceKey3)a);

    }

	/// <summary>
	/// Each step multiplies the running hash by 397 and XORs in the next part, and a null owner
	/// contributes 0.
	/// </summary>
	public override int GetHashCode()
	{
        // The payload hash is computed from the array's contents, matching SameAs.
        return ((base.GetHashCode() * 397 ^ (owner != null ? owner.GetHashCode() : 0)) * 397 ^ version.GetHashCode()) * 397 ^ ArrayHelper.GetArrayHashCode(payload);
    }
}
