/*
 * Turns the attributes of the current token into a property bag for a style element.
 * AppendParsedElement calls ParseElement, which first offers each attribute to
 * TryApplyCommonAttribute and otherwise dispatches on its name, looked up in the string table.
 * Some attributes are buffered in locals and combined only after the loop, because their result
 * depends on several attributes that can come in any order. Border settings are created lazily,
 * shared between the combine and rotation handlers, and given ids from a counter kept on the
 * context.
 */
using System;
using ZenbeMex;

internal static partial class DocumentParser2
{
	/// <summary>
	/// An attribute whose name resolves to any of these ids raises a major formatting loss warning
	/// and is otherwise ignored.
	/// </summary>
	private static readonly int[] UnsupportedAttributeIds = new int[]
	{
		1247336354, 1246928286, 1247336218, 1247336194, 1247336162, 1247336131,
		1247747683, 1247337494, 1247335417, 1247742665, 1247335377, 1247335366,
		1247335318, 1247335281, 1247335260, 1247335193, 1247335163, 1247335141,
		1247335111, 1247335021, 1247334970, 1247747912, 1247334933, 1247334911,
		1247742697, 1247334854, 1247334747, 1247334702, 1247334598, 1247742757,
		1247334572, 1247334538, 1247334512, 1247334458, 1247334438, 1247334402,
		1247336430, 1247336396, 1247336326, 1247336301, 1247336276, 1247336243
	};

	/// <summary>
	/// An empty bag leaves the element's properties untouched; otherwise any inherited properties
	/// are merged into the new bag before it replaces the element's properties.
	/// </summary>
	internal static void AppendParsedElement(DocumentContext3 context, ElementBase element)
	{
		PropertyBag4 properties = ParseElement(context, element);
		if (properties.GetCount() > 0)
		{
			if (element.GetInheritedProperties() != null)
			{
				element.GetInheritedProperties().MergeInto((BorderStyleTarget)properties);
			}
			element.SetProperties(properties);
		}
	}

	internal static PropertyBag4 ParseElement(DocumentContext3 context, ElementBase element)
	{
		TokenReader4 reader = context.GetCurrentToken();
		PropertyBag4 properties = new PropertyBag4();
		// The value falls back to a default and is reset to that default when it ends with a
		// certain suffix; the parsed length becomes the base for ApplyScaledValue.
		string baseValue = reader.GetAttribute(StringTable.GetString(1247103544), StringTable.GetString(1247337555));
		if (baseValue.EndsWith(StringTable.GetString(1247031633), StringComparison.Ordinal))
		{
			baseValue = StringTable.GetString(1247337555);
		}
		int baseLength = NumberConverter.ParseLength(baseValue);
		// Size/qualifier pairs and underline parts are collected here and applied after the loop,
		// since each result needs values from more than one attribute.
		string firstSize = string.Empty;
		string firstSizeQualifier = string.Empty;
		string secondSize = string.Empty;
		string secondSizeQualifier = string.Empty;
		string thirdSize = string.Empty;
		string thirdSizeQualifier = string.Empty;
		string underlineStyle = string.Empty;
		string underline = string.Empty;
		string underlineMode = string.Empty;
		string underlineColor = string.Empty;
		// Stays null unless a combine or rotation attribute needs it, so both handlers write their
		// flags onto one shared object.
		BorderSettings borderSettings = null;
		reader.BeginAttributes();
		while (reader.MoveToNextAttribute())
		{
			string value = reader.GetValue();
			// A match here skips the name dispatch entirely for that attribute.
			if (TryApplyCommonAttribute(context, element, properties, value))
			{
				continue;
			}
			string name = reader.GetName();
			if (IsUnsupportedAttribute(name))
			{
				context.Warn(WarningType.MajorFormattingLoss, false, StringTable.GetString(1247755819));
			}
			else if (name == StringTable.GetString(1247337544))
			{
				ApplyHyphenation(context.GetDocument().GetSettings(), element, value);
			}
			else if (name == StringTable.GetString(1247612050))
			{
				ApplyInheritableToggle(context, value, properties, element);
			}
			else if (name == StringTable.GetString(1247139333))
			{
				properties.Set(160, WordValueConverter.ParseColor(value));
			}
			else if (name == StringTable.GetString(1247335404))
			{
				if (value == StringTable.GetString(1247031850))
				{
					properties.Set(90, BoolValue.True);
				}
			}
			else if (name == StringTable.GetString(1247335339))
			{
				ApplyDualToggle(value, properties);
			}
			else if (name == StringTable.GetString(1247335231))
			{
				ApplyExclusiveToggle(context, value, properties);
			}
			else if (name == StringTable.GetString(1247335073))
			{
				ApplyScaledValue(value, properties, baseLength);
			}
			else if (name == StringTable.GetString(1247568146))
			{
				firstSize = value;
			}
			else if (name == StringTable.GetString(1247747968))
			{
				firstSizeQualifier = value;
			}
			else if (name == StringTable.GetString(1247337528))
			{
				secondSize = value;
			}
			else if (name == StringTable.GetString(1247335061))
			{
				secondSizeQualifier = value;
			}
			else if (name == StringTable.GetString(1247334993))
			{
				thirdSize = value;
			}
			else if (name == StringTable.GetString(1247334947))
			{
				thirdSizeQualifier = value;
			}
			else if (name == StringTable.GetString(1247104974))
			{
				properties.Set(370, WordValueConverter.ApplyShadingFill(value, (Shading)properties[370]));
			}
			else if (name == StringTable.GetString(1247102994))
			{
				// One particular value maps to 0 instead of being parsed as a number.
				int number = value == StringTable.GetString(1247208837) ? 0 : NumberConverter.ParseNumber(value);
				properties.Set(150, number);
			}
			else if (name == StringTable.GetString(1247615198))
			{
				// Tri-state: one value sets key 130 true, another sets it false, and any other
				// value leaves it unset.
				if (value == StringTable.GetString(1247103498))
				{
					properties.Set(130, BoolValue.True);
				}
				else if (value == StringTable.GetString(1247031850))
				{
					properties.Set(130, BoolValue.False);
				}
			}
			else if (name == StringTable.GetString(1247335033))
			{
				if (value == StringTable.GetString(1247031850))
				{
					properties.Set(310, TextEffect.BlinkingBackground);
				}
			}
			else if (name == StringTable.GetString(1247334881))
			{
				// A suffix is stripped before the integer parse.
				properties.Set(290, FormatHelper.ParseInt(value.Replace(StringTable.GetString(1247031633), string.Empty)));
			}
			else if (name == StringTable.GetString(1247334864))
			{
				// Any value except the one compared here sets key 100 true.
				if (value != StringTable.GetString(1247103498))
				{
					properties.Set(100, BoolValue.True);
				}
			}
			else if (name == StringTable.GetString(1247334836))
			{
				underlineStyle = ValidateUnderlineStyle(context, value);
			}
			else if (name == StringTable.GetString(1247334801))
			{
				underline = value;
			}
			else if (name == StringTable.GetString(1247334720))
			{
				underlineColor = value;
			}
			else if (name == StringTable.GetString(1247334676))
			{
				underlineMode = value;
			}
			else if (name == StringTable.GetString(1247334782))
			{
				// One specific value is skipped, leaving key 450 unset.
				if (value != StringTable.GetString(1247336096))
				{
					properties.Set(450, WordValueConverter.ParseColor(value));
				}
			}
			else if (name == StringTable.GetString(1247334642))
			{
				borderSettings = ApplyCombine(context, borderSettings);
			}
			else if (name == StringTable.GetString(1247334616))
			{
				borderSettings = ApplyRotation(context, element, value, borderSettings);
			}
			else if (name == StringTable.GetString(1247334494))
			{
				// Enabled is true only for the matching value; any other value disables the
				// element.
				element.SetEnabled(value == StringTable.GetString(1247031850));
			}
			else if (name == StringTable.GetString(1247337507))
			{
				if (value == StringTable.GetString(1247031850))
				{
					properties.Set(220, 3);
				}
			}
			else
			{
				// Unknown names are warned about together with the name, whereas the names in the
				// unsupported list produce a warning without it.
				context.Warn(StringTable.GetString(1247755819), reader.GetName());
			}
		}
		if (borderSettings != null)
		{
			// Stored once after the loop so flags from both combine and rotation end up in the
			// same settings.
			properties.Set(780, borderSettings);
		}
		// Each call is a no-op when its size is empty; when a qualifier is present it is joined to
		// the size through a format string before the code lookup.
		ApplySizeCode(properties, 380, firstSize, firstSizeQualifier);
		ApplySizeCode(properties, 390, secondSize, secondSizeQualifier);
		ApplySizeCode(properties, 340, thirdSize, thirdSizeQualifier);
		// Runs after all attributes have been read, so the underline parts can arrive in any
		// order.
		ApplyUnderline(properties, underline, underlineStyle, underlineMode, underlineColor);
		return properties;
	}

	private static bool IsUnsupportedAttribute(string name)
	{
		// Resolves each id on every call, so the cost grows with the table size for each attribute
		// checked.
		foreach (int id in UnsupportedAttributeIds)
		{
			if (name == StringTable.GetString(id))
			{
				return true;
			}
		}
		return false;
	}

	private static string ValidateUnderlineStyle(DocumentContext3 context, string value)
	{
		// An unexpected style is warned about but still returned, so ApplyUnderline uses it
		// anyway.
		if (value != StringTable.GetString(1247208816) && value != StringTable.GetString(1246932847))
		{
			context.Warn(WarningType.MajorFormattingLoss, StringTable.GetString(1247755819), StringTable.GetString(1247334836), value);
		}
		return value;
	}

	private static void ApplySizeCode(PropertyBag4 properties, int key, string size, string qualifier)
	{
		if (!StringHelper.HasText(size))
		{
			return;
		}
		int code = DocumentCodeTables.SizeNameToCode(StringHelper.HasText(qualifier) ? string.Format(StringTable.GetString(1247147160), size, qualifier) : size);
		properties.Set(key, code);
	}

	private static void ApplyUnderline(PropertyBag4 properties, string underline, string style, string mode, string color)
	{
		// Underline is set when there is underline text, or when the mode or style equals a
		// specific value even with no text.
		if (StringHelper.HasText(underline) || mode == StringTable.GetString(1247763030) || style == StringTable.GetString(1246932847))
		{
			properties.Set(140, DocumentCodeTables.ParseUnderline(underline, style, mode, color));
		}
	}

	private static BorderSettings ApplyRotation(DocumentContext3 context, ElementBase element, string value, BorderSettings settings)
	{
		// C# % keeps the sign, so 450 becomes 90 (vertical), while -270 stays -270 and is caught
		// by the negative range in IsVerticalAngle.
		if (IsVerticalAngle(FormatHelper.ParseIntInvariant(value) % 360))
		{
			if (settings == null)
			{
				settings = CreateBorderSettings(context);
			}
			settings.SetRotated(true);
		}
		// The element's own rotation is set only when no border settings exist; if a combine
		// attribute came earlier, settings is non-null and a non-vertical angle is not applied to
		// the element.
		if (settings == null)
		{
			element.SetRotation(DocumentCodeTables.ParseRotation(context.GetCurrentToken().GetValue()));
		}
		return settings;
	}

	/// <summary>
	/// Vertical means an angle in [45, 180) or in [-315, -180); for example 90 and -270 match, but
	/// 200 and -100 do not.
	/// </summary>
	private static bool IsVerticalAngle(int angle)
	{
		if (angle >= 45 && angle < 180)
		{
			return true;
		}
		if (angle >= -315 && angle < -180)
		{
			return true;
		}
		return false;
	}

	private static BorderSettings ApplyCombine(DocumentContext3 context, BorderSettings settings)
	{
		// Compares the current token's value, which is the value of the attribute being processed.
		if (context.GetCurrentToken().GetValue() == StringTable.GetString(1247103116))
		{
			if (settings == null)
			{
				settings = CreateBorderSettings(context);
			}
			settings.SetCombined(true);
		}
		return settings;
	}

	private static void ApplyScaledValue(string value, PropertyBag4 properties, int baseLength)
	{
		// Key 210 is set only when the value has a path prefix; key 200 is always set from the
		// value relative to baseLength.
		if (StringHelper.HasText(WordValueConverter.GetPathPrefix(value)))
		{
			properties.Set(210, DocumentCodeTables.ParseQyr(value));
		}
		properties.Set(200, WordValueConverter.ComputePercentOfLength(value, baseLength));
	}

	private static void ApplyExclusiveToggle(DocumentContext3 context, string value, PropertyBag4 properties)
	{
		// Key 80 is set true only when neither 80 nor 300 is present yet, so an earlier dual
		// toggle keeps its pair.
		if (value == StringTable.GetString(1247257348))
		{
			if (!properties.ContainsAny(new int[] { 80, 300 }))
			{
				properties.Set(80, BoolValue.True);
			}
		}
		else if (value == StringTable.GetString(1247103498))
		{
			properties.Set(80, BoolValue.False);
			properties.Set(300, BoolValue.False);
		}
		else
		{
			// Any other value is warned about and changes nothing.
			context.Warn(WarningType.MajorFormattingLoss, StringTable.GetString(1247755819), StringTable.GetString(1247335843), context.GetCurrentToken().GetValue());
		}
	}

	private static void ApplyDualToggle(string value, PropertyBag4 properties)
	{
		// The two keys are always set as an opposite pair; unrecognized values are ignored.
		if (value == StringTable.GetString(1247136140))
		{
			properties.Set(80, BoolValue.False);
			properties.Set(300, BoolValue.True);
		}
		else if (value == StringTable.GetString(1246932860))
		{
			properties.Set(80, BoolValue.True);
			properties.Set(300, BoolValue.False);
		}
	}

	private static void ApplyInheritableToggle(DocumentContext3 context, string value, PropertyBag4 properties, ElementBase element)
	{
		// One value sets key 120 true and two others only warn; the off value clears key 120 only
		// when a base style in the chain carries it as inherited.
		if (value == StringTable.GetString(1247229595))
		{
			properties.Set(120, BoolValue.True);
		}
		else if (value == StringTable.GetString(1247229579) || value == StringTable.GetString(1247610614))
		{
			context.Warn(WarningType.MajorFormattingLoss, StringTable.GetString(1247755819), StringTable.GetString(1247335815), context.GetCurrentToken().GetValue());
		}
		else if (value == StringTable.GetString(1247103498))
		{
			if (HasInheritedFlag(context, element))
			{
				properties.Set(120, BoolValue.False);
			}
		}
	}

	private static bool HasInheritedFlag(DocumentContext3 context, ElementBase element)
	{
		// Follows base names through style lookups and returns false at the first missing base
		// name or unresolved style.
		ElementBase current = element;
		while (current != null)
		{
			if (string.IsNullOrEmpty(current.GetBaseName()))
			{
				return false;
			}
			ElementBase baseElement = context.GetStyles().FindStyle(current.GetBaseName(), current.GetTypeName()) as ElementBase;
			if (baseElement == null)
			{
				return false;
			}
			if (baseElement.GetInheritedProperties() != null && baseElement.GetInheritedProperties().Contains(120))
			{
				return true;
			}
			current = baseElement;
		}
		return false;
	}

	private static void ApplyHyphenation(DocumentSettings settings, ElementBase element, string value)
	{
		bool enabled = value == StringTable.GetString(1247031850);
		// Document-level auto hyphenation changes only for an element of one particular type that
		// has no parent.
		if (element.GetTypeName() == StringTable.GetString(1247021708) && element.GetParent() == null)
		{
			settings.HyphenationOptions.AutoHyphenation = enabled;
		}
		// Key 1410 gets the inverse of enabled only when it is unset, so an existing value is
		// kept.
		if (element.GetProperties().Get(1410) == null)
		{
			element.GetProperties().Set(1410, !enabled);
		}
	}

	private static BorderSettings CreateBorderSettings(DocumentContext3 context)
	{
		BorderSettings settings = new BorderSettings();
		// The id is taken from the context counter, which is then stored plus one, so the next
		// settings object gets the next id.
		settings.SetId(context.GetNextBorderId());
		int nextId = context.GetNextBorderId();
		context.SetNextBorderId(nextId + 1);
		return settings;
	}
}
