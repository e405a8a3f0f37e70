using System;
using System.Runtime.InteropServices;
using ZenviNor.Primitives;

namespace ZenviNor.Annotations
{
    /// <summary>
    /// Represents builder to build <see cref="AnnotationEntity"/>
    /// </summary>
    [ComVisible(false)]
    public class AnnotationEntityBuilder
    {
        /// <summary>
        /// Built annotation entity
        /// </summary>
        private readonly AnnotationEntity annotationEntity;

        /// <summary>
        /// Annotation direction
        /// </summary>
        private AnnotationDirection? direction = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationEntityBuilder"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public AnnotationEntityBuilder(Guid id)
        {
            this.annotationEntity = new AnnotationEntity(id);
        }

        /// <summary>
        /// Withes the entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public AnnotationEntityBuilder WithEntity(IAnnotateable entity)
        {
            this.annotationEntity.Entity = entity;
            return this;
        }

        /// <summary>
        /// Withes the text.
        /// </summary>
        /// <param name="text">The text.</param>
        public AnnotationEntityBuilder WithText(string text)
        {
            this.annotationEntity.Text = text;
            return this;
        }

        /// <summary>
        /// Withes the size of the text.
        /// </summary>
        /// <param name="textSize">Size of the text.</param>
        public AnnotationEntityBuilder WithTextSize(int textSize)
        {
            this.annotationEntity.TextSize = textSize;
            return this;
        }

        /// <summary>
        /// Withes the color.
        /// </summary>
        /// <param name="color">The color.</param>
        public AnnotationEntityBuilder WithColor(Color color)
        {
            this.annotationEntity.Color = color;
            return this;
        }

        /// <summary>
        /// Withes the insertion point.
        /// </summary>
        /// <param name="insertionPoint">The insertion point.</param>
        public AnnotationEntityBuilder WithInsertionPoint(Point3D insertionPoint)
        {
            this.annotationEntity.InsertionPoint = insertionPoint;
            return this;
        }

        /// <summary>
        /// Withes the middle point.
        /// </summary>
        /// <param name="middlePoint">The middle point.</param>
        public AnnotationEntityBuilder WithMiddlePoint(Point3D middlePoint)
        {
            this.annotationEntity.SetMiddlePoint(middlePoint);
            return this;
        }

        /// <summary>
        /// Withes the end point.
        /// </summary>
        /// <param name="endPoint">The end point.</param>
        public AnnotationEntityBuilder WithEndPoint(Point3D endPoint)
        {
            this.annotationEntity.EndPoint = endPoint;
            return this;
        }

        /// <summary>
        /// Withes the direction.
        /// </summary>
        /// <param name="annotationDirection">The annotation direction.</param>
        public AnnotationEntityBuilder WithDirection(AnnotationDirection annotationDirection)
        {
            this.direction = annotationDirection;
            return this;
        }

        /// <summary>
        /// Builds this instance.
        /// </summary>
        public AnnotationEntity Build()
        {
            // With a direction set, Build overwrites both the middle point given through
            // WithMiddlePoint and the end point given through WithEndPoint; without one, both are
            // kept as given.
            if (this.direction.HasValue)
            {
                // The middle point is derived from the insertion point and text size, so the With
                // calls for those must come before Build for the result to use them.
                this.annotationEntity.SetMiddlePoint(CalculateAnnotationInsertionPoint(this.annotationEntity.InsertionPoint, this.annotationEntity.TextSize, this.direction.Value));
                this.annotationEntity.EndPoint = CalculateAnnotationEndPoint(this.annotationEntity.InsertionPoint, this.annotationEntity.Text, this.annotationEntity.TextSize, this.direction.Value);
            }

            // Build returns the same instance every time, so calling it again recomputes and
            // changes the entity already returned.
            return this.annotationEntity;
        }

        /// <summary>
        /// Calculates the annotation insertion point.
        /// </summary>
        /// <param name="firstPosition">The first position.</param>
        /// <param name="textSize">The text size.</param>
        /// <param name="direction">The direction.</param>
        private static Point3D CalculateAnnotationInsertionPoint(Point3D firstPosition, int textSize, AnnotationDirection direction)
        {
            // Offset is five text sizes on each axis: with textSize 10 the middle point is 50
            // units right and 50 up for TopRight, 50 left and 50 down for BottomLeft.
            int secondPositionX = textSize * 5;
            int secondPositionY = textSize * 5;

            if (direction == AnnotationDirection.TopLeft || direction == AnnotationDirection.BottomLeft)
                secondPositionX *= -1;

            if (direction == AnnotationDirection.BottomRight || direction == AnnotationDirection.BottomLeft)
                secondPositionY *= -1;

            return new Point3D(firstPosition.X + secondPositionX, firstPosition.Y + secondPositionY, firstPosition.Z);
        }

        /// <summary>
        /// Calculates the annotation end point.
        /// </summary>
        /// <param name="firstPosition">The first position.</param>
        /// <param name="textToDisplay">The text to display.</param>
        /// <param name="textSize">The text size.</param>
        /// <param name="direction">The direction.</param>
        private static Point3D CalculateAnnotationEndPoint(Point3D firstPosition, string textToDisplay, int textSize, AnnotationDirection direction)
        {
            // For left-facing directions the width is negated, so the text runs leftward from the
            // middle point.
            int textWidth = CalculateTextWidth(textToDisplay, textSize);

            if (direction == AnnotationDirection.TopLeft || direction == AnnotationDirection.BottomLeft)
                textWidth *= -1;

            Point3D middlePoint = CalculateAnnotationInsertionPoint(firstPosition, textSize, direction);

            return new Point3D(middlePoint.X + textWidth, middlePoint.Y, middlePoint.Z);
        }

        private static int CalculateTextWidth(string textToDisplay, int textSize)
        {
            // The estimated width is length times size divided by 1.6, truncated: 8 characters at
            // size 10 give 50. A null text throws here.
            return (int)(textToDisplay.Length * textSize / 1.6);
        }
    }
}
