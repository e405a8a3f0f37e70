/*
 * Reads one chart series element from the reader into a new ChartSeries bound to the chart. When
 * the element is in the DrawingML ChartEx namespace, its attributes are read first. Its children
 * are then consumed by name until the element ends, each one routed to a ChartSeries setter, its
 * property bag (U().A()) or an Mwa helper; unrecognised attributes and elements are skipped
 * through Q9. Afterwards b drops or adds per-point invert-if-negative values, and R() is called
 * before the series is returned.
 */
using ZenbeMex.Drawing.Charts;

internal sealed class Owa : Q9
{
    private Owa()
    {
    }

    internal static ChartSeries a(DEa reader, J2 chart, xf<ChartSeries> series)
    {
        Mua mua = reader.AEa1RIb();
        ChartSeries chartSeries = new ChartSeries(chart);
        // The element's own name bounds the child loop below, so it is captured before attributes
        // are read.
        string text = ((Lua)mua).z();
        if (mua.C() == Iva.m(Hva.DrawingMLChartEx, false))
        {
            // Attributes are read one at a time until r() reports none left, and each one is
            // matched by name.
            while (((Lua)mua).r())
            {
                string attributeName = ((Lua)mua).z();
                if (!(attributeName == iEb.i(-613416381)))
                {
                    if (attributeName == iEb.i(-612898796))
                    {
                        chartSeries.la(((Lua)mua).Lua1RIu());
                        continue;
                    }
                    if (attributeName == iEb.i(-613416528))
                    {
                        int index = mua.G();
                        // An index within the chart's ea() count links the series immediately; a
                        // larger index is handed to series.q together with the series instead.
                        if (index < chart.ea().j())
                        {
                            chartSeries.Wa(chart.ea()[index]);
                        }
                        else
                        {
                            series.q(chartSeries, index);
                        }
                    }
                    else if (attributeName == iEb.i(-613409933))
                    {
                        chartSeries.na(((Lua)mua).B());
                    }
                    else if (attributeName == iEb.i(-613416543))
                    {
                        chartSeries.N(mua.G());
                    }
                    else
                    {
                        Q9.d(mua);
                    }
                    continue;
                }
                chartSeries.Va(Hwa.ab(((Lua)mua).B()));
            }
            mua.q();
        }
        while (mua.d(text))
        {
            string elementName = mua.z();
            if (elementName == iEb.i(-613409250))
            {
                chartSeries.L(mua.x(0));
            }
            else if (elementName == iEb.i(-613415040))
            {
                chartSeries.M(mua.x(0));
            }
            else if (elementName == iEb.i(-613410244))
            {
                chartSeries.U().A().f(R0.b, (object)mua.x(0));
            }
            else if (elementName == iEb.i(-613410260))
            {
                chartSeries.U().A().f(R0.c, (object)mua.z(true));
            }
            else if (elementName == iEb.i(-613410097))
            {
                chartSeries.U().A().f(R0.d, (object)mua.z(true));
            }
            else if (elementName == iEb.i(-613411687))
            {
                chartSeries.Smooth = mua.z(true);
            }
            else if (elementName == iEb.i(-613098968))
            {
                chartSeries.za(Hwa.Ea(mua.w(string.Empty)));
            }
            else if (elementName == iEb.i(-613411967) || elementName == iEb.i(-613416480))
            {
                Mwa.V(reader, chartSeries.Da().o());
            }
            else if (elementName == iEb.i(-613115067) || elementName == iEb.i(-613416483))
            {
                Mwa.V(reader, chartSeries.Ea().o());
            }
            else if (elementName == iEb.i(-613416490))
            {
                Mwa.V(reader, chartSeries.Fa().o());
            }
            else if (elementName == iEb.i(-613410759))
            {
                chartSeries.pa(Mwa.U(reader));
            }
            else if (elementName == iEb.i(-613411653))
            {
                // The marker is created against the chart, filled by Mwa.P, and then stored in the
                // property bag under R0.e.
                ChartMarker chartMarker = new ChartMarker(chart);
                Mwa.P(reader, chartMarker);
                chartSeries.U().A().f(R0.e, chartMarker);
            }
            else if (elementName == iEb.i(-613416147) || elementName == iEb.i(-613416647))
            {
                chartSeries.oa(Mwa.Q(reader, chart, chartSeries));
            }
            else if (elementName == iEb.i(-613416559) || elementName == iEb.i(-613416565))
            {
                chartSeries.DataPoints.f(Mwa.N(reader, chart));
            }
            else if (elementName == iEb.i(-613409759))
            {
                chartSeries.U().A().f(R0.g, Mwa.O(mua));
            }
            else if (elementName == iEb.i(-613414955))
            {
                chartSeries.qa(Mwa.Z(reader));
            }
            else if (elementName == iEb.i(-613089508))
            {
                chartSeries.Oa(Mwa.B(reader));
            }
            else if (elementName == iEb.i(-613412446))
            {
                B1 b = new B1();
                Mwa.b(reader, b);
                chartSeries.U().A().f(R0.f, b);
            }
            else if (elementName == iEb.i(-613415153))
            {
                chartSeries.Ta(Mwa.da(reader));
            }
            else if (elementName == iEb.i(-613416570))
            {
                chartSeries.O(mua.x(-1));
            }
            else if (elementName == iEb.i(-613416459))
            {
                chartSeries.P(mua.x(-1));
            }
            else if (elementName == iEb.i(-613415193))
            {
                Mwa.ea(reader, chartSeries.Xa());
            }
            else if (elementName == iEb.i(-613412273))
            {
                ((n0)chartSeries).n01RIb(dxa.c(reader));
            }
            else
            {
                Q9.b(mua);
            }
        }
        Owa.b(chartSeries);
        chartSeries.R();
        return chartSeries;
    }

    /// <summary>
    /// Runs only when the series bag holds an explicit R0.c value. A point whose own R0.c matches
    /// the series' InvertIfNegative has that entry removed. A point without its own value gets the
    /// stored flag written explicitly when the getter and stored value differ. For example, with a
    /// getter of true and a stored false, such points receive false.
    /// </summary>
    private static void b(ChartSeries chartSeries)
    {
        S0 s = chartSeries.U().A();
        if (s.k(R0.c))
        {
            bool invertIfNegative = chartSeries.InvertIfNegative;
            bool flag = (bool)s.j(R0.c);
            foreach (ChartDataPoint current in chartSeries.DataPoints.n())
            {
                if (current.A().k(R0.c))
                {
                    if (current.InvertIfNegative == invertIfNegative)
                    {
                        current.A().g(R0.c);
                    }
                }
                else if (invertIfNegative != flag)
                {
                    current.InvertIfNegative = flag;
                }
            }
        }
    }
}
