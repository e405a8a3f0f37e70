/*
 * Represents a WHIP viewport: a name, an incarnation value, a clipping contour set and an optional
 * attribute group, parsed only from the ASCII form. ReadFrom fills these fields. ApplyState then
 * replaces the top of the parser's contour-set stack with this viewport's contours, and
 * ApplyTransform moves those contours by a matrix. MinPoint and MaxPoint come from the contour set
 * and are null when it is absent. Clones get their own copies of the contour set and parent
 * viewport but share the name and attribute group.
 */
using System;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Whip ViewPort implementation
    /// </summary>
    [ComVisible(false)]
    public class DwfWhipViewPort : DwfWhipDrawable
    {
        /// <summary>
        /// Compared with the stream's schema number: below 42 the outline is read as simple points,
        /// otherwise as a full contour set.
        /// </summary>
        private static readonly int FixedPartLength = 42;
        /// <summary>
        /// Set when the body is empty right after the incarnation. Such a viewport pushes no
        /// contours in ApplyState.
        /// </summary>
        bool _isClip;
        DwfWhipContourSet _contourSet;
        DwfString _name;
        int _incarnation;
        DwfWhipViewPort _parentViewPort;
        DwfWhipGroup _attributeSet;

        public DwfWhipViewPort()
        {
            this.SetName(new DwfString(string.Empty));
        }

        public DwfWhipViewPort(DwfWhipLogicalPoint[] points)
        {
            this.SetContourSet(new DwfWhipContourSet(points));
            this.SetName(new DwfString(string.Empty));
        }



        public DwfWhipContourSet ContourSet
        {
            get { return this._contourSet; }
        }

        internal void SetContourSet(DwfWhipContourSet conts)
        {
            this._contourSet = conts;
        }

        public DwfString Name
        {
            get { return this._name; }
        }

        internal void SetName(DwfString name)
        {
            this._name = name;
        }

        public int Incarnation
        {
            get { return this._incarnation; }
        }

        internal void SetIncarnation(int incar)
        {
            this._incarnation = incar;
        }

        internal DwfWhipViewPort GetParentViewPort()
        {
            return this._parentViewPort;
        }

        internal void SetParentViewPort(DwfWhipViewPort parentViewPort)
        {
            this._parentViewPort = parentViewPort;
        }

        internal DwfWhipGroup GetAttributeSet()
        {
            return this._attributeSet;
        }

        internal void SetAttributeSet(DwfWhipGroup attributeSet)
        {
            this._attributeSet = attributeSet;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Copied from base class.")]
        public override ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint MinPoint
        {
            get
            {
                if (null == this.ContourSet)
                {
                    return null;
                }

                return this.ContourSet.MinPoint;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Copied from base class.")]
        public override ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint MaxPoint
        {
            get
            {
                if (null == this.ContourSet)
                {
                    return null;
                }

                return this.ContourSet.MaxPoint;
            }
        }

        /// <summary>
        /// A viewport always reports visible and ignores any assignment.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Copied from base class.")]
        public override bool IsVisible { get => true; set { } }

        /// <summary>
        /// Defines ReadFrom method behavior.
        /// </summary>
        /// <param name="inputPort">Reader state of the current object.</param>
        /// <param name="reader">Data reader to read the object from.</param>
        /// <seealso cref="DwfWhipObject.ReadFrom(WhipReader, IWhipDataReader)" />
        internal override void ReadFrom(WhipReader inputPort, IWhipDataReader reader)
        {
            base.ReadFrom(inputPort, reader);

            // Only the ASCII form is parsed; any other token kind throws.
            if (inputPort.GetTokenKind() != ObjectKind.Ascii)
            {
                throw new Exception(ResourceStrings2.GetString(-923369019));
            }

            this.SetIncarnation(reader.ReadLength());
            reader.SkipWhitespace();

            // Peeks at the next byte and returns it to the reader, so the reads that follow still
            // see it.
            byte[] charByte = reader.ReadBytes(1);
            char ch1 = Convert.ToChar(charByte[0]);
            reader.WriteBytes(charByte);

            // A ')' right after the incarnation closes an empty viewport, which has no name or
            // contours and is marked as clip.
            if (ch1 == ')')
            {
                this._isClip = true;
                this.MaterializeRest(inputPort, reader);
                return;
            }

            this.Name.ReadString(reader);

            charByte = reader.ReadBytes(1);
            ch1 = Convert.ToChar(charByte[0]);
            reader.WriteBytes(charByte);
            // A ')' after the name ends the viewport with a name but no contours.
            if (ch1 == ')')
            {
                this.MaterializeRest(inputPort, reader);
                return;
            }

            if (reader.GetHeader().GetVersion().GetSchema() < FixedPartLength)
            {
                Objects.Drawable.DwfWhipPointSet pointSet = new Objects.Drawable.DwfWhipPointSet();
                pointSet.ReadSimplePoints(reader);
                this.SetContourSet(new DwfWhipContourSet(pointSet.Points));
            }
            else
            {
                // A nested reader picks up the contour-set token from the same stream and shares
                // its header, so the contour set is parsed under the same schema.
                WhipReader inPort = new WhipReader();
                inPort.ReadFrom(reader, false);
                inPort.SetHeader(reader.GetHeader());
                this.SetContourSet(new DwfWhipContourSet((int[])null));
                this.ContourSet.ReadFrom(inPort, reader);
            }

            // Reads trailing tokens until the End token. Catalog index 0 is handed to the token's
            // WriteTo. Index 1 creates a new attribute group filled from the token, so only the
            // last such group is kept. Any other index throws.
            while (true)
            {
                StringMatchScorer attr = new StringMatchScorer();
                attr.Materialize(reader);

                if (attr.GetTokenKind() == ObjectKind.End)
                {
                    this.MaterializeRest(inputPort, reader);
                    return;
                }

                switch (attr.CatalogIndex())
                {
                    case 0:
                        {
                            attr.WriteTo(reader);
                            break;
                        }

                    case 1:
                        {
                            this.SetAttributeSet(new DwfWhipGroup());
                            this.GetAttributeSet().Write(attr, reader);
                            break;
                        }

                    default:
                        throw new Exception(ResourceStrings2.GetString(-923368020));
                }
            }
        }

        internal override void ApplyState(IWhipDataReader context, Matrix43 mat)
        {
            base.ApplyState(context, mat);
            // Only a DwfWhipParser context carries the contour-set stack; with any other reader
            // the method returns with nothing changed.
            DwfWhipParser cont = context as DwfWhipParser;
            if (cont == null)
            {
                return;
            }

            // The current top is popped before anything is pushed, so this viewport replaces the
            // active set instead of nesting inside it. A clip viewport, or one without contours,
            // leaves the stack one entry shorter.
            if (cont.GetContourSets().Count > 0)
            {
                cont.GetContourSets().Pop();
            }

            if (!this._isClip && this.ContourSet != null)
            {
                // The contours receive the parser state with no matrix and are then pushed as the
                // active set.
                this.ContourSet.ApplyState(context, null);
                cont.GetContourSets().Push(this.ContourSet);
            }
        }

        internal override void ApplyTransform(Matrix43 mat)
        {
            base.ApplyTransform(mat);
            if (mat == null)
            {
                return;
            }

            if (this.ContourSet != null)
            {
                this.ContourSet.ApplyTransform(mat);
            }
        }

        internal override DwfWhipDrawable CreateClone()
        {
            // Starts from a default viewport; FillClone then overwrites its empty name with the
            // source's name.
            DwfWhipViewPort view = new DwfWhipViewPort();
            this.FillClone(view);
            return view;
        }

        protected override void FillClone(DwfWhipDrawable clone)
        {
            base.FillClone(clone);
            DwfWhipViewPort view = clone as DwfWhipViewPort;
            if (view == null)
            {
                return;
            }

            // The contour set and parent viewport are cloned, while the name and attribute group
            // are shared by reference with the source.
            if (this.ContourSet != null)
            {
                view.SetContourSet(this.ContourSet.CreateClone() as DwfWhipContourSet);
            }

            view.SetName(this.Name);
            view.SetIncarnation(this.Incarnation);
            if (this.GetParentViewPort() != null)
            {
                view.SetParentViewPort(this.GetParentViewPort().CreateClone() as DwfWhipViewPort);
            }

            view.SetAttributeSet(this.GetAttributeSet());
        }

        /// <summary>
        /// Ends every parse path that succeeds: passes the reader to the outer token's WriteTo and
        /// marks the object materialized.
        /// </summary>
        private void MaterializeRest(WhipReader inputPort, IWhipDataReader reader)
        {
            inputPort.WriteTo(reader);
            this.IsMaterialized = true;
        }

        internal override IDwfDrawableVisitor CreateProperties()
        {
            return new TextEntityCreator(true);
        }
    }
}
