/*
 * Converts a shape element into geometry with stroke, fill and marker settings. ConvertShape and
 * ConvertLastChild both go through CreateShape. There ReadAttributes parses the element's
 * attributes into a U6a and stores it on the element with za, and BuildShape reads it back with
 * ya. BuildShape picks geometry by element.xOa1RIj() and then applies stroke, fill and opacity.
 * ConvertShape passes the finished shape and then any markers to state.s, while ConvertLastChild
 * returns shape.k() with an optional transform. Linear gradient fills are refitted to the shape
 * bounds, and dash arrays are scaled by the stroke width and adjusted for caps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenbeMex.Shared
{
    /// <summary>
    /// Handler for convert shapes line, polyline, polygon, rect, circle, ellipse and path.
    /// </summary>
    internal static class V6a
    {
        /// <summary>
        /// A null from CreateShape, such as for a rectangle whose width or height is caught by
        /// Fs.y, adds nothing. Otherwise the shape goes to state.s before AddMarkers, so any
        /// markers are passed after it.
        /// </summary>
        internal static void ConvertShape(S6a state, E6a element)
        {
            hu shape = CreateShape(state, element);
            if (shape != null)
            {
                state.s(shape);
                AddMarkers(shape, element, state);
            }
        }

        /// <summary>
        /// Converts the last child element to geometry.
        /// </summary>
        internal static kj ConvertLastChild(S6a state, E6a element)
        {
            // Only the last child is converted; an element with no children yields null.
            if (element.T().Count == 0)
                return null;

            E6a lastChild = element.T()[element.T().Count - 1];
            hu shape = CreateShape(state, lastChild);
            if (shape == null)
                return null;

            // The transform comes from the parent element, with the child shape's Tt1RIa() passed
            // in, and is applied to the geometry only when Y6a.c returns one.
            ri transform = Y6a.c(state, element, shape.Tt1RIa());
            if (transform != null)
                shape.k().g(transform);

            return shape.k();
        }

        private static hu CreateShape(S6a state, E6a element)
        {
            // ReadAttributes must run first, because it stores the U6a that BuildShape fetches
            // with element.ya().
            ReadAttributes(state, element);
            return BuildShape(element, state);
        }

        /// <summary>
        /// Reads geometry attributes of the element.
        /// </summary>
        private static void ReadAttributes(S6a state, E6a element)
        {
            // Each read passes the new object's own current value as the default, so an absent
            // attribute leaves that value as constructed.
            U6a attributes = new U6a();
            attributes.G(Y6a.f(element, iEb.i(-612399355), attributes.E()));
            attributes.H(Y6a.f(element, iEb.i(-612983554), attributes.F()));
            attributes.C(Y6a.g(state, element, iEb.i(-613124118), attributes.u()));
            attributes.D(Y6a.g(state, element, iEb.i(-613124123), attributes.v()));
            // These three reads each pass the current o() as the default, so each later read
            // starts from the result of the one before; x() below follows the same chain.
            attributes.w(Y6a.g(state, element, iEb.i(-612978637), attributes.o()));
            attributes.w(Y6a.g(state, element, iEb.i(-613124309), attributes.o()));
            attributes.w(Y6a.g(state, element, iEb.i(-613124104), attributes.o()));
            attributes.x(Y6a.g(state, element, iEb.i(-612983706), attributes.p()));
            attributes.x(Y6a.g(state, element, iEb.i(-613124318), attributes.p()));
            attributes.x(Y6a.g(state, element, iEb.i(-613124109), attributes.p()));
            // These two values default to 0 rather than to the object's current value.
            attributes.A(Y6a.g(state, element, iEb.i(-612398011), 0f));
            attributes.B(Y6a.g(state, element, iEb.i(-612398148), 0f));

            // When both radii are given and one of them is zero, both are reset.
            if (element.U(iEb.i(-612398011)) && element.U(iEb.i(-612398148)))
            {
                // Resetting both keeps CreateRectanglePath from substituting one value for the
                // other when both were given.
                if (Fs.y(attributes.s()) || Fs.y(attributes.t()))
                {
                    attributes.B(0f);
                    attributes.A(0f);
                }
            }

            // When this attribute passes VO.d, the value read into s() is copied to t(), so both
            // radii match.
            if (VO.d(element.xOa1RIf(iEb.i(-612983786))))
            {
                attributes.A(Y6a.g(state, element, iEb.i(-612983786), attributes.s()));
                attributes.B(attributes.s());
            }

            // This is the same Y6a.c call that ConvertLastChild uses, with the current I() passed
            // in; BuildShape hands a non-null result to Tt1RIb.
            attributes.J(Y6a.c(state, element, attributes.I()));
            attributes.y((float)Y6a.e(state, element, iEb.i(-612939506), 0d));
            attributes.z((float)Y6a.e(state, element, iEb.i(-612939402), 0d));

            // References are resolved through state only when the text passes VO.d; the two marker
            // references go through state.v, and this one goes through state.t.
            string referenceValue = element.da().l(iEb.i(-613124481));
            if (VO.d(referenceValue))
                attributes.L(state.t(referenceValue));

            string startMarkerReference = element.da().l(iEb.i(-612486301));
            if (VO.d(startMarkerReference))
                attributes.O(state.v(startMarkerReference));

            string endMarkerReference = element.da().l(iEb.i(-612486399));
            if (VO.d(endMarkerReference))
                attributes.P(state.v(endMarkerReference));

            // Storing the attributes on the element lets BuildShape and AddMarkers read them back
            // with ya().
            element.za(attributes);
        }

        /// <summary>
        /// Creates a new shape with geometry and graphic attributes of the element.
        /// </summary>
        private static hu BuildShape(E6a element, S6a state)
        {
            hu shape = new hu();
            U6a attributes = element.ya();
            if (attributes.I() != null)
                shape.Tt1RIb(attributes.I());

            string shapeType = element.xOa1RIj();
            // Geometry is chosen by comparing element.xOa1RIj() with fixed keys, and AddMarkers
            // and ApplyFill test the same keys.
            if (shapeType == iEb.i(-612897654))
            {
                if (VO.d(attributes.F()))
                {
                    // The parser is built over shape.k() and fills it from the F() text; without
                    // accepted text the shape keeps no path geometry.
                    P6a pathParser = new P6a(shape.k());
                    pathParser.h(attributes.F(), state);
                }
            }
            else if (shapeType == iEb.i(-613124542))
            {
                // A width or height caught by Fs.y gives no shape at all and skips styling, so
                // ConvertShape adds nothing and ConvertLastChild returns null.
                if (Fs.y(attributes.r()) || Fs.y(attributes.q()))
                    return null;

                nj rectangle = CreateRectanglePath(
                    new RectangleF(attributes.o(), attributes.p(), attributes.q(), attributes.r()),
                    attributes.s(), attributes.t());
                shape.k().k().Add(rectangle);
            }
            else if (shapeType == iEb.i(-612939527) || shapeType == iEb.i(-613120321))
            {
                nj ellipse = new nj();
                // The box is centred on (o, p): centre (50, 40) with s() 10 and t() 5 gives a box
                // at (40, 35), sized 20 by 10.
                ellipse.p(new aj(new RectangleF(attributes.o() - attributes.s(), attributes.p() - attributes.t(),
                    attributes.s() * 2f, attributes.t() * 2f)));
                shape.k().k().Add(ellipse);
            }
            else if (shapeType == iEb.i(-613116047))
            {
                shape.k().k().Add(nj.f(new PointF(attributes.o(), attributes.p()),
                    new PointF(attributes.u(), attributes.v())));
            }
            else if (shapeType == iEb.i(-612399316))
            {
                // The polyline and polygon branches differ only in the last flag passed to nj.d.
                shape.k().k().Add(nj.d(ParsePoints(attributes.E()), false, false));
            }
            else if (shapeType == iEb.i(-612602208))
            {
                shape.k().k().Add(nj.d(ParsePoints(attributes.E()), false, true));
            }
            else
            {
                // An unrecognised type only raises a warning; the shape is still styled and
                // returned with no geometry added here.
                state.r(WarningType.UnexpectedContent, string.Format(iEb.i(-612554489), element.xOa1RIj()));
            }

            // Style is applied after geometry, because ApplyFill measures the shape bounds for
            // referenced fills.
            ApplyStyle(shape, element, state);
            shape.Ut1RIb(attributes.K());
            return shape;
        }

        /// <summary>
        /// Adds start and end markers to the paths of line, polyline, polygon and path.
        /// </summary>
        private static void AddMarkers(hu shape, E6a element, S6a state)
        {
            U6a attributes = element.ya();
            // Nothing happens unless M() or N() holds a value.
            if (attributes.M() == null && attributes.N() == null)
                return;

            string shapeType = element.xOa1RIj();
            // Markers apply only to the four keys that BuildShape handles with nj.f, the two nj.d
            // calls and the path parser.
            if (shapeType != iEb.i(-613116047) && shapeType != iEb.i(-612399316) &&
                shapeType != iEb.i(-612602208) && shapeType != iEb.i(-612897654))
                return;

            // The width falls back to 1 when shape.h() is null.
            float strokeWidth = shape.h() != null ? shape.h().z() : 1f;
            // Each path with commands is handled separately, so geometry with several paths gets
            // markers per path.
            for (int pathIdx = 0; pathIdx < shape.k().k().Count; pathIdx++)
            {
                nj path = shape.k().k()[pathIdx];
                if (path == null || path.x() == 0)
                    continue;

                PointF[] points = GetPathPoints(path);
                // For points p0, p1, p2 the start segment is (p0, p1) and the end segment is (p1,
                // p2); a path yielding fewer than two points gets neither.
                PointF[] startSegment = GetStartSegment(points);
                PointF[] endSegment = GetEndSegment(points);

                if (attributes.M() != null && startSegment != null)
                {
                    Vt startMarker = attributes.M().o(startSegment[0], startSegment[1], strokeWidth);
                    state.s(startMarker);
                }

                if (attributes.N() != null && endSegment != null)
                {
                    Vt endMarker = attributes.N().n(endSegment[0], endSegment[1], strokeWidth);
                    state.s(endMarker);
                }
            }
        }

        /// <summary>
        /// Computes effect key points for beginning of line.
        /// </summary>
        private static PointF[] GetStartSegment(PointF[] path)
        {
            if (path == null || path.Length <= 1)
                return null;
            return new PointF[] { path[0], path[1] };
        }

        /// <summary>
        /// Computes effect key points for end of line.
        /// </summary>
        private static PointF[] GetEndSegment(PointF[] path)
        {
            if (path == null || path.Length <= 1)
                return null;
            return new PointF[] { path[path.Length - 2], path[path.Length - 1] };
        }

        /// <summary>
        /// Converts path to set of points.
        /// </summary>
        private static PointF[] GetPathPoints(nj path)
        {
            // Only wj and ij commands contribute points; any other command is skipped.
            Af pathPointsList = new Af();
            for (int commandIdx = 0; commandIdx < path.x(); commandIdx++)
            {
                hj command = path.y()[commandIdx];
                wj lineTo = command as wj;
                if (lineTo != null)
                    pathPointsList.o(lineTo.e());

                ij curveTo = command as ij;
                if (curveTo != null)
                {
                    pathPointsList.q(curveTo.j());
                    pathPointsList.q(curveTo.k());
                    pathPointsList.q(curveTo.l());
                    pathPointsList.q(curveTo.m());
                }
            }

            // When path.z() holds, the first point is appended again, so the end segment runs from
            // the last collected point back to the first.
            if (pathPointsList.M() > 0 && path.z())
                pathPointsList.q(pathPointsList[0]);

            return pathPointsList.K();
        }

        /// <summary>
        /// Creates path for round rectangle.
        /// </summary>
        private static nj CreateRectanglePath(RectangleF rect, float xRadius, float yRadius)
        {
            // When Fs.y holds for both values, the plain result of nj.g is used.
            if (Fs.y(xRadius) && Fs.y(yRadius))
                return nj.g(rect);

            // When one of radius parameter is equal 0, the other one is used.
            xRadius = Fs.y(xRadius) ? yRadius : xRadius;
            // This test sees the already updated xRadius, but the case where both are caught
            // returned above, so at most one value is replaced.
            yRadius = Fs.y(yRadius) ? xRadius : yRadius;

            // Each corner gets an aj built from a box twice the radius in size, with angle pairs
            // (180, 90), (270, 90), (0, 90) and (90, 90). For rect (0, 0, 100, 50) with radii 10
            // and 5, the boxes are 20 by 10 at (0, 0), (80, 0), (80, 40) and (0, 40).
            aj angle01 = new aj(
                new RectangleF(rect.Left, rect.Top, xRadius * 2f, yRadius * 2f), 180d, 90d);
            aj angle02 = new aj(
                new RectangleF(rect.Right - xRadius * 2f, rect.Top, xRadius * 2f, yRadius * 2f), 270d, 90d);
            aj angle03 = new aj(
                new RectangleF(rect.Right - xRadius * 2f, rect.Bottom - yRadius * 2f, xRadius * 2f, yRadius * 2f), 0d, 90d);
            aj angle04 = new aj(
                new RectangleF(rect.Left, rect.Bottom - yRadius * 2f, xRadius * 2f, yRadius * 2f), 90d, 90d);

            nj path = new nj();
            path.p(angle01);
            path.p(angle02);
            path.p(angle03);
            path.p(angle04);
            path.A(true);

            return path;
        }

        #region Style specific methods.
        private static void ApplyStyle(hu shape, E6a element, S6a state)
        {
            // Stroke is applied before fill, and fill opacity is applied only when shape.i() is
            // set.
            ApplyStroke(shape, element);
            ApplyFill(shape, element, state);
            if (shape.i() != null)
                ApplyOpacity(shape.i(), Y6a.k(element, iEb.i(-613125192)));
        }

        private static void ApplyFill(hu shape, E6a element, S6a state)
        {
            // The line key gets no fill and no fill rule.
            if (element.xOa1RIj() == iEb.i(-613116047))
                return;

            // Only the one compared key selects WDb.Alternate; any other value selects Winding.
            shape.k().m(element.da().k(iEb.i(-613125239)) != iEb.i(-613125221) ? WDb.Winding : WDb.Alternate);

            // When the fill property is absent, the shape gets a solid zi of Uh.h.
            if (element.da()[iEb.i(-612922015)] == null)
            {
                shape.j(new zi(Uh.h));
                return;
            }

            RGa fillValue = element.da()[iEb.i(-612922015)].f();
            // Either MIa value leaves the shape with no fill set.
            if (fillValue.h(MIa.d) || fillValue.h(MIa.c))
                return;

            string fillReference = element.da().l(iEb.i(-612922015));
            if (VO.d(fillReference))
            {
                // A reference that state.w cannot resolve also leaves the shape unfilled.
                E6a fillElement = state.w(fillReference);
                if (fillElement != null)
                {
                    // The shape bounds are measured before a fill is set and passed to state.u; a
                    // null result leaves the shape unfilled.
                    Fv boundsCalculator = new Fv();
                    RectangleF bounds = boundsCalculator.l(shape);
                    Qh fill = state.u(fillElement, bounds);
                    if (fill == null)
                        return;

                    // Only linear gradients are refitted; any other kind from state.u is used as
                    // returned.
                    if (fill.d() == Sh.LinearGradient)
                        fill = CreateGradientFill(shape, state, (qi)fill, fillElement);

                    shape.j(fill);
                }
            }
            else
            {
                Uh fillColor = element.da().o(iEb.i(-612922015));
                // A missing color, or one for which bc() holds, falls back to Uh.h, as with an
                // absent property.
                shape.j(fillColor == null || fillColor.bc() ? new zi(Uh.h) : new zi(fillColor));
            }
        }

        /// <summary>
        /// Fits the linear gradient to the shape bounds.
        /// </summary>
        private static qi CreateGradientFill(hu shape, S6a state, qi gradient, E6a gradientElement)
        {
            qi gradientFill = (qi)gradient.Qh1RIc();
            H6a gradientAttributes = gradientElement.va();

            // When Tt1RIa() is set, the shape is measured inside a new Vt group rather than on its
            // own.
            Ht boundsSource = shape;
            if (shape.Tt1RIa() != null)
            {
                Vt group = new Vt();
                group.e(shape);
                boundsSource = group;
            }

            RectangleF shapeBounds = new Fv().l(boundsSource);
            // When x() holds, the bounds come from GetViewportBounds instead of from the shape.
            RectangleF bounds = gradientAttributes.x() ? GetViewportBounds(shapeBounds, state) : shapeBounds;
            M6a vector = CreateGradientVector(bounds, gradientAttributes);

            // The gradient is given the bounds first; its stops are then read from d() and
            // converted, and only after that is d given the rotated size.
            gradientFill.d(bounds);
            gradientFill.e(ConvertStops(gradientFill.d(), bounds, gradientAttributes, vector));
            gradientFill.d(GetRotatedSize(bounds, vector.r()));

            // The transform is cleared first and set again only when v() does not hold for the new
            // one.
            ri transform = CreateGradientTransform(bounds, vector.r(), vector.B(), gradientAttributes);
            ((di)gradientFill).d(null);
            if (!transform.v())
                ((di)gradientFill).d(transform);

            return gradientFill;
        }

        private static RectangleF GetViewportBounds(RectangleF bounds, S6a state)
        {
            // The origin moves only into negative coordinates: bounds at X -5, Y 10 give origin
            // (-5, 0). The size is taken from state.M().
            float x = bounds.X < 0f ? bounds.X : 0f;
            float y = bounds.Y < 0f ? bounds.Y : 0f;
            return new RectangleF(x, y, (float)state.M().la(), (float)state.M().ma());
        }

        private static RectangleF GetRotatedSize(RectangleF bounds, float angle)
        {
            // Only the size of the rotated box is kept; its position is reset to (0, 0).
            RectangleF rotatedBounds = Vi.j(bounds, angle);
            return new RectangleF(0f, 0f, rotatedBounds.Width, rotatedBounds.Height);
        }

        private static ri CreateGradientTransform(RectangleF bounds, float angle, bool isFlipped, H6a gradientAttributes)
        {
            // The transform starts from P() when present and from a new ri otherwise; the offset
            // and angle below are both added with aEb.Prepend.
            ri transform = gradientAttributes.P() != null ? gradientAttributes.P() : new ri();
            if (gradientAttributes.y())
            {
                // With y() set, a flipped vector is anchored at the right edge X + Width;
                // otherwise it is anchored at the left edge.
                if (isFlipped)
                    transform.S(bounds.X + bounds.Width, bounds.Y, aEb.Prepend);
                else
                    transform.S(bounds.X, bounds.Y, aEb.Prepend);
            }
            else if (!isFlipped)
            {
                transform.S(bounds.X, bounds.Y, aEb.Prepend);
            }
            else
            {
                // For a flipped vector without y(), the anchor is the first corner that Vi.n
                // returns for the rotated bounds.
                RectangleF rotatedBounds = Vi.j(bounds, angle);
                PointF[] corners = Vi.n(rotatedBounds, angle);
                transform.S(corners[0].X, corners[0].Y, aEb.Prepend);
            }

            transform.Q(angle, aEb.Prepend);
            return transform;
        }

        /// <summary>
        /// Converts gradient stops to positions along the rotated bounds.
        /// </summary>
        private static hi[] ConvertStops(hi[] stops, RectangleF bounds, H6a gradientAttributes, M6a vector)
        {
            // No stops gives an empty array, which also guards the convertedStops[0] access below.
            if (stops.Length == 0)
                return new hi[0];

            // The origin is (Width, 0) only when y() and vector.B() both hold; otherwise it is (0,
            // 0).
            PointF origin = gradientAttributes.y() && vector.B() ? new PointF(bounds.Width, 0f) : new PointF();

            List<hi> convertedStops = new List<hi>();
            RectangleF rotatedBounds = Vi.j(bounds, vector.r());
            float width = rotatedBounds.Width;
            float startOffset = GetStartOffset(gradientAttributes, vector, rotatedBounds);

            List<hi> sourceStops = new List<hi>(stops);
            // When vector.A() holds, the stops are processed in reverse order.
            if (vector.A())
                sourceStops.Reverse();

            foreach (hi stop in sourceStops)
            {
                // Stops are copied first, so setting new positions with f() leaves the source
                // stops untouched.
                hi convertedStop = gradientAttributes.y()
                    ? ConvertStopByDistance(CopyStop(stop), vector, width, origin)
                    : ConvertStopByOffset(CopyStop(stop), vector, width, startOffset);
                // Negative positions are clamped to 0; a position above 1 is clamped only on the
                // last stop, below.
                if (convertedStop.e() < 0f)
                    convertedStop.f(0f);

                convertedStops.Add(convertedStop);
            }

            // The ends are padded with the first and last stops' c() values, so positions 0.2 and
            // 0.7 become 0, 0.2, 0.7 and 1.
            if (convertedStops[0].e() > 0f)
                convertedStops.Insert(0, new hi(convertedStops[0].c(), 0f));

            hi lastStop = convertedStops[convertedStops.Count - 1];
            if (lastStop.e() < 1f)
                convertedStops.Add(new hi(lastStop.c(), 1f));
            else if (lastStop.e() > 1f)
                lastStop.f(1f);

            return convertedStops.ToArray();
        }

        private static float GetStartOffset(H6a gradientAttributes, M6a vector, RectangleF rotatedBounds)
        {
            // Without x() the offset is 0. With it, the offset is the distance from the vector
            // start (k, l) to the line through the first and fourth corners of the rotated bounds.
            if (!gradientAttributes.x())
                return 0f;

            PointF[] corners = Vi.n(rotatedBounds, vector.r());
            return GetDistanceToLine(corners[0], corners[3], new PointF(vector.k(), vector.l()));
        }

        private static hi CopyStop(hi stop)
        {
            return new hi(stop.c(), stop.e());
        }

        private static hi ConvertStopByDistance(hi stop, M6a vector, float width, PointF origin)
        {
            float position = stop.e();
            // With vector.B() the position is mirrored, so 0.25 becomes 0.75.
            if (vector.B())
                position = 1f - position;

            // The point lies q() * position along the direction (o/q, p/q) from (k, l): start (0,
            // 0), o 3, p 4 and position 0.5 give (1.5, 2). The Vi.w result from the origin to that
            // point, divided by the width, becomes the new position.
            float distance = vector.q() * position;
            float cos = vector.o() / vector.q();
            float sin = vector.p() / vector.q();
            float x = vector.k() + distance * cos;
            float y = vector.l() + distance * sin;
            float length = Vi.w(origin, new PointF(x, y));
            stop.f(length / width);
            return stop;
        }

        private static hi ConvertStopByOffset(hi stop, M6a vector, float width, float startOffset)
        {
            float distance = vector.q() * stop.e();
            // With q() 100, position 0.25, start offset 20 and width 200, the result is (20 + 25)
            // / 200 = 0.225. When vector.A() holds it is (20 - 25) / 200 = -0.025, which
            // ConvertStops clamps to 0.
            float position = vector.A() ? startOffset - distance : startOffset + distance;
            stop.f(position / width);
            return stop;
        }

        private static M6a CreateGradientVector(RectangleF bounds, H6a gradientAttributes)
        {
            M6a vector = new M6a();
            // Each coordinate is multiplied by the bounds width or height when its flag (z, A, B
            // or C) holds, and is used as given otherwise.
            vector.s(gradientAttributes.z() ? bounds.Width * gradientAttributes.R() : gradientAttributes.R());
            vector.t(gradientAttributes.A() ? bounds.Height * gradientAttributes.S() : gradientAttributes.S());
            vector.u(gradientAttributes.B() ? bounds.Width * gradientAttributes.T() : gradientAttributes.T());
            vector.v(gradientAttributes.C() ? bounds.Height * gradientAttributes.U() : gradientAttributes.U());
            // The calls below set the differences m - k and n - l, the length of (o, p), and Fs.e
            // of acos(|o / q|), which lies between 0 and pi/2. For example, o 3 and p 4 give
            // length 5 and acos(0.6), about 0.927.
            vector.w(vector.m() - vector.k());
            vector.x(vector.n() - vector.l());
            vector.y(GetLength(vector.o(), vector.p()));
            vector.z((float)Fs.e(Math.Acos((double)Math.Abs(vector.o() / vector.q()))));

            // The signs pick the case. o < 0 with p > 0 negates the angle and sets C and D; both
            // at most 0 sets only C; o > 0 with p < 0 negates the angle, clears C and sets D.
            // Other mixes, such as o = 0 with p > 0, change nothing.
            if (vector.o() < 0f && vector.p() > 0f)
            {
                vector.z(vector.r() * -1f);
                vector.C(true);
                vector.D(true);
            }
            else if (vector.o() <= 0f && vector.p() <= 0f)
            {
                vector.C(true);
            }
            else if (vector.o() > 0f && vector.p() < 0f)
            {
                vector.z(vector.r() * -1f);
                vector.C(false);
                vector.D(true);
            }

            return vector;
        }

        private static float GetLength(double dx, double dy)
        {
            return (float)Math.Sqrt(Math.Pow(dx, 2d) + Math.Pow(dy, 2d));
        }

        private static float GetDistanceToLine(PointF lineStart, PointF lineEnd, PointF point)
        {
            // This is the perpendicular distance to the infinite line through both points: line
            // (0, 0)-(0, 10) and point (3, 5) give |-30| / 10 = 3.
            float numerator = (lineStart.Y - lineEnd.Y) * point.X - (lineStart.X - lineEnd.X) * point.Y +
                lineStart.X * lineEnd.Y - lineStart.Y * lineEnd.X;
            float denominator = (float)Math.Sqrt(Math.Pow((double)(lineStart.Y - lineEnd.Y), 2d) +
                Math.Pow((double)(lineStart.X - lineEnd.X), 2d));
            return Math.Abs(numerator) / denominator;
        }

        private static void ApplyStroke(hu shape, E6a element)
        {
            // A width for which Fs.j holds, or an absent stroke property, leaves the shape without
            // a stroke.
            double strokeWidth = element.da().g(iEb.i(-613124887));
            if (Fs.j(strokeWidth) || element.da()[iEb.i(-612922323)] == null)
                return;

            RGa strokeValue = element.da()[iEb.i(-612922323)].f();
            // MIa.d also means no stroke, while MIa.c maps to Uh.Mb.
            if (strokeValue == null || strokeValue.h(MIa.d))
                return;

            Uh strokeColor = strokeValue.h(MIa.c) ? Uh.Mb : element.da().o(iEb.i(-612922323));
            if (strokeColor == null && !strokeValue.h(MIa.c))
                return;

            // Every setter below works through shape.h(), so the ui must be set first. Width
            // precedes the dash array because ApplyDashArray divides by it, and cap and dash
            // values must exist before AdjustCustomDash reads them.
            shape.g(new ui(strokeColor));
            ApplyStrokeWidth(shape, element);
            ApplyLineCap(shape, element);
            ApplyLineJoin(shape, element);
            ApplyDashArray(shape, element);
            AdjustCustomDash(shape.h());
            ApplyOpacity(shape.h().L(), Y6a.k(element, iEb.i(-613125116)));
        }

        private static void ApplyLineJoin(hu shape, E6a element)
        {
            string lineJoin = element.da().k(iEb.i(-613125062));
            if (string.IsNullOrEmpty(lineJoin))
                return;

            if (lineJoin == iEb.i(-613125088))
                shape.h().K(ZDb.Miter);
            else if (lineJoin == iEb.i(-613125722))
                shape.h().K(ZDb.Round);
            else if (lineJoin == iEb.i(-613125759))
                shape.h().K(ZDb.Bevel);
        }

        private static void ApplyLineCap(hu shape, E6a element)
        {
            string lineCap = element.da().k(iEb.i(-613124902));
            if (string.IsNullOrEmpty(lineCap))
                return;

            if (lineCap == iEb.i(-613124927))
            {
                shape.h().H(YDb.Flat);
                shape.h().I(YDb.Flat);
                shape.h().N(UDb.Flat);
            }
            else if (lineCap == iEb.i(-613125722))
            {
                shape.h().H(YDb.Round);
                shape.h().I(YDb.Round);
                shape.h().N(UDb.Round);
            }
            else if (lineCap == iEb.i(-613125742))
            {
                shape.h().H(YDb.Square);
                shape.h().I(YDb.Flat);
                shape.h().N(UDb.Flat);
            }
        }

        private static void ApplyStrokeWidth(hu shape, E6a element)
        {
            double strokeWidth = element.da().g(iEb.i(-613124887));
            // A width caught by Fs.j or Fs.k is replaced with one pixel converted to points.
            if (Fs.j(strokeWidth) || Fs.k(strokeWidth))
                strokeWidth = ConvertUtil.PixelToPoint(1d);

            shape.h().C((float)strokeWidth);
        }

        private static void ApplyDashArray(hu shape, E6a element)
        {
            UIa dashArray = element.da()[iEb.i(-613125037)];
            // No dashes are set when the property is absent, MIa.d, or equal to a single PKa of 0.
            if (dashArray == null || dashArray.f().h(MIa.d) || dashArray.f().h(new PKa(0d)))
                return;

            float[] dashes = new float[dashArray.f().d()];
            for (int idx = 0; idx < dashArray.f().d(); idx++)
                dashes[idx] = (float)lMa.g(dashArray.f()[idx]);

            if (dashes.Length != 0)
            {
                // Dashes and the offset are divided by the stroke width: width 2 turns dashes 6
                // and 3 into 3 and 1.5, and an offset of 4 into 2.
                DivideDashes(dashes, shape.h().z());
                shape.h().U(dashes);
                double dashOffset = element.da().g(iEb.i(-613125013));
                if (!Fs.k(dashOffset))
                    shape.h().E((float)dashOffset / shape.h().z());
            }
        }

        private static void DivideDashes(float[] dashes, float strokeWidth)
        {
            for (int idx = 0; idx < dashes.Length; idx++)
                dashes[idx] /= strokeWidth;
        }

        /// <summary>
        /// Creates points for polyline and polygon.
        /// </summary>
        private static PointF[] ParsePoints(string data)
        {
            // Numbers pair up as x, y, and integer division drops an odd trailing number, so 1, 2,
            // 3, 4, 5 gives (1, 2) and (3, 4).
            float[] numbers = C6a.a(data, true);
            int pointsCount = numbers.Length / 2;
            PointF[] convertedData = new PointF[pointsCount];

            for (int count = 0; count < pointsCount; count++)
                convertedData[count] = new PointF(numbers[count * 2], numbers[count * 2 + 1]);

            return convertedData;
        }

        private static void ApplyOpacity(Qh fill, float opacity)
        {
            // Only opacity in [0, 1) changes anything, and fill kinds not listed are left as they
            // are. An opacity of 0.5 gives alpha (int)127.5 = 127, combined with each held color
            // through new Uh(alpha, ...).
            if (fill != null && opacity >= 0f && opacity < 1f)
            {
                int alpha = (int)(255f * opacity);
                switch (fill.d())
                {
                    case Sh.Solid:
                        zi solidFill = (zi)fill;
                        solidFill.b(new Uh(alpha, solidFill.c()));
                        break;
                    case Sh.Hatch:
                        fi hatchFill = (fi)fill;
                        hatchFill.i(new Uh(alpha, hatchFill.g()));
                        hatchFill.h(new Uh(alpha, hatchFill.f()));
                        break;
                    case Sh.Texture:
                        Ai textureFill = (Ai)fill;
                        // Texture fills take the opacity value itself rather than the alpha.
                        textureFill.i(opacity);
                        break;
                    case Sh.LinearGradient:
                        qi linearFill = (qi)fill;
                        linearFill.h(new Uh(alpha, linearFill.f()));
                        linearFill.i(new Uh(alpha, linearFill.g()));
                        break;
                    case Sh.PathGradient:
                        xi pathFill = (xi)fill;
                        foreach (hi stop in pathFill.d())
                            stop.d(new Uh(alpha, stop.c()));
                        break;
                }
            }
        }

        /// <summary>
        /// Adjusts custom dashes for round and square caps.
        /// </summary>
        private static void AdjustCustomDash(ui stroke)
        {
            // Only VDb.Custom strokes are adjusted.
            if (stroke.O() != VDb.Custom)
                return;

            float[] dashes = RepeatOddDashArray(stroke.S());
            // For the two checked combinations, entries where Fs.V(idx) holds shrink by 1 and the
            // others grow by 1. This works on a clone, so the array from RepeatOddDashArray, which
            // may be S() itself, is not changed in place. With UDb.Flat, E also gets B() plus 0.5.
            if (stroke.M() == UDb.Round && stroke.F() == YDb.Round ||
                stroke.M() == UDb.Flat && stroke.F() == YDb.Square)
            {
                dashes = (float[])dashes.Clone();
                for (int idx = 0; idx < dashes.Length; idx++)
                {
                    if (Fs.V(idx))
                        dashes[idx]--;
                    else
                        dashes[idx]++;
                }

                if (stroke.M() == UDb.Flat)
                    stroke.E(stroke.B() + 0.5f);
            }

            stroke.U(dashes);
        }

        /// <summary>
        /// Repeats the dash array when it has odd length.
        /// </summary>
        private static float[] RepeatOddDashArray(float[] dashes)
        {
            // When Fs.V holds for the length, the array is written twice in a row, so 3, 1, 2
            // becomes 3, 1, 2, 3, 1, 2; otherwise the same array is returned.
            if (dashes != null && Fs.V(dashes.Length))
            {
                float[] repeatedDashes = new float[dashes.Length * 2];
                for (int idx = 0; idx < dashes.Length; idx++)
                {
                    repeatedDashes[idx] = dashes[idx];
                    repeatedDashes[idx + dashes.Length] = dashes[idx];
                }
                dashes = repeatedDashes;
            }

            return dashes;
        }

        #endregion
    }
}
