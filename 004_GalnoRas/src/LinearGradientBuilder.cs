/*
 * Collects the parts of a CSS linear gradient and then builds it. The direction may be set once,
 * as an angle, a side or a corner, while aean and the color stops in aeao come from the base
 * class. CreateGradient checks these inputs, calls the LinearGradient.alar overload that matches
 * the chosen direction with the first two stops, and then appends the rest.
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;
using System.Linq;

internal sealed class LinearGradientBuilder : GradientBuilderBase
{
    /// <summary>
    /// Records which of the three direction fields is in use; it stays NotSpecified until one Add
    /// method succeeds.
    /// </summary>
    private LinearGradient.GradientAngleSpec _angleSpec;

    private AngleValue _angle;

    private Side _side;

    private Corner _corner;

    internal void AddAngle(AngleValue angle)
    {
        // Each Add method succeeds only on a builder with no direction yet. A second direction of
        // any kind, such as an angle after a side, throws and names the one already set.
        if (_angleSpec == LinearGradient.GradientAngleSpec.NotSpecified)
        {
            _angleSpec = LinearGradient.GradientAngleSpec.Angle;
            _angle = angle;
            return;
        }
        throw new InvalidOperationException(string.Format("Cannot add an angle '{0}', because this instance is already initialized with '{1}'", angle.SerializeDefault(), _angleSpec.ToString()));
    }

    internal void AddSide(Side side)
    {
        if (_angleSpec == LinearGradient.GradientAngleSpec.NotSpecified)
        {
            _angleSpec = LinearGradient.GradientAngleSpec.Side;
            _side = side;
            return;
        }
        throw new InvalidOperationException(string.Format("Cannot add a side '{0}', because this instance is already initialized with '{1}'", side, _angleSpec.ToString()));
    }

    internal void AddCorner(Corner corner)
    {
        if (_angleSpec == LinearGradient.GradientAngleSpec.NotSpecified)
        {
            _angleSpec = LinearGradient.GradientAngleSpec.Corner;
            _corner = corner;
            return;
        }
        throw new InvalidOperationException(string.Format("Cannot add a corner '{0}', because this instance is already initialized with '{1}'", corner, _angleSpec.ToString()));
    }

    internal LinearGradient CreateGradient()
    {
        // aean must be set before building; the error text calls it the repeating flag.
        if (!aean.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot generate linear gradient, because its 'repeating' flag is not set", Array.Empty<object>()));
        }
        if (aeao.Count < 2)
        {
            throw new InvalidOperationException(string.Format("Cannot generate linear gradient, because count of its color stops = '{0}', while minimum 2 color stops are required", aeao.Count));
        }
        // Only the first two stops go to alar; with no direction set, the overload without a
        // direction argument is used.
        LinearGradient gradient = _angleSpec switch
        {
            LinearGradient.GradientAngleSpec.Angle =>
                LinearGradient.alar(aean.Value, _angle, aeao[0], aeao[1]),
            LinearGradient.GradientAngleSpec.Side =>
                LinearGradient.alar(aean.Value, _side, aeao[0], aeao[1]),
            LinearGradient.GradientAngleSpec.Corner =>
                LinearGradient.alar(aean.Value, _corner, aeao[0], aeao[1]),
            LinearGradient.GradientAngleSpec.NotSpecified =>
                LinearGradient.alar(aean.Value, aeao[0], aeao[1]),
            _ =>
                throw new InvalidOperationException(string.Format("Internal error - Unexpected value '{0}' of 'LinearGradient.AngleSpec' enum", _angleSpec)),
        };
        if (aeao.Count > 2)
        {
            // Example: with four stops, alar receives stops 0 and 1, and then aogk appends stops 2
            // and 3 in order.
            for (int i = 2; i < aeao.Count; i++)
            {
                gradient.aogk(aeao[i]);
            }
        }
        return gradient;
    }
}
