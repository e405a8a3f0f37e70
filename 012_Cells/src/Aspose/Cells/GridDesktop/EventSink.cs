/*
 * Acts as a visitor that routes sheet records, commands and raw byte blocks into a shared
 * evaluation context and a state object. HandleRecord filters sheets by index. HandleCommand maps
 * each known command value to one context call and then sets the state flag bajl. HandleBytes
 * loads bytes into the reader and passes the state to it. Each handler returns a bool to its
 * caller, and HandleBytes returns false even after doing its work.
 */
namespace Aspose.Cells.GridDesktop
{
	sealed class EventSink : Visitor
	{
		private readonly BinaryReader2 reader;
		private readonly EvalContext2 context;
		private readonly fpa state;
		private readonly int sheetIndex;
		internal EventSink(BinaryReader2 reader, EvalContext2 context, fpa state, int sheetIndex)
		{
			this.reader = reader;
			this.context = context;
			this.state = state;
			this.sheetIndex = sheetIndex;
		}
		public override bool HandleRecord(Worksheet3 sheet)
		{
			// A negative sheetIndex disables the filter and accepts every sheet. Otherwise only
			// the sheet whose orp() equals the index is taken: with index 2, a sheet reporting 1
			// gets false and leaves context and state untouched.
			if (sheetIndex > -1 && sheet.orp() != sheetIndex)
			{
				return false;
			}
			context.bkyd = sheet;
			state.bajn(sheet);
			return true;
		}
		public override bool HandleCommand(Context2 command)
		{
			// Each recognised command calls its own context method and then sets bajl. The flag
			// becomes true for Aqua, Chocolate, Coral and DarkMagenta, and false for the nine
			// other listed values.
			switch (command)
			{
				case Context2.Aqua:
				{
					context.aisy();
					state.bajl = true;
					break;
				}

				case Context2.BlueViolet:
				{
					context.aisz();
					state.bajl = false;
					break;
				}

				case Context2.Brown:
				{
					context.aita();
					state.bajl = false;
					break;
				}

				case Context2.CadetBlue:
				{
					context.aitd();
					state.bajl = false;
					break;
				}

				case Context2.Chocolate:
				{
					context.aite();
					state.bajl = true;
					break;
				}

				case Context2.Coral:
				{
					context.aitf();
					state.bajl = true;
					break;
				}

				case Context2.Crimson:
				{
					context.aith();
					state.bajl = false;
					break;
				}

				case Context2.DarkCyan:
				{
					context.aitg();
					state.bajl = false;
					break;
				}

				case Context2.DarkGoldenrod:
				{
					context.aiti();
					state.bajl = false;
					break;
				}

				case Context2.DarkMagenta:
				{
					context.aitj();
					state.bajl = true;
					break;
				}

				case Context2.BurlyWood:
				{
					context.aitb();
					state.bajl = false;
					break;
				}

				case Context2.DarkRed:
				{
					context.aitc();
					state.bajl = false;
					break;
				}

				case Context2.LightCoral:
				{
					context.bkyi();
					state.bajl = false;
					break;
				}

				// Unlisted commands return false and change neither the context nor the state.
				default:
				{
					return false;
				}

			}
			return true;
		}
		public override bool HandleBytes(byte[] buffer, int offset, int count)
		{
			// The slice is loaded into the reader first, then the parameterless bajn runs on the
			// state, and only then is the state handed to btxj.
			reader.rqh(buffer, offset, count);
			state.bajn();
			reader.btxj((IFeatureFlags) state);
			return false;
		}
		public override bool IsSeekable()
		{
			return true;
		}
		public override EvalContext2 Target()
		{
			return context;
		}
	}
}
