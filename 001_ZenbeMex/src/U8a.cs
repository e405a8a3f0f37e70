/*
 * Holds what a WordML 2003 save shares: the document, its save options cast to
 * WordML2003SaveOptions, the packer and a style map over the document's styles. i() lazily packs
 * every entry of document.f into one in-memory HO package, with each part compressed with
 * ZStandard.
 */
using ZenbeMex;
using ZenbeMex.Saving;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class U8a
{
	private readonly mbb document;

	private readonly T8a packer;

	private readonly CYa styleMap;

	private MemoryStream partsStream;

	internal U8a(mbb document, T8a packer)
	{
		this.document = document;
		this.packer = packer;
		this.styleMap = new CYa(this.document.a.Styles);
	}

	internal Document e()
	{
		return this.document.a;
	}

	internal WordML2003SaveOptions f()
	{
		return (WordML2003SaveOptions)this.document.d;
	}

	internal T8a g()
	{
		return this.packer;
	}

	internal string h(int i)
	{
		return this.styleMap.h(i);
	}

	internal MemoryStream i()
	{
		if (this.partsStream == null)
		{
			this.PackParts();
		}
		return this.partsStream;
	}

	private void PackParts()
	{
		HO packager = new HO(Guid.Empty);
		foreach (KeyValuePair<string, object> keyValuePair in this.document.f)
		{
			string id = keyValuePair.Key;
			JO part = (JO)keyValuePair.Value;
			packager.z().c(id, U8a.CreatePartStream(part));
		}
		// With no parts, partsStream stays null, so i() returns null and repeats the packing on
		// later calls.
		if (packager.z().Count > 0)
		{
			this.partsStream = new MemoryStream();
			packager.k(this.partsStream);
		}
	}

	private static MemoryStream CreatePartStream(JO part)
	{
		HO pkg = new HO(part);
		MemoryStream ms = new MemoryStream();
		pkg.k(ms);
		// Rewinds so the compressor reads from the start; the uncompressed length is written first
		// as a prefix.
		ms.Position = 0L;
		MemoryStream xmlStream = new MemoryStream();
		lo.l((uint)ms.Length, xmlStream);
		yg.f(ms, xmlStream, wg.ZStandard);
		return xmlStream;
	}
}
