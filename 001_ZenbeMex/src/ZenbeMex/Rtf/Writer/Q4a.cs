/*
 * Reads paragraph-level control words from an RTF stream and records each one as a setting on a
 * paragraph format object. The base class hands each control word to Z3a1RId and each symbolic
 * value to Z3a1RIe. Both compare the text against strings from iEb.i and store the result under an
 * integer attribute key on the format returned by GetFormat. Control words that neither method
 * recognises fall through to ReadListKeyword, which builds one shared list-data object from
 * several data parts. State such as the pending tab stop, the list data and the data-part counters
 * lives in fields and carries over from one call to the next. Calling j clears that state.
 */
using System;
using System.Text;

namespace ZenbeMex.Rtf.Writer
{
    internal sealed class Q4a : Z3a
    {
        [mhb]
        private readonly V3a pPrSaver;

        /// <summary>
        /// The list data object shared by every list keyword until j sets it back to null.
        /// EnsureListData creates it when it is first needed.
        /// </summary>
        private Zab listData;
        /// <summary>
        /// Holds the last value passed to BeginListData. Later data keywords fill the buffer chosen
        /// here, and EndListData only takes action when it is 0.
        /// </summary>
        private int dataPart;
        private Te listText;
        /// <summary>
        /// Position of the next byte to write into listData.m(). BeginListData part 1 resets it,
        /// and ReadListKeyword stops writing once it reaches 9.
        /// </summary>
        private int byteIndex;
        /// <summary>
        /// Counts the bytes received for data part 2. Two bytes make one value, so the 18 allowed
        /// bytes fill nine entries of listData.n().
        /// </summary>
        private int numberStyleIndex;
        /// <summary>
        /// Holds the low byte while the matching high byte of a two-byte number style is still to
        /// come.
        /// </summary>
        private int numberStyleValue;
        /// <summary>
        /// Counts the bytes received for data part 3. Four bytes make one int, so 36 bytes fill
        /// nine ints of listData.o().
        /// </summary>
        private int flagIndex;
        /// <summary>
        /// The tab stop under construction. Alignment and leader keywords change it, and AddTabStop
        /// adds it to the format and then replaces it with a new instance.
        /// </summary>
        private ZenbeMex.TabStop tabStop = new ZenbeMex.TabStop();

        /// <summary>
        /// With no saver given, GetSaver takes its saver from this.g().ka().f() each time it is
        /// called.
        /// </summary>
        internal Q4a(X4a a) : base(a)
        {
        }

        /// <summary>
        /// When a saver is supplied, every format read and write goes through it instead of the
        /// fallback.
        /// </summary>
        internal Q4a(X4a a, V3a b) : base(a)
        {
            this.pPrSaver = b;
        }

        /// <summary>
        /// Starts over by resetting the format and throwing away the pending tab stop and the list
        /// data. Without this, settings from an earlier paragraph would carry into the next one.
        /// </summary>
        internal void j()
        {
            this.GetFormat().Df1RIg();
            G5a.y(this.GetFormat());
            this.tabStop = new ZenbeMex.TabStop();
            this.g().na().g();
            this.listData = null;
        }

        protected override bool Z3a1RId(o5a a)
        {
            // When f() is true, no keyword is consumed, and returning false tells the caller the
            // word was not handled.
            if (this.f())
            {
                return false;
            }

            string keyword = a.x();
            // The first comparison resets all state through j, in the same way as a direct call to
            // j.
            if (keyword == iEb.i(-612587375))
            {
                this.j();
            }
            else if (keyword == iEb.i(-612587439))
            {
                // Takes the first branch only if a.o() is positive and a.q() is 0. In every other
                // case, including when no value is present, it takes the second branch, which uses
                // this.g().ka().h().
                if (a.o() > 0 && a.q() == 0)
                    this.g().na().g();
                else
                    this.g().na().i(this.g().ka().h());

                if (this.g().Z().lb().NodeType == ZenbeMex.NodeType.Paragraph)
                {
                    ZenbeMex.Paragraph paragraph = (ZenbeMex.Paragraph)this.g().Z().lb();
                    // The current node is closed through E() only when it is a paragraph that is
                    // not inside a table cell.
                    if (!paragraph.IsInCell)
                        this.g().Z().E();
                }

                this.g().na().D(true);
            }
            else if (keyword == iEb.i(-612587379))
            {
                int style = a.q();
                // Style values above 1 also cause F() to be called on the current paragraph node.
                // SetStyle may still ignore the value.
                this.SetStyle(style);
                if (this.g().Z().lb().NodeType == ZenbeMex.NodeType.Paragraph && style > 1)
                    this.g().Z().F();
            }
            else if (keyword == iEb.i(-612591661))
                ((qY)this.GetFormat()).h(1410, (object)!a.C());
            else if (keyword == iEb.i(-612591946))
                ((qY)this.GetFormat()).h(1130, (object)true);
            else if (keyword == iEb.i(-612592112))
                ((qY)this.GetFormat()).h(1470, (object)false);
            else if (keyword == iEb.i(-612591680))
                ((qY)this.GetFormat()).h(1070, (object)false);
            else if (keyword == iEb.i(-612592222))
                ((qY)this.GetFormat()).h(1470, (object)true);
            else if (keyword == iEb.i(-612591982))
                ((qY)this.GetFormat()).h(1060, (object)true);
            else if (keyword == iEb.i(-612587295))
                ((qY)this.GetFormat()).h(1030, (object)true);
            else if (keyword == iEb.i(-612897298))
                ((qY)this.GetFormat()).h(1000, this.g().zEa1RIa((object)a.q(), 0));
            else if (keyword == iEb.i(-612592183))
                this.SetIndent(1170, a.q());
            else if (keyword == iEb.i(-612592323))
                ((qY)this.GetFormat()).h(1200, (object)a.q());
            else if (keyword == iEb.i(-612592351))
                ((qY)this.GetFormat()).h(1220, (object)a.q());
            else if (keyword == iEb.i(-612587299))
                ((qY)this.GetFormat()).h(1205, (object)a.q());
            else if (keyword == iEb.i(-612587319))
                ((qY)this.GetFormat()).h(1225, (object)a.q());
            else if (keyword == iEb.i(-612587323))
                ((qY)this.GetFormat()).h(1165, (object)a.q());
            else if (keyword == iEb.i(-612587471))
                ((qY)this.GetFormat()).h(1155, (object)a.q());
            else if (keyword == iEb.i(-612587475))
                ((qY)this.GetFormat()).h(1175, (object)a.q());
            else if (keyword == iEb.i(-612592123))
                ((qY)this.GetFormat()).h(1270, (object)true);
            else if (keyword == iEb.i(-612592000))
                ((qY)this.GetFormat()).h(1210, (object)a.C());
            else if (keyword == iEb.i(-612591874))
                ((qY)this.GetFormat()).h(1230, (object)a.C());
            else if (keyword == iEb.i(-612592269))
                ((qY)this.GetFormat()).h(1260, (object)false);
            else if (keyword == iEb.i(-612592305))
                ((qY)this.GetFormat()).h(1090, (object)false);
            else if (keyword == iEb.i(-612591823))
                ((qY)this.GetFormat()).h(1080, (object)false);
            else if (keyword == iEb.i(-612592505))
                ((qY)this.GetFormat()).h(1240, (object)true);
            else if (keyword == iEb.i(-612591910))
                ((qY)this.GetFormat()).h(1250, (object)true);
            else if (keyword == iEb.i(-612592601))
                ((qY)this.GetFormat()).h(1100, (object)true);
            else if (keyword == iEb.i(-612592393))
                ((qY)this.GetFormat()).h(1580, (object)a.q());
            else if (keyword == iEb.i(-612587271))
                ((qY)this.GetFormat()).h(1040, (object)a.C());
            else if (keyword == iEb.i(-612591690))
                ((qY)this.GetFormat()).h(1050, (object)a.C());
            else if (keyword == iEb.i(-612587444))
                this.g().J(this.GetFormat(), 1360);
            else if (keyword == iEb.i(-612591707))
                this.g().J(this.GetFormat(), 1380);
            else if (keyword == iEb.i(-612591728))
                this.g().J(this.GetFormat(), 1350);
            else if (keyword == iEb.i(-612591639))
                this.g().J(this.GetFormat(), 1370);
            else if (keyword == iEb.i(-612591826))
                this.g().J(this.GetFormat(), 1390);
            else if (keyword == iEb.i(-612591841))
                this.g().J(this.GetFormat(), 1400);
            else if (keyword == iEb.i(-612588450))
            {
                // Takes the list whose number is given by the parameter and stores the result of
                // Lists.u under attribute 1120.
                int val = a.q();
                ((qY)this.GetFormat()).h(1120, (object)this.g().T().Lists.u(val));
            }
            else if (keyword == iEb.i(-612587495))
            {
                int num1 = a.q();
                // Turns a negative value into its unsigned byte form. For example, -1 becomes 255
                // and -56 becomes 200.
                if (num1 < 0)
                    num1 = 256 + num1;
                ((qY)this.GetFormat()).h(1110, (object)num1);
            }
            else if (keyword == iEb.i(-612592409))
                ((qY)this.GetFormat()).h(1440, (object)(ZenbeMex.DropCapPosition)a.q());
            else if (keyword == iEb.i(-612592235))
                ((qY)this.GetFormat()).h(1450, (object)a.q());
            else if (keyword == iEb.i(-612592541))
                ((qY)this.GetFormat()).h(1022, (object)true);
            else if (keyword == iEb.i(-612591928))
                ((qY)this.GetFormat()).h(1560, (object)false);
            else if (keyword == iEb.i(-612591964))
                ((qY)this.GetFormat()).h(1560, (object)true);
            else if (keyword == iEb.i(-612592189))
                this.SetIndent(this.g().ba() ? 1160 : 1620, a.q());
            else if (keyword == iEb.i(-613075289))
                this.SetIndent(this.g().ba() ? 1150 : 1630, a.q());
            else if (keyword == iEb.i(-612592719))
                this.SetIndent(1160, a.q());
            else if (keyword == iEb.i(-612592726))
                this.SetIndent(1150, a.q());
            else if (keyword == iEb.i(-612592357))
            {
                int num5 = a.q();
                // A value of 0 falls back to 240. The sign of the value only picks the rule: 360
                // gives 360 AtLeast, -360 gives 360 Exactly, and 0 gives 240 AtLeast.
                this.GetFormat().K(num5 != 0 ? System.Math.Abs(num5) : 240);
                this.GetFormat().Ya(num5 >= 0 ? ZenbeMex.LineSpacingRule.AtLeast : ZenbeMex.LineSpacingRule.Exactly);
            }
            else if (keyword == iEb.i(-612591930))
            {
                // Switches the rule to Multiple only when a.C() is true, and leaves it as it is
                // otherwise.
                if (a.C())
                    this.GetFormat().Ya(ZenbeMex.LineSpacingRule.Multiple);
            }
            else if (keyword == iEb.i(-612591685) || keyword == iEb.i(-612592629))
                ((qY)this.GetFormat()).h(1280, (object)(ZenbeMex.OutlineLevel)a.q());
            else if (keyword == iEb.i(-612592729))
                this.tabStop.Alignment = ZenbeMex.TabAlignment.Right;
            else if (keyword == iEb.i(-612592752))
                this.tabStop.Alignment = ZenbeMex.TabAlignment.Center;
            else if (keyword == iEb.i(-612591644))
                this.tabStop.Alignment = ZenbeMex.TabAlignment.Decimal;
            else if (keyword == iEb.i(-612592329))
            {
                // The bar alignment adds its tab stop right away, using this keyword's value as
                // the position. The other alignment keywords only change the pending tab stop
                // until the position keyword comes.
                this.tabStop.Alignment = ZenbeMex.TabAlignment.Bar;
                this.AddTabStop(a);
            }
            else if (keyword == iEb.i(-612592252))
                this.tabStop.Alignment = ZenbeMex.TabAlignment.List;
            else if (keyword == iEb.i(-612592363))
                this.AddTabStop(a);
            else if (keyword == iEb.i(-612587499))
                ((qY)this.GetFormat()).h(1310, (object)a.q());
            else if (keyword == iEb.i(-612587519))
                ((qY)this.GetFormat()).h(1430, G5a.V(a.q()));
            else if (keyword == iEb.i(-612587395) || keyword == iEb.i(-612591860))
                ((qY)this.GetFormat()).h(1292, (object)a.q());
            else if (keyword == iEb.i(-612587415) || keyword == iEb.i(-612591747))
                ((qY)this.GetFormat()).h(1302, (object)a.q());
            else if (keyword == iEb.i(-612591781) || keyword == iEb.i(-612592076) || keyword == iEb.i(-612592010)
                || keyword == iEb.i(-612592037) || keyword == iEb.i(-612592137) || keyword == iEb.i(-612592463))
                ((qY)this.GetFormat()).h(1340, (object)G5a.F(a.x()));
            else if (keyword == iEb.i(-612591766))
                ((qY)this.GetFormat()).h(1520, (object)a.C());
            else if (keyword == iEb.i(-612592425))
                ((qY)this.GetFormat()).h(1500, (object)a.q());
            else if (keyword == iEb.i(-612592441))
                ((qY)this.GetFormat()).h(1490, (object)a.q());
            else if (keyword == iEb.i(-612591800))
                c5a.b(this.GetShading(), a);
            else if (keyword == iEb.i(-612591729))
                c5a.d(this.g(), this.GetShading(), a);
            else if (keyword == iEb.i(-612591622))
                c5a.e(this.g(), this.GetShading(), a);
            else if (keyword == iEb.i(-612591892))
                this.g().E(this.g().V()[a.q()]);
            else if (keyword == iEb.i(-612592094))
                this.g().ja(G5a.v(a.q()));
            else if (keyword == iEb.i(-612592477))
                ((qY)this.GetFormat()).h(1660, (object)a.C());
            else if (keyword == iEb.i(-612592154))
                ((qY)this.GetFormat()).h(1145, (object)true);
            else if (keyword == iEb.i(-612587275))
                ((qY)this.GetFormat()).h(1585, (object)a.q());
            else if (keyword == iEb.i(-612592052) || keyword == iEb.i(-612592491) || keyword == iEb.i(-612592585)
                || keyword == iEb.i(-612592513) || keyword == iEb.i(-612592568))
                ((qY)this.GetFormat()).h(1590, (object)G5a.S(a.x()));
            else if (keyword == iEb.i(-612587419) || keyword == iEb.i(-612591943) || keyword == iEb.i(-612592207)
                || keyword == iEb.i(-612592295) || keyword == iEb.i(-612592755))
                this.g().D(a.x());
            else if (keyword == iEb.i(-612592369))
            {
                // 10 maps to the medium form and 20 to the high form. Every other value, 0
                // included, maps to the low form.
                int num4 = a.q();
                if (num4 == 10)
                    ((qY)this.GetFormat()).h(1610, (object)ZenbeMex.ParagraphAlignment.ArabicMediumKashida);
                else if (num4 == 20)
                    ((qY)this.GetFormat()).h(1610, (object)ZenbeMex.ParagraphAlignment.ArabicHighKashida);
                else
                    ((qY)this.GetFormat()).h(1610, (object)ZenbeMex.ParagraphAlignment.ArabicLowKashida);
            }
            else if (keyword == iEb.i(-612592263))
                ((qY)this.GetFormat()).h(1610, (object)ZenbeMex.ParagraphAlignment.ThaiDistributed);
            else
                return this.ReadListKeyword(a);
            // Reached only when one of the branches above handled the keyword. Unmatched keywords
            // go to ReadListKeyword, and its result becomes the return value.
            return true;
        }

        private void SetStyle(int style)
        {
            // Values above 31681 are ignored without any error.
            if (style <= 31681)
                this.g().na().k(style);
        }

        /// <summary>
        /// Covers the list-related keywords. It returns false when none of them match, so the
        /// caller can report the word as unhandled.
        /// </summary>
        private bool ReadListKeyword(o5a a)
        {
            string keyword = a.x();
            if (keyword == iEb.i(-612592762))
            {
                // Each of these three branches first calls EnsureListData, which creates the list
                // data and attaches it to the format if needed.
                this.EnsureListData();
                this.listData.d(this.g().V()[a.q()]);
            }
            else if (keyword == iEb.i(-612592649))
            {
                this.EnsureListData();
                this.listData.f(G5a.v(a.q()));
            }
            else if (keyword == iEb.i(-612592702))
            {
                this.EnsureListData();
                // The order matters here: EnsureListData has just set l(true), and this line
                // changes it back to false before k(true) is set.
                this.listData.l(false);
                this.listData.k(true);
            }
            else if (keyword == iEb.i(-612592886))
                this.BeginListData(a);
            else if (keyword == iEb.i(-612592668))
                this.EndListData();
            else if (keyword == iEb.i(-612592848))
                this.listText.r((byte)a.q());
            else if (keyword == iEb.i(-612592850))
            {
                // Writes up to nine bytes in order and ignores any further bytes. It uses listData
                // as it stands, without calling EnsureListData.
                if (this.byteIndex < 9)
                {
                    byte[] bt = this.listData.m();
                    bt[this.byteIndex++] = (byte)a.q();
                }
            }
            else if (keyword == iEb.i(-612592868))
            {
                if (this.numberStyleIndex < 18)
                {
                    // Builds each 16-bit value low byte first. At index 0 the byte is shifted by
                    // 0, and at index 1 it is shifted by 8. When Fs.V accepts the index, the
                    // combined value is stored at index/2 and the accumulator is cleared.
                    int num1 = this.numberStyleIndex & 1;
                    this.numberStyleValue |= (byte)a.q() << num1 * 8;
                    if (Fs.V(this.numberStyleIndex))
                    {
                        this.listData.n()[this.numberStyleIndex / 2] = (ZenbeMex.NumberStyle)this.numberStyleValue;
                        this.numberStyleValue = 0;
                    }
                    this.numberStyleIndex++;
                }
            }
            else if (keyword == iEb.i(-612592683))
            {
                if (this.flagIndex < 36)
                {
                    // Builds ints with the low byte first. Flag index 5, for example, goes into
                    // word 1 and is shifted left by 8 bits. The bytes are ORed in, so the array
                    // entries must start from zero for the result to be exact.
                    int num2 = this.flagIndex / 4;
                    int num3 = this.flagIndex & 3;
                    this.listData.o()[num2] |= (byte)a.q() << num3 * 8;
                    this.flagIndex++;
                }
            }
            else
                return false;
            return true;
        }

        private void BeginListData(o5a o)
        {
            this.dataPart = o.q();
            // Only the counter or buffer for the selected part is reset. Any value other than 0 to
            // 3 resets nothing, but it is still stored in dataPart.
            switch (this.dataPart)
            {
                case 0: this.listText = new Te(); break;
                case 1: this.byteIndex = 0; break;
                case 2: this.numberStyleValue = 0; this.numberStyleIndex = 0; break;
                case 3: this.flagIndex = 0; break;
            }
        }

        private void EndListData()
        {
            // Only the text part (0) needs finishing work when it ends. The byte, style and flag
            // parts are written straight into listData as their keywords arrive.
            if (this.dataPart != 0)
                return;
            this.ApplyListText();
        }

        private void ApplyListText()
        {
            // The first two bytes of the collected text are skipped. The rest is decoded as
            // little-endian UTF-16, so for Q() = 6 four bytes are copied from offset 2 and give
            // two characters. A result of 2 or less leaves the list data's text unchanged.
            int num = this.listText.Q() - 2;
            if (num <= 0)
                return;
            byte[] bytes = new byte[num];
            this.listText.D(2, bytes, 0, num);
            this.listData.q(Encoding.Unicode.GetString(bytes));
        }

        private void EnsureListData()
        {
            // The list data is created only once per reset, but it is marked with l(true) and set
            // on the format again through Ua on every call.
            if (this.listData == null)
                this.listData = new Zab();
            this.listData.l(true);
            this.GetFormat().Ua(this.listData);
        }

        private void AddTabStop(o5a o)
        {
            // Creates the tab stop collection the first time a tab stop is added to this format.
            if (this.GetFormat().Va() == null)
                this.GetFormat().Wa(new ZenbeMex.TabStopCollection());
            this.tabStop.g(o.q());
            this.GetFormat().Va().Add(this.tabStop);
            // A new instance is needed so that later alignment or leader keywords do not change
            // the tab stop just added.
            this.tabStop = new ZenbeMex.TabStop();
        }

        /// <summary>
        /// Tries the lookup tables of A5a one after another and uses the first one that does not
        /// return int.MinValue. The order of the checks decides which attribute a word goes to if
        /// more than one table would match it.
        /// </summary>
        protected override bool Z3a1RIe(o5a a)
        {
            int value = A5a.l(a.x());
            if (value != int.MinValue)
            {
                ((qY)this.GetFormat()).h(1610, (object)(ZenbeMex.ParagraphAlignment)value);
                return true;
            }
            value = A5a.n(a.x());
            if (value != int.MinValue)
            {
                ((qY)this.GetFormat()).h(1510, (object)(ZenbeMex.BaselineAlignment)value);
                return true;
            }
            value = A5a.m(a.x());
            if (value != int.MinValue)
            {
                // The leader is stored on the pending tab stop, not on the format, so it only
                // takes effect when AddTabStop runs.
                this.tabStop.Leader = (ZenbeMex.TabLeader)value;
                return true;
            }
            value = A5a.q(a.x());
            if (value != int.MinValue)
            {
                ((qY)this.GetFormat()).h(1290, (object)(ZenbeMex.Drawing.HorizontalAlignment)value);
                return true;
            }
            value = A5a.r(a.x());
            if (value != int.MinValue)
            {
                ((qY)this.GetFormat()).h(1300, (object)(ZenbeMex.Drawing.VerticalAlignment)value);
                return true;
            }
            value = A5a.o(a.x());
            if (value != int.MinValue)
            {
                ((qY)this.GetFormat()).h(1320, (object)(ZenbeMex.Drawing.RelativeHorizontalPosition)value);
                return true;
            }
            value = A5a.p(a.x());
            if (value != int.MinValue)
            {
                ((qY)this.GetFormat()).h(1330, (object)(ZenbeMex.Drawing.RelativeVerticalPosition)value);
                return true;
            }
            value = A5a.k(a.x());
            if (value != int.MinValue)
            {
                c5a.f(this.GetShading(), (ZenbeMex.TextureIndex)value);
                return true;
            }
            value = A5a.s(a.x());
            // If none of the tables match, it returns false and the word is reported as unhandled.
            if (value == int.MinValue)
                return false;
            ((qY)this.GetFormat()).h(1480, (object)(ZenbeMex.TextOrientation)value);
            return true;
        }

        private void SetIndent(int attribute, int value)
        {
            // A value that passes cwa.Ib is written into the format under the given key. Any other
            // value is not stored and is passed to this.g().I instead.
            if (cwa.Ib(value, ZenbeMex.LoadFormat.Rtf))
            {
                this.GetFormat()[attribute] = value;
            }
            else
            {
                this.g().I(iEb.i(-613374728), new object[] { value });
            }
        }

        private cwa GetFormat()
        {
            return this.GetSaver().b;
        }

        /// <summary>
        /// The saver given to the constructor takes precedence. Without one, the saver is looked up
        /// again on every call, so the format that is written can change when that lookup result
        /// changes.
        /// </summary>
        private V3a GetSaver()
        {
            if (this.pPrSaver != null)
                return this.pPrSaver;
            return this.g().ka().f();
        }

        private ZenbeMex.Shading GetShading()
        {
            // Gets the shading held under attribute 1460 of the current format. The shading
            // keywords and the texture value all work on this object.
            return c5a.a(this.GetFormat(), 1460);
        }
    }
}
