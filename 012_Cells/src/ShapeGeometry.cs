/*
 * Evaluates shape geometry: formulas (guides) are computed from a shape's width and height, and
 * path segments are built from those values. Operands are longs in three ranges. Below GuideBase
 * they index guide values, up to ConstantBase they are literal numbers, and above it they index
 * points; long.MaxValue marks an empty operand. Preset shapes read instructions and paths from a
 * shared geometry fetched from TypeRegistry but keep their own copy of points, while custom shapes
 * carry all their own data. ParseReference turns text into such longs, appending new formulas as
 * needed.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;

internal sealed class ShapeGeometry {
	/// <summary>
	/// Guide i is encoded as GuideBase - i - 1. So guide 0 is GuideBase - 1, and guide 11, the
	/// first formula, is GuideBase - 12.
	/// </summary>
	private const long GuideBase = -27273042329600L;
	/// <summary>
	/// Points entry i is encoded as ConstantBase + i + 1.
	/// </summary>
	private const long ConstantBase = 27273042316900L;
	private const double RadiansPerAngleUnit = 2.9088820866572157e-07;

	/// <summary>
	/// For preset kinds, this is the shared geometry that supplies instructions and paths; it is
	/// unused for custom geometry.
	/// </summary>
	private ShapeGeometry preset;
	internal ConstantEntry[] points;
	private Connector[] connectors;
	internal SessionSnapshot[] elements;
	private Instruction[] instructions;
	private PathSegmentData[] paths;
	internal ConnectionSite[] startConnectors;
	internal ConnectionSite[] endConnectors;
	private GeometryKind geometryKind = GeometryKind.NotDefined;

	public ShapeGeometry() {
	}

	/// <summary>
	/// Start and end connectors are kept only when start is non-null, each as a one-element array.
	/// </summary>
	public ShapeGeometry(ConstantEntry[] points, Instruction[] instructions, Connector[] connectors, SessionSnapshot[] elements, PathSegmentData[] paths, ConnectionSite start, ConnectionSite end) {
		this.points = points;
		this.connectors = connectors;
		this.elements = elements;
		this.instructions = instructions;
		this.paths = paths;
		this.geometryKind = GeometryKind.Custom;
		if (start != null) {
			this.startConnectors = new ConnectionSite[1];
			this.startConnectors[0] = start;
			this.endConnectors = new ConnectionSite[1];
			this.endConnectors[0] = end;
		}
	}

	internal static readonly SessionSnapshot[] NoElements = new SessionSnapshot[0];
	/// <summary>
	/// Holds one name per built-in guide slot 0–10 that ComputeGuides fills; GetNameOf looks names
	/// up here.
	/// </summary>
	internal static readonly string[] ConstantNames = new string[] {
		StringPool.Lookup(-187942291), StringPool.Lookup(-187711466), StringPool.Lookup(-187711458),
		StringPool.Lookup(-187825155), StringPool.Lookup(-188071387), StringPool.Lookup(-188071380),
		StringPool.Lookup(-188071369), StringPool.Lookup(-187705489), StringPool.Lookup(-187720377),
		StringPool.Lookup(-187705481), StringPool.Lookup(-187720321)};

	/// <summary>
	/// Plain signed integers such as " -42" come back as the number itself. Text already present in
	/// names reuses its slot.
	/// </summary>
	internal static long ParseReference(string text, IDictionary names, ArrayList formulas) {
		if (text == string.Empty) {
			return long.MaxValue;
		}
		int index = 0;
		int end = text.Length;
		for (; index < end && text[index] == ' '; index++) {
		}
		long number, divisor;
		int sign = 1;
		if (text[index] == '-') {
			index++;
			sign = -1;
			for (; index < end && text[index] == ' '; index++) {
			}
		} else if (text[index] == '+') {
			index++;
			for (; index < end && text[index] == ' '; index++) {
			}
		}
		number = 0L;
		for (; index < end; index++) {
			char c = text[index];
			if (c < '0' || c > '9') {
				object slot = names[text];
				// For example, "2a5" with an empty formulas list stops at 'a' with number 2 and
				// takes 5 from the trailing digits as divisor. It then stores slot -12 under "2a5"
				// in names and returns GuideBase - 12, which the resolvers read as guide 11, that
				// is formulas[0].
				if (slot == null) {
					// A name with no leading digits gets multiplier 1; with no trailing digits, it
					// gets divisor 1.
					if (number == 0L) {
						number = 1L;
					}
					end--;
					long scale = 1L;
					divisor = 0L;
					while (index < end && (text[end] >= '0' && text[end] <= '9')) {
						divisor += (text[end--] - '0') * scale;
						scale *= 10L;
					}
					if (divisor == 0L) {
						divisor = 1L;
					}
					// Adding the entry first makes Count include the new formula. The slot -Count
					// - 11 then decodes to guide Count + 10, which is its position in
					// ComputeGuides.
					formulas.Add(null);
					int newSlot = -formulas.Count - 11;
					slot = newSlot;
					names[text] = newSlot;
					formulas[formulas.Count - 1] = new Instruction(text, ElementKind.MultiplyDivide, ParseReference(string.Empty, names, formulas), sign * number, divisor, true);
				}
				int position = (int)slot;
				// Negative slots are formulas, encoded below GuideBase. Non-negative slots are
				// 1-based points entries, encoded above ConstantBase.
				if (position < 0) {
					return GuideBase + position;
				}
				return ConstantBase + position;
			}
			number = number * 10L + (c - '0');
		}
		return sign * number;
	}

	internal GeometryKind GetPresetKind() {
		return this.geometryKind;
	}

	internal void SetPresetKind(GeometryKind kind) {
		// Requests for Custom or for the current kind are ignored; custom geometry is set only
		// through the constructor.
		if (this.geometryKind == kind || kind == GeometryKind.Custom) {
			return;
		}
		// Leaving custom geometry drops its own data so nothing stale mixes with the preset.
		if (this.geometryKind == GeometryKind.Custom) {
			this.points = null;
			this.connectors = null;
			this.elements = NoElements;
			this.instructions = null;
			this.paths = null;
			this.startConnectors = null;
			this.endConnectors = null;
		}
		this.geometryKind = kind;
		this.preset = TypeRegistry.Lookup(this.geometryKind);
		if (this.preset == null) {
			return;
		}
		// Each entry is rebuilt with the ConstantEntry copy constructor, so this shape's points
		// are a separate array from the preset's.
		this.points = CloneSegments(this.preset.points);
	}

	/// <summary>
	/// Guides are computed once for the given size and shared by every segment. This instance is
	/// passed so segments read its own points even when paths come from the preset. The method
	/// returns null when there are no segments.
	/// </summary>
	internal GraphicsPath[] BuildPaths(float left, float top, float width, float height) {
		ShapeGeometry source = this;
		if (this.geometryKind != GeometryKind.Custom) {
			source = this.preset;
		}
		PathSegmentData[] segments = source.paths;
		if (segments.Length == 0) {
			return null;
		}
		GraphicsPath[] result = new GraphicsPath[segments.Length];
		GuideFlag[] flags;
		double[] values;
		this.ComputeGuides(width, height, out flags, out values);
		for (int i = 0; i < segments.Length; i++) {
			bool built;
			result[i] = segments[i].BuildPath(this, values, flags, left, top, width, height, out built);
		}
		return result;
	}

	internal float ResolveValue(double[] values, GuideFlag[] flags, long reference) {
		GuideFlag flag;
		return this.ResolveValueFlagged(values, flags, reference, out flag);
	}

	internal float ResolveValueFlagged(double[] values, GuideFlag[] flags, long reference, out GuideFlag flag) {
		flag = default(GuideFlag);
		// Decodes the three operand ranges described at GuideBase; a literal comes back as the
		// number itself, converted to float.
		if (reference < GuideBase) {
			int index = (int)(GuideBase - reference - 1L);
			flag = flags[index];
			return (float)values[index];
		}
		if (reference <= ConstantBase) {
			return reference;
		}
		return this.points[(int)(reference - ConstantBase - 1L)].tgr();
	}

	/// <summary>
	/// Slots 0–10 hold built-in values from the size, with 7–10 being the edges and flagged as
	/// such; formula k sits at slot k + 11. Evaluation repeats passes over unresolved slots. An
	/// operand not yet resolved yields NaN, so its formula waits, and the next pass starts at the
	/// lowest waiting slot. Passes stop when one resolves nothing, so formulas caught in a cycle
	/// stay unresolved with value 0.
	/// </summary>
	internal void ComputeGuides(float width, float height, out GuideFlag[] flags, out double[] values) {
		ShapeGeometry source = this;
		if (this.geometryKind != GeometryKind.Custom) {
			source = this.preset;
		}
		Instruction[] formulas = source.instructions;
		values = new double[formulas.Length + 11];
		flags = new GuideFlag[formulas.Length + 11];
		flags[7] = GuideFlag.Left;
		flags[8] = GuideFlag.Top;
		flags[9] = GuideFlag.Right;
		flags[10] = GuideFlag.Bottom;
		int firstPending = 0;
		for (int i = 0; i < 11; i++) {
			flags[i] |= GuideFlag.Resolved;
		}
		values[0] = 2.16e+07;
		values[1] = width;
		values[2] = height;
		values[3] = width > height ? height : width;
		values[4] = width > height ? width : height;
		values[5] = width / 2f;
		values[6] = height / 2f;
		values[7] = 0d;
		values[8] = 0d;
		values[9] = width;
		values[10] = height;
		// Any positive start value lets the first pass run. For example, if slot 11 uses slot 12,
		// the first pass resolves 12 and records 11 as pending; the second pass then starts at 11
		// and resolves it.
		int resolvedCount = 10;
		while (resolvedCount > 0 && firstPending < values.Length) {
			int start = Math.Max(firstPending, 11);
			firstPending = values.Length;
			resolvedCount = 0;
			for (int index = start; index < values.Length; index++) {
				if ((flags[index] & GuideFlag.Resolved) != GuideFlag.Resolved) {
					Instruction formula = formulas[index - 11];
					GuideFlag firstFlag;
					double x = EvaluateOperand(values, flags, formula.FirstOperand, out firstFlag);
					GuideFlag secondFlag;
					double y = EvaluateOperand(values, flags, formula.bewg, out secondFlag);
					GuideFlag thirdFlag;
					double z = EvaluateOperand(values, flags, formula.bewh, out thirdFlag);
					if (double.IsNaN(x) || double.IsNaN(y) || double.IsNaN(z)) {
						if (index < firstPending) {
							firstPending = index;
						}
					} else {
						// IfElse picks y when x is positive, Pin clamps y between x and z, and
						// Modulus is the length of (x, y, z). Angles are converted with
						// RadiansPerAngleUnit in both directions.
						switch (formula.bewe) {
						case ElementKind.MultiplyDivide:
							values[index] = x * y / z;
							break;
						case ElementKind.AddSubtract:
							values[index] = x + y - z;
							break;
						case ElementKind.AddDivide:
							values[index] = (x + y) / z;
							break;
						case ElementKind.IfElse:
							values[index] = x > 0d ? y : z;
							break;
						case ElementKind.Absolute:
							values[index] = Math.Abs(x);
							break;
						case ElementKind.ArcTan:
							values[index] = Math.Atan2(y, x) / RadiansPerAngleUnit;
							break;
						case ElementKind.CosArcTan:
							values[index] = x * Math.Cos(Math.Atan2(z, y));
							break;
						case ElementKind.Cos:
							values[index] = x * Math.Cos(y * RadiansPerAngleUnit);
							break;
						case ElementKind.Max:
							values[index] = Math.Max(x, y);
							break;
						case ElementKind.Min:
							values[index] = Math.Min(x, y);
							break;
						case ElementKind.Modulus:
							values[index] = Math.Sqrt(x * x + y * y + z * z);
							break;
						case ElementKind.Pin:
							values[index] = x > y ? x : y > z ? z : y;
							break;
						case ElementKind.SinArcTan:
							values[index] = x * Math.Sin(Math.Atan2(z, y));
							break;
						case ElementKind.Sin:
							values[index] = x * Math.Sin(y * RadiansPerAngleUnit);
							break;
						case ElementKind.Sqrt:
							values[index] = Math.Sqrt(x);
							break;
						case ElementKind.Tan:
							values[index] = x * Math.Tan(y * RadiansPerAngleUnit);
							break;
						case ElementKind.Value:
							values[index] = x;
							break;
						}
						// A result carries the union of its operands' flags, so each guide shows
						// which edges it derives from.
						flags[index] = firstFlag | secondFlag | thirdFlag | GuideFlag.Resolved;
						resolvedCount++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Guide slots 0–10 map to ConstantNames and later slots to formula text. Literals go through
	/// SystemInfo.aexo, long.MaxValue gives an empty string, and references above ConstantBase give
	/// the points entry's tgo.
	/// </summary>
	internal static string GetNameOf(long reference, Instruction[] formulas, ConstantEntry[] constants) {
		if (reference < GuideBase) {
			if (reference > GuideBase - 12L) {
				return ConstantNames[(int)(GuideBase - 1L - reference)];
			}
			return formulas[(int)(GuideBase - 12L - reference)].GetText();
		}
		if (reference <= ConstantBase) {
			return SystemInfo.aexo((int)reference);
		}
		if (reference == long.MaxValue) {
			return string.Empty;
		}
		return constants[(int)(reference - ConstantBase - 1L)].tgo;
	}

	internal static ConstantEntry[] CloneSegments(ConstantEntry[] source) {
		ConstantEntry[] result = new ConstantEntry[source.Length];
		for (int i = 0; i < source.Length; i++) {
			result[i] = new ConstantEntry(source[i]);
		}
		return result;
	}

	internal float ResolveScaled(double[] values, GuideFlag[] flags, long reference) {
		GuideFlag flag;
		return this.ResolveValueFlagged(values, flags, reference, out flag) / 60000f;
	}

	/// <summary>
	/// Uses the same ranges as ResolveValueFlagged, but an unresolved guide gives NaN so
	/// ComputeGuides can defer its formula.
	/// </summary>
	private double EvaluateOperand(double[] values, GuideFlag[] flags, long reference, out GuideFlag flag) {
		flag = default(GuideFlag);
		if (reference > ConstantBase) {
			return this.points[(int)(reference - ConstantBase - 1L)].tgr();
		}
		if (reference < GuideBase) {
			int index = (int)(GuideBase - reference - 1L);
			if ((flags[index] & GuideFlag.Resolved) == GuideFlag.Resolved) {
				flag = flags[index];
				return values[index];
			}
			return double.NaN;
		}
		return reference;
	}
}
