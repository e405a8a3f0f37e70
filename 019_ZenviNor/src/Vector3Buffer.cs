/*
 * Codec that reads a SampleSet from the header: six floats, then a scale float and a flags byte.
 * The six floats are stored in the values field. The first three become the set's values and the
 * last three its weights. FirstHalf and SecondHalf read that field, so they depend on a prior
 * SetValues. ProcessEntity adds the set to the top stack entry's sample sets.
 */
using System;
internal sealed class Vector3Buffer : CodecBase4
{
	internal float[] GetValues()
	{
		return this.values;
	}

	private void SetValues(float[] newValues)
	{
		this.values = newValues;
	}

	internal float[] FirstHalf()
	{
		// Returns a new array so the sample set does not share storage with the buffer.
		float[] array = new float[this.ComponentCount()];
		Array.Copy(this.GetValues(), 0, array, 0, this.ComponentCount());
		return array;
	}

	internal float[] SecondHalf()
	{
		float[] array = new float[this.ComponentCount()];
		// For values [a,b,c,d,e,f], copying starts at index 3 and yields [d,e,f].
		Array.Copy(this.GetValues(), this.ComponentCount(), array, 0, this.ComponentCount());
		return array;
	}

	internal int ValueCount()
	{
		// The result is 2 * 3 = 6 floats per read.
		return 2 * this.ComponentCount();
	}

	internal int ComponentCount()
	{
		return 3;
	}

	internal override StyledElement CreateEntity()
	{
		return new SampleSet();
	}

	internal override bool ReadEntity(IRenderState2 state, StyledElement entity)
	{
		if (state != null)
		{
			SampleSet sampleSet = entity as SampleSet;
			if (sampleSet == null)
			{
				return false;
			}
			if (state.GetHeader() != null)
			{
				try
				{
					float[] newVal = state.GetHeader().ReadSingles(this.ValueCount());
					// This must be stored before FirstHalf and SecondHalf run, because both copy
					// from the field.
					this.SetValues(newVal);
					sampleSet.SetValues(this.FirstHalf());
					sampleSet.SetWeights(this.SecondHalf());
					sampleSet.SetScale(state.GetHeader().ReadSingle());
					sampleSet.SetFlags(state.GetHeader().ReadBytes(1)[0]);
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
			return false;
		}
		throw new Exception(ResourceStrings2.GetString(-923393497));
	}

	internal override bool ProcessEntity(IRenderState2 state, StyledElement entity)
	{
		if (state != null)
		{
			SampleSet sampleSet = entity as SampleSet;
			if (sampleSet == null)
			{
				return false;
			}
			// With an empty stack the set is not attached anywhere, but base processing still
			// runs.
			if (state.GetStack().Count > 0)
			{
				state.GetStack().Peek().GetSampleSets().Add(sampleSet);
			}
			return base.ProcessEntity(state, entity);
		}
		return false;
	}

	private float[] values;
}
