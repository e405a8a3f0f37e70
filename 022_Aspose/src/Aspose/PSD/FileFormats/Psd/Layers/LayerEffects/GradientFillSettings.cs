/*
 * Holds the settings of a gradient fill and keeps them in step with a descriptor structure.
 * ReadDescriptor keeps a reference to the descriptor and copies each recognized node into a
 * property; SetGradientData also wraps the gradient's color and transparency stops in point
 * objects. WriteToDescriptor later pushes the properties back into those same nodes, while
 * AppendResourceNodes builds new nodes in a fixed order. The point lists stay index-aligned with
 * the gradient's stop lists: the add and remove methods change both lists together and then raise
 * the changed event.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.Lfx2Resources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using GradientType = Aspose.PSD.FileFormats.Psd.Layers.LayerResources.Lfx2Resources.GradientType;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerEffects
{
    public class GradientFillSettings : BaseFillSettings
    {
        #region Fields

        /// <summary>
        /// Element i wraps color stop i of _effectGradient; RemoveColorPoint depends on this
        /// alignment.
        /// </summary>
        private readonly List<GradientColorPoint> _colorPoints = new List<GradientColorPoint>();
        /// <summary>
        /// Element i wraps transparency stop i of _effectGradient, matched by index on removal.
        /// </summary>
        private readonly List<GradientTransparencyPoint> _transparencyPoints = new List<GradientTransparencyPoint>();
        private Color _color;
        private bool _alignWithLayer;
        private bool _dither;
        private bool _reverse;
        private double _angle;
        private GradientType _gradientType;
        private GradientOffsets _offset;
        /// <summary>
        /// Null until SetGradientData runs, so adding or removing points and AppendResourceNodes
        /// need the gradient data loaded first.
        /// </summary>
        private GradientData _effectGradient;
        /// <summary>
        /// Assigned only in ReadDescriptor; WriteToDescriptor updates the nodes of this descriptor
        /// and needs it set.
        /// </summary>
        private DescriptorStructure _resource;
        private EventHandler gradientChanged;

        #endregion

        #region Constructors & Destructors

        public GradientFillSettings()
        {
            _offset = new GradientOffsets();
        }

        #endregion

        #region Events

        /// <summary>
        /// Adds a handler without a lock. Each pass combines the handler with the delegate last
        /// read and swaps the result in only if the field still holds that delegate. If another
        /// thread changed the field in the meantime, CompareExchange returns a different delegate
        /// and the loop retries with it.
        /// </summary>
        internal void AddChangedHandler(EventHandler handler)
        {
            EventHandler eventHandler = gradientChanged;
            EventHandler eventHandler2;
            do
            {
                eventHandler2 = eventHandler;
                EventHandler eventHandler3 = (EventHandler) Delegate.Combine(eventHandler2, handler);
                eventHandler = System.Threading.Interlocked.CompareExchange(ref gradientChanged, eventHandler3, eventHandler2);
            } while (eventHandler != eventHandler2);
        }

        /// <summary>
        /// Same compare-and-swap retry loop as AddChangedHandler, but it uses Delegate.Remove to
        /// take the handler out.
        /// </summary>
        internal void RemoveChangedHandler(EventHandler handler)
        {
            EventHandler eventHandler = gradientChanged;
            EventHandler eventHandler2;
            do
            {
                eventHandler2 = eventHandler;
                EventHandler eventHandler3 = (EventHandler) Delegate.Remove(eventHandler2, handler);
                eventHandler = System.Threading.Interlocked.CompareExchange(ref gradientChanged, eventHandler3, eventHandler2);
            } while (eventHandler != eventHandler2);
        }

        #endregion

        #region Properties

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public bool AlignWithLayer
        {
            get { return _alignWithLayer; }
            set { _alignWithLayer = value; }
        }

        public bool Dither
        {
            get { return _dither; }
            set { _dither = value; }
        }

        public bool Reverse
        {
            get { return _reverse; }
            set { _reverse = value; }
        }

        public double Angle
        {
            get { return _angle; }
            set
            {
                // Out-of-range values are rejected: for example, 190 or -180.5 throws, while
                // exactly -180 or 180 is accepted. ReadDescriptor also assigns through this
                // setter, so an out-of-range angle node makes the read throw.
                if (value < -180 || value > 180)
                    throw new PsdImageArgumentException("-180 <= value <= 180");

                _angle = value;
            }
        }

        public GradientType GradientType
        {
            get { return _gradientType; }
            set { _gradientType = value; }
        }

        /// <summary>
        /// Both offsets pass through to the current _offset object; after SetOffsets replaces it,
        /// they read and write the new one.
        /// </summary>
        public double HorizontalOffset
        {
            get { return _offset.GetHorizontal(); }
            set { _offset.SetHorizontal(value); }
        }

        public double VerticalOffset
        {
            get { return _offset.GetVertical(); }
            set { _offset.SetVertical(value); }
        }

        public override FillType FillType
        {
            get { return FillType.Gradient; }
        }

        /// <summary>
        /// Returns a new array on each call, so changing the array leaves the list untouched, but
        /// the points in it are the live wrappers and edits to them reach the stops.
        /// </summary>
        public GradientColorPoint[] ColorPoints
        {
            get { return _colorPoints.ToArray(); }
        }

        public GradientTransparencyPoint[] TransparencyPoints
        {
            get { return _transparencyPoints.ToArray(); }
        }

        internal GradientData GetGradientData()
        {
            return _effectGradient;
        }

        /// <summary>
        /// Wraps each stop of the new gradient and appends the wrappers to the point lists in stop
        /// order, which gives the index alignment that the remove methods rely on.
        /// </summary>
        internal void SetGradientData(GradientData grad)
        {
            _effectGradient = grad;
            CreateColorPoints();
            CreateGradientBars();
        }

        internal GradientOffsets GetOffsets()
        {
            return _offset;
        }

        internal void SetOffsets(GradientOffsets offset1)
        {
            _offset = offset1;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the default node set for a new gradient fill: black color, default gradient data,
        /// angle 45, linear type, reverse off, dither on, align-with-layer off, and zero offsets.
        /// The order matches the one AppendResourceNodes writes.
        /// </summary>
        public static List<OSTypeStructure> GenerateLfx2ResourceNodes()
        {
            var nodes = new List<OSTypeStructure>

            {
                ColorStructureConverter.GetOSTypeStructure(0, 0, 0),
                GradientData.Create()
            };

            nodes.AddRange(new OSTypeStructure[]
            {
                new UnitStructure(new ClassID(Constants.Angle)) {Value = 45},
                new EnumeratedDescriptorStructure(new ClassID(Constants.Type), new ClassID(Constants.GradientType), ColorStructureConverter.GetEnumID(GradientType.Linear)),
                new BooleanStructure(new ClassID(Constants.Reverse)){Value = false},
                new BooleanStructure(new ClassID(Constants.Dither)){Value = true},
                new BooleanStructure(new ClassID(Constants.AlignWithLayer)){Value = false},
                GradientOffsets.Create(Constants.Offset,0, 0)
            });

            return nodes;
        }

        /// <summary>
        /// Creates a user stop, adds it to the gradient's color stops and wraps that same object,
        /// then sets the defaults through the wrapper so they are stored in the stop: black,
        /// location 4096, midpoint 50. Subscribers are notified before the new point is returned.
        /// </summary>
        public GradientColorPoint AddColorPoint()
        {
            var colorStop = new ColorStopData();
            colorStop.SetMode(ColorStopMode.UserStop);
            _effectGradient.GetColorStops().Add(colorStop);

            var point = new GradientColorPoint(colorStop);
            _colorPoints.Add(point);

            point.Color = Color.Black;
            point.Location = 4096;
            point.MedianPointLocation = 50;

            RaiseGradientChanged();

            return point;
        }

        /// <summary>
        /// Mirrors AddColorPoint for transparency: the new stop is added to the gradient and
        /// wrapped, then given opacity 100, location 4096 and midpoint 50 through the wrapper.
        /// </summary>
        public GradientTransparencyPoint AddTransparencyPoint()
        {
            var alphaStop = new TransparencyStop();
            _effectGradient.GetTransparencyStops().Add(alphaStop);

            var o = new GradientTransparencyPoint(alphaStop);
            _transparencyPoints.Add(o);

            o.Opacity = 100;
            o.Location = 4096;
            o.MedianPointLocation = 50;

            RaiseGradientChanged();

            return o;
        }

        /// <summary>
        /// The index found in the wrapper list is used to remove from the gradient's stop list as
        /// well. For example, with three points, removing the second deletes index 1 from both
        /// lists. Removing the only remaining point throws. A point that is not in the list removes
        /// nothing, but the changed event is still raised.
        /// </summary>
        public void RemoveTransparencyPoint(GradientTransparencyPoint point)
        {
            var index = _transparencyPoints.IndexOf(point);
            if (index >= 0)
            {
                if (_transparencyPoints.Count <= 1)
                    throw new Exception("Psd file should contain at least 1 transparency stop object");

                _transparencyPoints.RemoveAt(index);
                _effectGradient.GetTransparencyStops().RemoveAt(index);
            }

            RaiseGradientChanged();
        }

        /// <summary>
        /// Same removal rules as RemoveTransparencyPoint, applied to the color points and the
        /// gradient's color stops.
        /// </summary>
        public void RemoveColorPoint(GradientColorPoint point)
        {
            var index = _colorPoints.IndexOf(point);
            if (index >= 0)
            {
                if (_colorPoints.Count <= 1)
                    throw new Exception("Psd file should contain at least 1 color stop object");

                _colorPoints.RemoveAt(index);
                _effectGradient.GetColorStops().RemoveAt(index);
            }

            RaiseGradientChanged();
        }

        /// <summary>
        /// Updates the nodes of the descriptor kept by ReadDescriptor in place, matching them by
        /// class name; node kinds that are not present are left out and unknown nodes are left
        /// alone.
        /// </summary>
        internal void WriteToDescriptor()
        {
            foreach (var node in _resource.Structures)
            {
                switch (node.KeyName.ClassName)
                {
                    case Constants.TypeGlobalObject:
                        var obj = (DescriptorStructure) node;
                        ((DoubleStructure) obj.Structures[0]).Value = Color.R;
                        ((DoubleStructure) obj.Structures[1]).Value = Color.G;
                        ((DoubleStructure) obj.Structures[2]).Value = Color.B;
                        break;
                    case Constants.Gradient:
                        // The gradient and offset nodes are refreshed by their own objects through
                        // UpdateStructure rather than being assigned here.
                        GetGradientData().UpdateStructure();
                        break;
                    case Constants.Angle:
                        var angleStructure = (UnitStructure) node;
                        angleStructure.Value = Angle;
                        break;
                    case Constants.Type:
                        var typeStructure = (EnumeratedDescriptorStructure) node;
                        typeStructure.EnumName = ColorStructureConverter.GetEnumID(GradientType);
                        break;
                    case Constants.Reverse:
                        var reverseStructure = (BooleanStructure) node;
                        reverseStructure.Value = Reverse;
                        break;
                    case Constants.Dither:
                        var ditherStructure = (BooleanStructure) node;
                        ditherStructure.Value = Dither;
                        break;
                    case Constants.AlignWithLayer:
                        var alignWithLayerStructure = (BooleanStructure)node;
                        alignWithLayerStructure.Value = AlignWithLayer;
                        break;
                    case Constants.Offset:
                        GetOffsets().UpdateStructure();
                        break;
                }
            }
        }

        /// <summary>
        /// Keeps the descriptor for WriteToDescriptor and copies each recognized node into the
        /// matching property; unrecognized nodes are skipped. Values go through the public setters,
        /// so the Angle range check applies while reading.
        /// </summary>
        internal void ReadDescriptor(OSTypeStructure osTypeStructure)
        {
            _resource = (DescriptorStructure) osTypeStructure;

            foreach (var node in _resource.Structures)
            {
                switch (node.KeyName.ClassName)
                {
                    case Constants.TypeGlobalObject:
                        var typeGlobalObjectStructure = (DescriptorStructure) node;
                        Color = ColorStructureConverter.GetColorFromStructure(typeGlobalObjectStructure);
                        break;
                    case Constants.Gradient:
                        // Goes through SetGradientData, so the color and transparency point lists
                        // are filled from this gradient.
                        SetGradientData(GradientData.FromStructure((DescriptorStructure) node));
                        break;
                    case Constants.Angle:
                        var angleStructure = (UnitStructure) node;
                        Angle = angleStructure.Value;
                        break;
                    case Constants.Type:
                        var typeStructure = ((EnumeratedDescriptorStructure) node);
                        GradientType = ColorStructureConverter.ToGradientType(typeStructure);
                        break;
                    case Constants.Reverse:
                        var reverseStructure = (BooleanStructure) node;
                        Reverse = reverseStructure.Value;
                        break;
                    case Constants.Dither:
                        var ditherStructure = (BooleanStructure) node;
                        Dither = ditherStructure.Value;
                        break;
                    case Constants.AlignWithLayer:
                        var alignWithLayerStructure = (BooleanStructure)node;
                        AlignWithLayer = alignWithLayerStructure.Value;
                        break;
                    case Constants.Offset:

                        // Replaces the offsets object with one built from this node; the offset
                        // properties then read the new values.
                        var idObjStructure = (DescriptorStructure)node;
                        SetOffsets(GradientOffsets.Create(idObjStructure));

                        break;
                }
            }
        }

        /// <summary>
        /// Builds new nodes from the current properties in the same order as
        /// GenerateLfx2ResourceNodes and appends all eight to the caller's list. It needs gradient
        /// data set, because GetGradientData().ToStructure() is called on it.
        /// </summary>
        internal void AppendResourceNodes(List<OSTypeStructure> retval)
        {
            var structures = new List<OSTypeStructure>
            {
                ColorStructureConverter.GetOSTypeStructure(Color.R, Color.G, Color.B),
                GetGradientData().ToStructure()
            };

            structures.AddRange(new OSTypeStructure[]
            {
                new UnitStructure(new ClassID(Constants.Angle)) {Value = Angle},
                new EnumeratedDescriptorStructure(new ClassID(Constants.Type), new ClassID(Constants.GradientType), ColorStructureConverter.GetEnumID(GradientType)),
                new BooleanStructure(new ClassID(Constants.Reverse)){Value = Reverse},
                new BooleanStructure(new ClassID(Constants.Dither)){Value = Dither},
                new BooleanStructure(new ClassID(Constants.AlignWithLayer)){Value = AlignWithLayer},
                GetOffsets().ToStructure()
            });

            retval.AddRange(structures);
        }

        #endregion

        /// <summary>
        /// Wraps each transparency stop in order, appending to the list; called by SetGradientData
        /// after CreateColorPoints.
        /// </summary>
        private void CreateGradientBars()
        {
            foreach (var stop in _effectGradient.GetTransparencyStops())
            {
                var point = new GradientTransparencyPoint(stop);
                _transparencyPoints.Add(point);
            }
        }

        /// <summary>
        /// Wraps each color stop in order, so that point index equals stop index.
        /// </summary>
        private void CreateColorPoints()
        {
            foreach (var point in _effectGradient.GetColorStops())
            {
                var newPoint = new GradientColorPoint(point);
                _colorPoints.Add(newPoint);
            }
        }

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed on another
        /// thread between the check and the call cannot leave a null delegate to invoke.
        /// </summary>
        private void RaiseGradientChanged()
        {
            var gradientChangedEventHandler = gradientChanged;
            var hasSubscribers = (gradientChangedEventHandler != null);
            if (hasSubscribers)
            {
                gradientChangedEventHandler(this, EventArgs.Empty);
            }
        }
    }
}
