/*
 * Saves a GarmenixNode tree to a file or a stream and loads one back. Every Save overload ends in
 * the three-argument one, which checks its arguments, wraps the stream in a LazyStreamReader with
 * the loaded flag and hands the node to its view. The path overloads own and dispose their
 * FileStream, and saving to a path overwrites an existing file.
 */
using System;
using System.IO;
using Aspose.Rendering;

internal sealed class GarmenixNodeSerializer
{
public GarmenixNodeSerializer()
	{
	}

public void Save(string path, GarmenixNode node)
	{
		using (FileStream outputStream = new FileStream(path, FileMode.Create))
		{
			Save(outputStream, node);
		}
	}

public void Save(Stream stream, GarmenixNode node)
	{
		Save(stream, node, loaded: false);
	}

public void Save(Stream stream, GarmenixNode node, bool loaded)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522564187));
		}
		if (node == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522564172));
		}
		LazyStreamReader reader = new LazyStreamReader(stream);
		reader.SetLoaded(loaded);
		reader.CreateView().dbsg(node);
	}

public GarmenixNode Load(string path)
	{
		using (FileStream input = File.OpenRead(path))
		{
			return Load(input);
		}
	}

public GarmenixNode Load(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522564145));
		}
		XmlNodeBuilder builder = new XmlNodeBuilder(new GarmenixNodeReader());
		nei parser = new nei();
		// The builder must be attached before parsing starts; the result is whatever node the
		// builder holds afterwards.
		parser.djmu(builder);
		parser.djmv(stream);
		return builder.GetCurrentNode();
	}
}
