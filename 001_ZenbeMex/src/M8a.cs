/*
 * Reads table-style markup from the context's reader into a cdb style, mostly storing values under
 * numeric keys through qY.h. a and b share ReadTableStyle; b reads a conditional part, which skips
 * the defaults, the look attributes and the final registration. Child elements with a dedicated
 * meaning are handled inline. Others go to ReadTableProperty, which handles borders, margins,
 * layout and similar properties and skips unknown elements. c runs ReadTableProperty for each
 * child of a fixed container element.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal static class M8a
{
    internal static void a(cdb style, BEa context)
    {
        ReadTableStyle(style, context, false);
    }

	internal static void b(cdb style, BEa context)
	{
		ReadTableStyle(style, context, true);
	}

	private static void ReadTableStyle(cdb style, BEa context, bool isConditional)
	{
		Mua reader = context.AEa1RIb();
		reader.q();
		// When this context check holds, the element goes to reader.k() and nothing is stored or
		// registered.
		if (context.jb().x())
		{
			reader.k();
			return;
		}
		// Only a full style gets sa(true) and default options under key 4140; a later options
		// element at 276 overwrites that key.
		if (!isConditional)
		{
			style.sa(true);
			((qY)style).h(4140, (object)ZenbeMex.Tables.TableStyleOptions.Default2003);
		}
		string name;
		// The element's own name is captured before the loop so that reader.d can walk its
		// children until that element ends.
		string elementName = reader.z();
		while (reader.d(elementName))
		{
			name = reader.z();
			if (name == iEb.i(-613305668))
			{
				style.D(context.zEa1RIa(reader.t(), 11));
			}
			else if (name == iEb.i(-613305683))
			{
				// Look attributes on a conditional part are not read at all.
				if (!isConditional)
				{
					ReadTableLook(style, reader);
				}
			}
			else if (name == iEb.i(-612500450))
			{
				reader.Lua1RIg();
			}
			else if (name == iEb.i(-613305704))
			{
				// Key 4350 is set to false only for one specific value; any other value leaves it
				// unset.
				if (reader.t() == iEb.i(-612375634))
				{
					((qY)style).h(4350, (object)false);
				}
			}
			else if (name == iEb.i(-613305717))
			{
				((qY)style).h(4380, (object)reader.r());
			}
			else if (name == iEb.i(-613305606))
			{
				((qY)style).h(4500, (object)reader.u());
			}
			else if (name == iEb.i(-613305628))
			{
				((qY)style).h(4510, (object)reader.u());
			}
			else
			{
				// ReadTableProperty reads the name again from the same reader, so it sees this
				// same child element.
				ReadTableProperty(style, context);
			}
		}
		if (!isConditional)
		{
			// The style is registered only after every child has been read, so it is complete when
			// registered.
			context.hb(style, ZenbeMex.StyleType.Table);
		}
	}

	private static void ReadTableLook(cdb style, Mua reader)
	{
		// Walks the current element's attributes, taking each name from z() and its value from G()
		// or B().
		while (((Lua)reader).r())
		{
			string name = reader.z();
			if (name == iEb.i(-613305814))
			{
				((qY)style).h(4210, (object)reader.G());
			}
			else if (name == iEb.i(-613305825))
			{
				((qY)style).h(4270, (object)reader.G());
			}
			else if (name == iEb.i(-613305853))
			{
				((qY)style).h(4220, (object)reader.G());
			}
			else if (name == iEb.i(-613305739))
			{
				((qY)style).h(4280, (object)reader.G());
			}
			else if (name == iEb.i(-613305768))
			{
				((qY)style).h(4160, (object)Vua.w(((Lua)reader).B()));
			}
			else if (name == iEb.i(-613305781))
			{
				((qY)style).h(4150, (object)Vua.A(((Lua)reader).B()));
			}
			else if (name == iEb.i(-613305926))
			{
				((qY)style).h(4180, (object)Vua.C(((Lua)reader).B()));
			}
			else if (name == iEb.i(-613305942))
			{
				((qY)style).h(4200, (object)Vua.E(((Lua)reader).B()));
			}
			else if (name == iEb.i(-613305958))
			{
				// These two keys are set through SXa.d rather than directly through h.
				SXa.d(style, 4170, reader.G());
			}
			else if (name == iEb.i(-613305962))
			{
				SXa.d(style, 4190, reader.G());
			}
			else
			{
				// An unknown attribute throws, unlike unknown elements, which are skipped.
				throw new System.ArgumentOutOfRangeException(reader.z());
			}
		}
	}

    internal static void c(cdb style, BEa context)
    {
        Mua reader = context.AEa1RIb();
        while (reader.d(iEb.i(-613376121)))
        {
            ReadTableProperty(style, context);
        }
    }

    private static void ReadTableProperty(cdb style, BEa context)
    {
        string name;
        Mua reader = context.AEa1RIb();
        name = reader.z();
        if (name == iEb.i(-613305903))
        {
            // Each branch returns, so one call handles exactly one property element.
            ReadBorders(style, reader);
            return;
        }
        if (name == iEb.i(-613305920))
        {
            ReadCellMargins(style, reader);
            return;
        }
        if (name == iEb.i(-612428241))
        {
            m8a.i(context, style);
            return;
        }
        if (name == iEb.i(-613305982))
        {
            ((qY)style).h(4230, reader.L(null));
            return;
        }
        if (name == iEb.i(-613298082))
        {
            style.wa(QXa.a(reader.t(), null));
            return;
        }
        if (name == iEb.i(-613298069))
        {
            ZenbeMex.Tables.PreferredWidth width = reader.M(null);
            // A null width is not stored, so any earlier value under 4290 stays.
            if (width != null)
            {
                ((qY)style).h(4290, width);
            }
            return;
        }
        if (name == iEb.i(-613305886))
        {
            ((qY)style).h(4340, (object)reader.F(null));
            return;
        }
        if (name == iEb.i(-613294233))
        {
            ((qY)style).h(4330, reader.E());
            return;
        }
        if (name == iEb.i(-613305798))
        {
            ReadLayout(style, reader);
            return;
        }
        if (name == iEb.i(-613306078))
        {
            ((qY)style).h(4140, (object)SXa.c(Nua.k(reader.t())));
            return;
        }
        // Unrecognised elements are skipped rather than rejected.
        reader.Lua1RIg();
    }

    private static void ReadBorders(cdb style, Mua reader)
    {
        // Six edge names map to keys 4050 through 4100; the first four names are the same ones
        // ReadCellMargins uses.
        while (reader.d(iEb.i(-613305903)))
        {
            string name = reader.z();
            if (name == iEb.i(-612903643))
            {
                ((qY)style).h(4050, reader.D());
            }
            else if (name == iEb.i(-612903640))
            {
                ((qY)style).h(4060, reader.D());
            }
            else if (name == iEb.i(-613115768))
            {
                ((qY)style).h(4070, reader.D());
            }
            else if (name == iEb.i(-613115748))
            {
                ((qY)style).h(4080, reader.D());
            }
            else if (name == iEb.i(-613182486))
            {
                ((qY)style).h(4090, reader.D());
            }
            else if (name == iEb.i(-613182504))
            {
                ((qY)style).h(4100, reader.D());
            }
            else
            {
                reader.Lua1RIg();
            }
        }
    }

    private static void ReadLayout(cdb style, Mua reader)
    {
        while (((Lua)reader).r())
        {
            // Key 4240 becomes true for any value except one specific string.
            if (reader.z() == iEb.i(-612944724))
            {
                ((qY)style).h(4240, (object)(((Lua)reader).B() != iEb.i(-612375602)));
            }
        }
    }

    private static void ReadCellMargins(cdb style, Mua reader)
    {
        while (reader.d(iEb.i(-613305920)))
        {
            string name = reader.z();
            if (name == iEb.i(-612903643))
            {
                // Margins go to the style setters E, G, F and H instead of to numeric keys.
                style.E(reader.F(null));
            }
            else if (name == iEb.i(-612903640))
            {
                style.G(reader.F(null));
            }
            else if (name == iEb.i(-613115768))
            {
                style.F(reader.F(null));
            }
            else if (name == iEb.i(-613115748))
            {
                style.H(reader.F(null));
            }
            else
            {
                reader.Lua1RIg();
            }
        }
    }
}
