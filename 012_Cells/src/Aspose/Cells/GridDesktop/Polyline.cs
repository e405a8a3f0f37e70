/*
 * Holds three 16-bit fields and a lazily created list of Rgb16Color entries. EnsureEntries creates
 * the list on first use, so GetEntries can return null before that. The two-value constructor adds
 * one colour, and Copy appends copies of another instance's colours.
 */
using System;

namespace Aspose.Cells.GridDesktop
{
	sealed class Polyline
	{
		internal ushort Flags;
		internal ushort Id;
		internal ushort Group;
		private Requirement entries;
		internal Polyline(int id)
		{
			// Id is truncated to 16 bits, so 70000 is stored as 4464.
			Id = (ushort) id;
			Flags = 0;
			Group = 65535;
		}
		internal Polyline(int red, int green)
		{
			Id = 65535;
			Group = 65535;
			Rgb16Color color = new Rgb16Color();
			color.Red = (ushort) red;
			color.Green = (ushort) green;
			this.EnsureEntries().cbaj(color);
		}
		internal Requirement GetEntries()
		{
			return entries;
		}
		internal Requirement EnsureEntries()
		{
			if (entries == null)
			{
				entries = new Requirement();
			}
			return entries;
		}
		internal void Copy(Polyline source)
		{
			Flags = source.Flags;
			Id = source.Id;
			Group = source.Group;
			// Copied colours are appended to any already present rather than replacing them, and a
			// source without a list gets an empty one created.
			for (int count = source.EnsureEntries().Count, i = 0; i < count; i++)
			{
				Rgb16Color color = new Rgb16Color();
				color.CopyFrom(source.EnsureEntries()[i]);
				this.EnsureEntries().cbaj(color);
			}
		}
	}
}
