/*
 * Turns a CSS list value into voice entries, kept in list order. Three specific keyword values
 * become generic male, female and child voices, and every other item becomes a named voice from
 * its string value. Each VoiceSpec holds either a gender or a name, and the other stays null.
 */
using Aspose.Css.Model.Type;
using System.Collections.Generic;

internal sealed class VoiceList : StyleValueBase
{
	public sealed class VoiceSpec
	{
		private readonly GenericVoice? gender;

		private readonly string name;

		private VoiceSpec(string A_1)
		{
			name = A_1;
		}

		private VoiceSpec(GenericVoice A_1)
		{
			gender = new GenericVoice?(A_1);
		}

		internal static VoiceSpec FromName(string A_1)
		{
			return new VoiceSpec(A_1);
		}

		internal static VoiceSpec FromGender(GenericVoice A_1)
		{
			return new VoiceSpec(A_1);
		}

		public GenericVoice? GetGender()
		{
			return gender;
		}

		public string GetName()
		{
			return name;
		}
	}

	private readonly IList<VoiceList.VoiceSpec> voices;

	private VoiceList(ValueCodeBase A_1) : base(A_1)
	{
		voices = new List<VoiceList.VoiceSpec>();
		// A_1 must be a ValueList. Otherwise the cast gives null and the foreach throws
		// NullReferenceException.
		foreach (TypedRecord i in A_1 as ValueList)
		{
			// Items are compared by reference with the shared keyword instances, not by value.
			if ((object)i == (object)CssValues.CssValueSet.auhf)
			{
				voices.Add(VoiceList.VoiceSpec.FromGender(GenericVoice.Male));
			}
			else
			{
				if ((object)i == (object)CssValues.CssValueSet.auhg)
				{
					voices.Add(VoiceList.VoiceSpec.FromGender(GenericVoice.Female));
				}
				else
				{
					if ((object)i == (object)CssValues.CssValueSet.auhh)
					{
						voices.Add(VoiceList.VoiceSpec.FromGender(GenericVoice.Child));
					}
					else
					{
						// Duplicates are kept, each as its own entry.
						voices.Add(VoiceList.VoiceSpec.FromName(i.GetStringValue()));
					}
				}
			}
		}
	}

	internal static VoiceList Create(ValueCodeBase A_1)
	{
		return new VoiceList(A_1);
	}

	public IList<VoiceList.VoiceSpec> GetVoices()
	{
		// Returns the stored list itself, so changes made by a caller show in this object.
		return voices;
	}
}
