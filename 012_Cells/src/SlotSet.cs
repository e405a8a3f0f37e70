/*
 * Holds thirty optional gem slots for one chart item; each slot is created when its accessor is
 * first called and reused after that. ApplyTo copies from another set slot by slot, from slot01 to
 * slot30. It creates a slot here only when the source has one, then passes the source slot to befh
 * on it. Slots the source lacks are left as they are here, so ApplyTo merges rather than replaces.
 */
using System.Runtime.CompilerServices;
internal sealed class SlotSet
{
	/// <summary>
	/// Passed to every gem this set creates, so all slots share the owner given at construction.
	/// </summary>
	[TrackedAttribute]
	private ChartItem owner;
	/// <summary>
	/// Each slot field stays null until its accessor or ApplyTo needs it; null means no gem has
	/// been created for that position yet.
	/// </summary>
	private gem slot01;
	private gem slot02;
	private gem slot03;
	private gem slot04;
	private gem slot05;
	private gem slot06;
	private gem slot07;
	private gem slot08;
	private gem slot09;
	private gem slot10;
	private gem slot11;
	private gem slot12;
	private gem slot13;
	private gem slot14;
	private gem slot15;
	private gem slot16;
	private gem slot17;
	private gem slot18;
	private gem slot19;
	private gem slot20;
	private gem slot21;
	private gem slot22;
	private gem slot23;
	private gem slot24;
	private gem slot25;
	private gem slot26;
	private gem slot27;
	private gem slot28;
	private gem slot29;
	private gem slot30;

	public SlotSet(ChartItem owner)
	{
		this.owner = owner;
	}

	/// <summary>
	/// This set is the target. The source's slot fields are read directly rather than through its
	/// accessors, so the source gains no new slots. context is passed unchanged to every befh call.
	/// </summary>
	internal void ApplyTo(SlotSet source, CopyContext context)
	{
		// Example: if the source has only slot01 and slot09, this call creates those two here,
		// calls befh on each, and leaves the other 28 fields as they were.
		if (source.slot01 != null)
		{
			// Slot01() returns the existing gem when this set already has one, so befh then works
			// on that gem rather than on a fresh instance.
			this.Slot01().befh(source.slot01, context);
		}
		if (source.slot02 != null)
		{
			this.Slot02().befh(source.slot02, context);
		}
		if (source.slot03 != null)
		{
			this.Slot03().befh(source.slot03, context);
		}
		if (source.slot04 != null)
		{
			this.Slot04().befh(source.slot04, context);
		}
		if (source.slot05 != null)
		{
			this.Slot05().befh(source.slot05, context);
		}
		if (source.slot06 != null)
		{
			this.Slot06().befh(source.slot06, context);
		}
		if (source.slot07 != null)
		{
			this.Slot07().befh(source.slot07, context);
		}
		if (source.slot08 != null)
		{
			this.Slot08().befh(source.slot08, context);
		}
		if (source.slot09 != null)
		{
			this.Slot09().befh(source.slot09, context);
		}
		if (source.slot10 != null)
		{
			this.Slot10().befh(source.slot10, context);
		}
		if (source.slot11 != null)
		{
			this.Slot11().befh(source.slot11, context);
		}
		if (source.slot12 != null)
		{
			this.Slot12().befh(source.slot12, context);
		}
		if (source.slot13 != null)
		{
			this.Slot13().befh(source.slot13, context);
		}
		if (source.slot14 != null)
		{
			this.Slot14().befh(source.slot14, context);
		}
		if (source.slot15 != null)
		{
			this.Slot15().befh(source.slot15, context);
		}
		if (source.slot16 != null)
		{
			this.Slot16().befh(source.slot16, context);
		}
		if (source.slot17 != null)
		{
			this.Slot17().befh(source.slot17, context);
		}
		if (source.slot18 != null)
		{
			this.Slot18().befh(source.slot18, context);
		}
		if (source.slot19 != null)
		{
			this.Slot19().befh(source.slot19, context);
		}
		if (source.slot20 != null)
		{
			this.Slot20().befh(source.slot20, context);
		}
		if (source.slot21 != null)
		{
			this.Slot21().befh(source.slot21, context);
		}
		if (source.slot22 != null)
		{
			this.Slot22().befh(source.slot22, context);
		}
		if (source.slot23 != null)
		{
			this.Slot23().befh(source.slot23, context);
		}
		if (source.slot24 != null)
		{
			this.Slot24().befh(source.slot24, context);
		}
		if (source.slot25 != null)
		{
			this.Slot25().befh(source.slot25, context);
		}
		if (source.slot26 != null)
		{
			this.Slot26().befh(source.slot26, context);
		}
		if (source.slot27 != null)
		{
			this.Slot27().befh(source.slot27, context);
		}
		if (source.slot28 != null)
		{
			this.Slot28().befh(source.slot28, context);
		}
		if (source.slot29 != null)
		{
			this.Slot29().befh(source.slot29, context);
		}
		if (source.slot30 != null)
		{
			// This is the last step. Slots are visited in numeric order even though the accessors
			// below are declared out of that order.
			this.Slot30().befh(source.slot30, context);
		}
	}

	/// <summary>
	/// On the first call this builds a gem for the owner and stores it; later calls return the same
	/// instance. Every accessor below repeats this pattern for its own field.
	/// </summary>
	public gem Slot06()
	{
		if (this.slot06 == null)
		{
			this.slot06 = new gem(this.owner);
		}
		return this.slot06;
	}

	public gem Slot03()
	{
		if (this.slot03 == null)
		{
			this.slot03 = new gem(this.owner);
		}
		return this.slot03;
	}

	public gem Slot20()
	{
		if (this.slot20 == null)
		{
			this.slot20 = new gem(this.owner);
		}
		return this.slot20;
	}

	/// <summary>
	/// ApplyTo visits this slot first, so copying into an empty set creates slot01 before any other
	/// slot.
	/// </summary>
	public gem Slot01()
	{
		if (this.slot01 == null)
		{
			this.slot01 = new gem(this.owner);
		}
		return this.slot01;
	}

	public gem Slot02()
	{
		if (this.slot02 == null)
		{
			this.slot02 = new gem(this.owner);
		}
		return this.slot02;
	}

	public gem Slot04()
	{
		if (this.slot04 == null)
		{
			this.slot04 = new gem(this.owner);
		}
		return this.slot04;
	}

	public gem Slot05()
	{
		if (this.slot05 == null)
		{
			this.slot05 = new gem(this.owner);
		}
		return this.slot05;
	}

	public gem Slot07()
	{
		if (this.slot07 == null)
		{
			this.slot07 = new gem(this.owner);
		}
		return this.slot07;
	}

	public gem Slot08()
	{
		if (this.slot08 == null)
		{
			this.slot08 = new gem(this.owner);
		}
		return this.slot08;
	}

	public gem Slot09()
	{
		if (this.slot09 == null)
		{
			this.slot09 = new gem(this.owner);
		}
		return this.slot09;
	}

	/// <summary>
	/// Calling any accessor creates its slot, even if the caller only reads it. That slot then
	/// takes part when this set is later used as a copy source.
	/// </summary>
	public gem Slot10()
	{
		if (this.slot10 == null)
		{
			this.slot10 = new gem(this.owner);
		}
		return this.slot10;
	}

	public gem Slot11()
	{
		if (this.slot11 == null)
		{
			this.slot11 = new gem(this.owner);
		}
		return this.slot11;
	}

	public gem Slot12()
	{
		if (this.slot12 == null)
		{
			this.slot12 = new gem(this.owner);
		}
		return this.slot12;
	}

	public gem Slot13()
	{
		if (this.slot13 == null)
		{
			this.slot13 = new gem(this.owner);
		}
		return this.slot13;
	}

	public gem Slot14()
	{
		if (this.slot14 == null)
		{
			this.slot14 = new gem(this.owner);
		}
		return this.slot14;
	}

	public gem Slot15()
	{
		if (this.slot15 == null)
		{
			this.slot15 = new gem(this.owner);
		}
		return this.slot15;
	}

	public gem Slot16()
	{
		if (this.slot16 == null)
		{
			this.slot16 = new gem(this.owner);
		}
		return this.slot16;
	}

	public gem Slot17()
	{
		if (this.slot17 == null)
		{
			this.slot17 = new gem(this.owner);
		}
		return this.slot17;
	}

	public gem Slot18()
	{
		if (this.slot18 == null)
		{
			this.slot18 = new gem(this.owner);
		}
		return this.slot18;
	}

	public gem Slot19()
	{
		if (this.slot19 == null)
		{
			this.slot19 = new gem(this.owner);
		}
		return this.slot19;
	}

	public gem Slot21()
	{
		if (this.slot21 == null)
		{
			this.slot21 = new gem(this.owner);
		}
		return this.slot21;
	}

	public gem Slot22()
	{
		if (this.slot22 == null)
		{
			this.slot22 = new gem(this.owner);
		}
		return this.slot22;
	}

	public gem Slot23()
	{
		if (this.slot23 == null)
		{
			this.slot23 = new gem(this.owner);
		}
		return this.slot23;
	}

	public gem Slot24()
	{
		if (this.slot24 == null)
		{
			this.slot24 = new gem(this.owner);
		}
		return this.slot24;
	}

	public gem Slot25()
	{
		if (this.slot25 == null)
		{
			this.slot25 = new gem(this.owner);
		}
		return this.slot25;
	}

	public gem Slot26()
	{
		if (this.slot26 == null)
		{
			this.slot26 = new gem(this.owner);
		}
		return this.slot26;
	}

	public gem Slot27()
	{
		if (this.slot27 == null)
		{
			this.slot27 = new gem(this.owner);
		}
		return this.slot27;
	}

	public gem Slot28()
	{
		if (this.slot28 == null)
		{
			this.slot28 = new gem(this.owner);
		}
		return this.slot28;
	}

	public gem Slot29()
	{
		if (this.slot29 == null)
		{
			this.slot29 = new gem(this.owner);
		}
		return this.slot29;
	}

	/// <summary>
	/// Slot30 is the last field ApplyTo checks. A new slot needs both an accessor like these and
	/// its own step in ApplyTo, or copies will skip it.
	/// </summary>
	public gem Slot30()
	{
		if (this.slot30 == null)
		{
			this.slot30 = new gem(this.owner);
		}
		return this.slot30;
	}
}
