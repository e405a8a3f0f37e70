/// <summary>
/// Builds freshly allocated render items: groups, containers, images, markers, spans and text
/// items. Each gets a type string from YFP.O, and most also get a mode. Font-based text items
/// convert the ZenbeMex.Font to an OUC style through GetFontStyle. Numbered items take their type
/// string from GetTypeName. The class holds no fields, so calls share no state.
/// </summary>
internal static class RenderItemFactory
        {
                /// <summary>
                /// Uses the same YFP.O key as CreateClosingGroup, but builds a GUP instead of a
                /// vUC.
                /// </summary>
                internal static GUP CreateGroup()
                {
                        GUP group = new GUP();
                        group.X(YFP.O(-746381776));
                        return group;
                }

                internal static cUC CreateContainer(string reference, string type, oUP mode)
                {
                        cUC container = new cUC();
                        container.X(reference);
                        container.F(type);
                        container.U(mode);
                        return container;
                }

                /// <summary>
                /// The reference is left null; only the type string and mode are set.
                /// </summary>
                internal static cUC CreateDefaultContainer(oUP mode)
                {
                        return CreateContainer(null, YFP.O(-746383151), mode);
                }

                internal static BUC CreateImage(string name, byte[] data, double width, double height, oUP mode)
                {
                        BUC image = new BUC();
                        image.F(YFP.O(-746351455));
                        image.B(name);
                        image.m(data);
                        image.g(width);
                        image.e(height);
                        image.U(mode);
                        return image;
                }

                internal static bUC CreateMarker(oUP mode)
                {
                        bUC marker = new bUC();
                        marker.F(YFP.O(-745852908));
                        marker.U(mode);
                        return marker;
                }

                /// <summary>
                /// I() is always set to 1. The index, start, length and last flag are stored as
                /// given.
                /// </summary>
                internal static ZUP CreateSpan(int index, int start, int length, bool isLast)
                {
                        ZUP span = new ZUP();
                        span.U(index);
                        span.I(1);
                        span.X(start);
                        span.V(length);
                        span.L(isLast);
                        return span;
                }

                internal static vUC CreateClosingGroup()
                {
                        vUC group = new vUC();
                        group.X(YFP.O(-746381776));
                        return group;
                }

                internal static mUC CreateTextItem(string text, ZenbeMex.Font font, string type, string value, oUP mode)
                {
                        return CreateTextItem(text, GetTextStyle(font), type, value, mode);
                }

                internal static mUC CreateTextItem(string text, OUC style, string type, string value, oUP mode)
                {
                        mUC item = new mUC();
                        item.Y(text);
                        item.F(type);
                        item.I(style);
                        item.M(value);
                        // Stores int.MaxValue as the number, the same value GetTypeName maps to
                        // the type string CreateEndItem uses. The type here still comes from the
                        // caller.
                        item.N(int.MaxValue);
                        item.U(mode);
                        return item;
                }

                /// <summary>
                /// No text or style is set, only the number, a type derived from it, and the mode.
                /// </summary>
                internal static mUC CreateNumberedItem(int number, oUP mode)
                {
                        mUC item = new mUC();
                        item.N(number);
                        item.F(GetTypeName(number));
                        item.U(mode);
                        return item;
                }

                internal static OUC GetTextStyle(ZenbeMex.Font font)
                {
                        return new OUC(GetFontStyle(font), font.Superscript, font.Subscript);
                }

                /// <summary>
                /// 0 and int.MaxValue each get their own string, and every other number, such as 5
                /// or -1, shares a third. The int.MaxValue string equals CreateEndItem's type.
                /// </summary>
                internal static string GetTypeName(int number)
                {
                        if (number == 0)
                        {
                                return YFP.O(-745852867);
                        }
                        if (number == int.MaxValue)
                        {
                                return YFP.O(-745953499);
                        }
                        return YFP.O(-746381704);
                }

                /// <summary>
                /// The reference text comes from nUC.v(number), and the mode is fixed to Static
                /// rather than taken from the caller.
                /// </summary>
                internal static cUC CreateNumberReference(int number)
                {
                        cUC container = new cUC();
                        container.X(nUC.v(number));
                        container.F(YFP.O(-746381787));
                        container.U(oUP.Static);
                        return container;
                }

                /// <summary>
                /// Uses the same type string as GetTypeName(int.MaxValue), with mode fixed to
                /// Static.
                /// </summary>
                internal static mUC CreateEndItem(string text)
                {
                        mUC item = new mUC();
                        item.Y(text);
                        item.F(YFP.O(-745953499));
                        item.U(oUP.Static);
                        return item;
                }

                /// <summary>
                /// Starts from the flags font.a() returns. It adds Underline for any underline kind
                /// other than None, and Strikeout for single or double strike, so both strike kinds
                /// map to one flag.
                /// </summary>
                private static XFs GetFontStyle(ZenbeMex.Font font)
                {
                        XFs style = font.a();
                        if (font.Underline != ZenbeMex.Underline.None)
                        {
                                style |= XFs.Underline;
                        }
                        if (font.StrikeThrough || font.DoubleStrikeThrough)
                        {
                                style |= XFs.Strikeout;
                        }
                        return style;
                }
        }
