using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Cgm;
using ZenviNor.FileFormats.Cgm.Classes;
using ZenviNor.FileFormats.Cgm.Commands;

/// <summary>
/// Collects metafile commands in order and writes them out in one pass; the order of calls is the
/// order in the output.
/// </summary>
internal sealed class CgmWriter
{
	/// <summary>
	/// The cgm file.
	/// </summary>
	private readonly CgmFile _cgmFile;

	/// <summary>
	/// The width.
	/// </summary>
	private int _width;

	/// <summary>
	/// The height.
	/// </summary>
	private int _height;

	/// <summary>
	/// Initializes a new instance of the <see cref="CgmWriter"/> class.
	/// </summary>
	/// <param name="flag">Flag to init binaryFile or clearText.</param>
	/// <param name="name">Name of the image.</param>
	/// <param name="version">Version of the image.</param>
	internal CgmWriter(CgmFileFormat flag, string name = null, int version = 1)
	{
		// Any format other than binary produces a clear text metafile.
		if (flag == CgmFileFormat.Binary)
		{
			_cgmFile = new CgmFile();
		}
		else
		{
			_cgmFile = new ClearTextCgmFile();
		}

		// The begin command is added only when a name is given; the version command always
		// follows, so it comes first when no name is given.
		if (name != null)
		{
			AddCommand(new BeginMetafile(_cgmFile, name));
		}

		AddCommand(new MetafileVersion(_cgmFile, version));
	}

	/// <summary>
	/// Metafile description.
	/// </summary>
	/// <param name="description">Description text.</param>
	internal void AddMetafileDescription(string description)
	{
		AddCommand(new MetafileDescription(_cgmFile, description));
	}

	/// <summary>
	/// Metafile elements list.
	/// </summary>
	/// <param name="elementList">Element list text.</param>
	internal void AddElementList(string elementList)
	{
		AddCommand(new MetafileElementList(_cgmFile, elementList));
	}

	/// <summary>
	/// Font list.
	/// </summary>
	/// <param name="fonts">Fonts.</param>
	internal void AddFontList(string[] fonts)
	{
		AddCommand(new FontList(_cgmFile, fonts));
	}

	/// <summary>
	/// Character set list.
	/// </summary>
	/// <param name="sets">Character sets.</param>
	internal void AddCharacterSets(KeyValuePair<CharacterSetList.Type, string>[] sets)
	{
		AddCommand(new CharacterSetList(_cgmFile, sets));
	}

	/// <summary>
	/// Vdc type.
	/// </summary>
	/// <param name="type">Type.</param>
	internal void AddVdcType(VdcType.Type type)
	{
		AddCommand(new VdcType(_cgmFile, type));
	}

	/// <summary>
	/// End of metafile.
	/// </summary>
	internal void AddEndMetafile()
	{
		AddCommand(new EndMetafile(_cgmFile));
	}

	/// <summary>
	/// Gets the width.
	/// </summary>
	/// <returns>The width.</returns>
	private int GetWidth()
	{
		return _width;
	}

	/// <summary>
	/// Sets the width.
	/// </summary>
	/// <param name="value">The value.</param>
	private void SetWidth(int value)
	{
		_width = value;
	}

	/// <summary>
	/// Gets the height.
	/// </summary>
	/// <returns>The height.</returns>
	private int GetHeight()
	{
		return _height;
	}

	/// <summary>
	/// Sets the height.
	/// </summary>
	/// <param name="value">The value.</param>
	private void SetHeight(int value)
	{
		_height = value;
	}

	/// <summary>
	/// Picture size.
	/// </summary>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	internal void SetCurrentPosition(int width, int height)
	{
		// Only records the size in this writer; no command is added and nothing is written to the
		// metafile.
		SetWidth(width);
		SetHeight(height);
	}

	/// <summary>
	/// Polyline.
	/// </summary>
	/// <param name="points">Points.</param>
	internal void AddPolyline(CgmPoint[] points)
	{
		AddCommand(new Polyline(_cgmFile, points));
	}

	/// <summary>
	/// End picture.
	/// </summary>
	internal void AddEndPicture()
	{
		AddCommand(new EndPicture(_cgmFile));
	}

	/// <summary>
	/// Adds command.
	/// </summary>
	/// <param name="command">Command.</param>
	internal void AddCommand(Command command)
	{
		_cgmFile.Commands.Add(command);
	}

	/// <summary>
	/// Writes the image to the stream.
	/// </summary>
	/// <param name="oSteam">The o stream.</param>
	internal void WriteTo(Stream oSteam)
	{
		_cgmFile.WriteTo(oSteam);
	}

	/// <summary>
	/// Gets the bytes of the resulting image.
	/// </summary>
	/// <returns>The bytes of the image.</returns>
	internal byte[] ToArray()
	{
		// The clear text check must come first, since both branches would otherwise pick the base
		// type's path; clear text output writes just the commands.
		if (_cgmFile is ClearTextCgmFile bfr)
		{
			using (MemoryStream s = new MemoryStream())
			{
				bfr.WriteCommands(s);
				return s.ToArray();
			}
		}

		if (_cgmFile is CgmFile t)
		{
			var stream = new MemoryStream();
			t.WriteTo(stream);
			return stream.ToArray();
		}

		// Reached only if the file is neither of the two types created in the constructor.
		throw new InvalidOperationException(ResourceStrings2.GetString(-923288048));
	}
}
