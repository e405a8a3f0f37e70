/*
 * Holds mutable encoder settings as pairs of same-named methods: the no-argument form returns a
 * value and the one-argument form replaces it. No setter validates or copies its argument, so
 * arrays, dictionaries and objects passed in stay shared with the caller. The constructor sets
 * nothing, so every field starts at zero, false or null until its setter is called.
 */
using System.Collections.Generic;

internal sealed class EncoderState
{
	private int width;

	private int height;

	private ColorSpace3 frame;

	private Dispatcher profile;

	private Interval start;

	private Interval end;

	private Metadata info;

	private ImageFileDirectory palette;

	private ColorSpace quantizer;

	private string label;

	private byte[] payload;

	/// <summary>
	/// Maps each marker code to a list of ints. It is null until Sections(value) is called, so
	/// readers must handle a missing map.
	/// </summary>
	private Dictionary<MarkerCode, List<int>> sections;

	private bool enabled;

	private int level;

	public EncoderState()
	{
	}

	public int Width()
	{
		return width;
	}

	public void Width(int value)
	{
		width = value;
	}

	public int Height()
	{
		return height;
	}

	public void Height(int value)
	{
		height = value;
	}

	public ColorSpace3 Frame()
	{
		return frame;
	}

	public void Frame(ColorSpace3 value)
	{
		frame = value;
	}

	public Dispatcher Profile()
	{
		return profile;
	}

	public void Profile(Dispatcher value)
	{
		profile = value;
	}

	public Interval Start()
	{
		return start;
	}

	public void Start(Interval value)
	{
		start = value;
	}

	public Interval End()
	{
		return end;
	}

	public void End(Interval value)
	{
		end = value;
	}

	public Metadata Info()
	{
		return info;
	}

	public void Info(Metadata value)
	{
		info = value;
	}

	public ImageFileDirectory Palette()
	{
		return palette;
	}

	public void Palette(ImageFileDirectory value)
	{
		palette = value;
	}

	public ColorSpace Quantizer()
	{
		return quantizer;
	}

	public void Quantizer(ColorSpace value)
	{
		quantizer = value;
	}

	public string Label()
	{
		return label;
	}

	public void Label(string value)
	{
		label = value;
	}

	public byte[] Payload()
	{
		return payload;
	}

	/// <summary>
	/// Keeps the array reference itself, so later writes by the caller to that array show up here.
	/// </summary>
	public void Payload(byte[] value)
	{
		payload = value;
	}

	public Dictionary<MarkerCode, List<int>> Sections()
	{
		return sections;
	}

	public void Sections(Dictionary<MarkerCode, List<int>> value)
	{
		sections = value;
	}

	public bool Enabled()
	{
		return enabled;
	}

	public void Enabled(bool value)
	{
		enabled = value;
	}

	public int Level()
	{
		return level;
	}

	public void Level(int value)
	{
		level = value;
	}
}
