/*
 * Defines an abstract gradient fill whose subclasses supply the color, stops, transparency points,
 * angle, scale, offsets, flags, kind and name, while the base fixes the fill kind and runs change
 * notification. Handlers live in one private delegate field that add and remove update without
 * locks. RaiseChanged reads that field once and calls it with this object as sender. OnItemChanged
 * has the EventHandler shape, so it can be subscribed to another object's change event and pass
 * that change on as this fill's own.
 */
using System;
using System.Collections.Generic;
using SelneNo;

#pragma warning disable
    [Tag]
    internal abstract class GradientFill2 : IGradientFill, IFillable
#pragma warning restore
    {
        /// <summary>
        /// Combined invocation list of change handlers; null while none are attached, and written
        /// only through the compare-exchange loops below.
        /// </summary>
        private System.EventHandler changed;
#pragma warning disable
        public abstract Color Color
#pragma warning restore
        {
            get;
            set;
        }
#pragma warning disable
        public abstract System.Boolean AlignWithLayer
#pragma warning restore
        {
            get;
            set;
        }
#pragma warning disable
        public abstract System.Boolean Dither
#pragma warning restore
        {
            get;
            set;
        }
#pragma warning disable
        public abstract System.Boolean Reverse
#pragma warning restore
        {
            get;
            set;
        }
#pragma warning disable
        public abstract System.Double Angle
#pragma warning restore
        {
            get;
            set;
        }
#pragma warning disable
        public abstract System.Int32 Scale
#pragma warning restore
        {
            get;
            set;
        }
#pragma warning disable
        public abstract System.Double HorizontalOffset
#pragma warning restore
        {
            get;
            set;
        }
#pragma warning disable
        public abstract System.Double VerticalOffset
#pragma warning restore
        {
            get;
            set;
        }
#pragma warning disable
        public abstract IGradientStop[] ColorPoints
#pragma warning restore
        {
            get;
            set;
        }
#pragma warning disable
        public abstract TransparencyPoint[] TransparencyPoints
#pragma warning restore
        {
            get;
            set;
        }
#pragma warning disable
        public abstract GradientKind GradientType
#pragma warning restore
        {
            get;
            set;
        }
#pragma warning disable
        public abstract System.String GradientName
#pragma warning restore
        {
            get;
            set;
        }
#pragma warning disable
        public abstract void Accept(KeyedStreamBlock block)
#pragma warning restore
            ;

        /// <summary>
        /// Retries until no other thread changed the field between the read and the swap.
        /// CompareExchange stores the combined list only if the field still holds tmpHandler;
        /// otherwise it returns the newer list, which the next pass combines with value instead, so
        /// a concurrent add is not lost.
        /// </summary>
        public void AddChangedHandler(System.EventHandler value)
        {
            var handler = changed;
            System.EventHandler tmpHandler;
            do
            {
                tmpHandler = handler;
                var newHandler = (System.EventHandler)System.Delegate.Combine(tmpHandler, value);
                handler = System.Threading.Interlocked.CompareExchange(ref changed, newHandler, tmpHandler);
            }
            while (handler != tmpHandler);
        }
        /// <summary>
        /// Same retry loop as adding; if value is not in the list, Delegate.Remove returns the list
        /// unchanged, and removing the last handler leaves the field null.
        /// </summary>
        public void RemoveChangedHandler(System.EventHandler value)
        {
            var handler = changed;
            System.EventHandler tmpHandler;
            do
            {
                tmpHandler = handler;
                var newHandler = (System.EventHandler)System.Delegate.Remove(tmpHandler, value);
                handler = System.Threading.Interlocked.CompareExchange(ref changed, newHandler, tmpHandler);
            }
            while (handler != tmpHandler);
        }

        /// <summary>
        /// Not virtual and independent of GradientType, so every subclass reports the same kind.
        /// </summary>
        public FillKind FillType
        {
            get { return FillKind.Gradient; }
        }

        private void OnItemChanged(System.Object sender, System.EventArgs e)
        {
            RaiseChanged();
        }
        
        internal void RaiseChanged()
        {
            // The field is copied to a local first, so a handler removed on another thread between
            // the null check and the call cannot turn the call into a null dereference.
            var handler = changed;
            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }
        }
    }
