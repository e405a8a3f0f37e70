/*
 * Reads and attaches ShapeSettings entities. ReadEntity fills the settings with GetIndex() floats
 * (3) from the state header. It reads one extra flag byte only when the state index is at least
 * 1170 and a subclass enables ShouldWriteExtra. ProcessEntity adds the settings to the children of
 * the element on top of the state stack, then runs the base processing.
 */
using System;

internal abstract class ConditionalWriterBase : CodecBase4
	{
		internal int GetIndex()
		{
			return 3;
		}
		protected virtual bool ShouldWriteExtra()
		{
			return false;
		}
		internal override bool ReadEntity(IRenderState2 state, StyledElement element)
		{
			if (state == null)
			{
				return false;
			}
			ShapeSettings settings = element as ShapeSettings;
			if (settings == null)
			{
				return false;
			}
			if (state.GetHeader() == null)
			{
				return false;
			}
			try
			{
				settings.SetValues(state.GetHeader().ReadFloats(GetIndex()));
				if (state.GetIndex() >= 1170 && ShouldWriteExtra())
				{
					settings.SetFlags(state.GetHeader().ReadBytes(1)[0]);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
		internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
		{
			if (state == null)
			{
				return false;
			}
			ShapeSettings settings = element as ShapeSettings;
			if (settings == null)
			{
				return false;
			}
			if (state.GetStack().Count > 0)
			{
				state.GetStack().Peek().GetChildren().Add(settings);
			}
			return base.ProcessEntity(state, element);
		}
	}
