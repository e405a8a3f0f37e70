/*
 * Converts an imported shape that refers to an embedded part into either an OfficeMath node or an
 * OLE object. The constructor reads the attributes first, because they set partPath, then skips
 * the children and opens a reader on the part file built from that path. ConvertShape then
 * chooses: with no reader the shape goes to the generic qbs handler, a part with one specific dmot
 * value becomes OfficeMath, and anything else is packaged with the items under its path into an
 * OLE object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;
using ZenbeMex.Tables;

internal sealed class ShapeOleConverter
{
	private readonly ImportContext importContext;

	private readonly TokenReader3 reader;

	private string partPath;

	internal ShapeOleConverter(ImportContext context)
	{
		importContext = context;
		ReadAttributes();
		SkipChildren();
		string partName = string.Format(StringTable.cgza(1247343460), partPath, StringTable.cgza(1247343445));
		DocumentFile file = importContext.cziz().didt(partName);
		// When the part is absent or empty, aava() runs on the element reader and reader stays
		// null, which ConvertShape treats as the fallback case.
		if (file == null || file.IsEmpty())
		{
			importContext.czja().aava();
		}
		else
		{
			reader = new TokenReader3(file.GetStream());
		}
	}

	internal void ConvertShape(ImportContext context, CompositeNode parent, Shape shape)
	{
		if (reader == null)
		{
			shape.fett(ShapeType.OleObject);
			qbs.dnxo(context, parent, shape);
			return;
		}
		pvx part = FieldHelper.agsc(context, string.Format(StringTable.cgza(1247343419), partPath));
		if (part.dmot() == StringTable.cgza(1247343408))
		{
			InsertOfficeMath(parent);
		}
		else
		{
			ConvertToOleObject(context, parent, shape, part);
		}
	}

	private void ConvertToOleObject(ImportContext context, CompositeNode parent, Shape shape, pvx part)
	{
		// The shape is inserted through the context only when it is not already a direct child of
		// parent; deeper descendants are not searched.
		if (parent == null || !parent.GetChildNodes(NodeType.Any, isDeep: false).Contains(shape))
		{
			context.czir(parent, shape);
		}
		shape.fett(ShapeType.OleObject);
		pej package = BuildPackage(context, part.dmot(), part.dmow());
		MemoryStream memoryStream = new MemoryStream();
		package.didt(memoryStream, part.dmot());
		string progId = duz.avdi(part.dmot());
		shape.OleFormat.ProgId = progId;
		shape.OleFormat.felc(new FieldFormat(CheckStateConverter.cmjc(progId, memoryStream, true)));
	}

	private pej BuildPackage(ImportContext context, string contentType, string rootName)
	{
		pej package = new pej();
		string fileName = StringTable.cgza(1247346345);
		DocumentFile relationshipsFile = new DocumentFile(fileName);
		IWriter writer = new IWriter(relationshipsFile, true);
		writer.ensb(rootName);
		writer.eycm(StringTable.cgza(1247762553), new object[4]
		{
			StringTable.cgza(1247762535),
			contentType,
			StringTable.cgza(1247762509),
			StringTable.cgza(1247108831)
		});
		string prefix = string.Format(StringTable.cgza(1247343419), partPath);
		foreach (pvx item in context.czka())
		{
			string itemPath = item.dmou();
			// Items outside the part's path prefix, and items ending in one fixed suffix, are left
			// out; the relative path is whatever follows the prefix.
			if (itemPath.EndsWith(StringTable.cgza(1247343367), StringComparison.Ordinal) || !itemPath.StartsWith(prefix, StringComparison.Ordinal))
			{
				continue;
			}
			string relativePath = itemPath.Remove(0, prefix.Length);
			// A remainder that is empty or only slashes is skipped; otherwise the entry is written
			// even when no source file is found, but only files that are found get copied into the
			// package.
			if (TextUtilities.HasContent(relativePath.Trim('/')))
			{
				DocumentFile source = context.cziz().didt()[string.Format(StringTable.cgza(1247210197), itemPath)];
				if (source != null)
				{
					package.didt().cqvv(new DocumentFile(relativePath, source.GetStream()));
				}
				writer.eycm(StringTable.cgza(1247762553), new object[4]
				{
					StringTable.cgza(1247762535),
					item.dmot(),
					StringTable.cgza(1247762509),
					relativePath
				});
			}
		}
		// The relationships file joins the package only after brdm is called on its writer, once
		// every entry has been written.
		writer.brdm();
		package.didt().cqvv(relationshipsFile);
		return package;
	}

	private void InsertOfficeMath(CompositeNode parent)
	{
		if (reader != null)
		{
			OfficeMath officeMath = new OfficeMath(importContext.cziy(), new OfficeMathParagraphFilter());
			officeMath.AppendChild(MathMlImporter.FromReader(reader, importContext.cziy(), importContext.czkk().WarningCallback));
			parent.AppendChild(officeMath);
		}
	}

	private void ReadAttributes()
	{
		TokenReader3 attributeReader = importContext.czja();
		while (attributeReader.aavb())
		{
			string name = attributeReader.aavj();
			if (name == StringTable.cgza(1247103682))
			{
				// partPath keeps the attribute value with two fixed substrings removed and outer
				// slashes trimmed; the part file name and every package path are built from it.
				partPath = attributeReader.aavm().Replace(StringTable.cgza(1247343307), string.Empty).Replace(StringTable.cgza(1247798650), string.Empty)
					.Trim('/');
			}
			else if (name == StringTable.cgza(1247343348) || name == StringTable.cgza(1247751105) || name == StringTable.cgza(1247211131) || name == StringTable.cgza(1247136171) || name == StringTable.cgza(1247139446))
			{
				importContext.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247343281));
			}
			else
			{
				importContext.czir(StringTable.cgza(1247343281), attributeReader.aavj());
			}
		}
	}

	private void SkipChildren()
	{
		TokenReader3 childReader = importContext.czja();
		// Two named child elements raise a DataLoss warning; every other child is passed to aauy.
		while (childReader.aaux(StringTable.cgza(1247103741)))
		{
			if (childReader.aavj() == StringTable.cgza(1247680710) || childReader.aavj() == StringTable.cgza(1247655264))
			{
				importContext.czir(WarningType.DataLoss, true, StringTable.cgza(1247343281));
			}
			else
			{
				childReader.aauy();
			}
		}
	}
}
