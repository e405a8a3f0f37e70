using System;
using System.Drawing;
using Aspose.OMR.Generation.OverflowActions;
using Aspose.OMR.OMRFile;


namespace Aspose.OMR.Generation.CoordinateMapping;

/// <summary>
/// Координата OMR знака
/// </summary>
internal sealed class CoordinateOMR : CoordinateRectangle
{
    /// <summary>
    /// Текстовый элемент, служащий для размещения на карте координат
    /// </summary>
    private OmrElement _textObject;

    /// <summary>
    /// Инвокация меттода, сообщающего о том что знак OMR не помещается
    /// </summary>
    private Remove _onFailed;

    /// <summary>
    /// Текстовый элемент, служащий для размещения на карте координат
    /// </summary>
    private OmrElement TextObject
    {
        get => _textObject;
        set => _textObject = value;
    }


    /// <summary>
    /// Инвокация меттода, сообщающего о том что знак OMR не помещается
    /// </summary>
    internal event Remove OnFailedValidation
    {
        add
        {
            // The handler is added lock-free: the new combined delegate is published only if no
            // other thread changed the field in the meantime, otherwise the loop retries.
            Remove oldHandler;
            Remove isNew;
            do
            {
                oldHandler = _onFailed;
                isNew = (Remove)Delegate.Combine(oldHandler, value);

            } while ((object)System.Threading.Interlocked.CompareExchange(ref _onFailed, isNew, oldHandler) !=
                     (object)oldHandler);
        }
        remove
        {
            Remove oldHandler;
            Remove isNew;

            do
            {
                oldHandler = _onFailed;
                isNew = (Remove)Delegate.Remove(oldHandler, value);
            } while ((object)System.Threading.Interlocked.CompareExchange(ref _onFailed, isNew, oldHandler) !=
                     (object)oldHandler);
        }
    }

    /// <param name="textObject">Текстовый элемент</param>
    internal CoordinateOMR(OmrElement textObject)
    {
        this.TextObject = textObject;
        // Every OMR coordinate gets the same fixed section name instead of a caller-chosen one.
        this.SectionName = StringResolver.Lookup(-1098460382);
    }

    /// <summary>
    /// The size always comes from the text element itself and ignores any clip override, unlike the
    /// base class.
    /// </summary>
    internal override Rectangle GetMaxSize()
    {
        return GetRect();
    }

    internal override void MarkRectangleAsValid()
    {
        RaiseSuccessfulValidation(GetRect());
    }

    internal override void UpdateRectangle(Func<Rectangle, Rectangle> calcFunc, bool keepStatic = false)
    {
        // The new rectangle is written back into the text element, so moving the coordinate moves
        // the element.
        var maxSize = calcFunc(GetRect());
        SetRect(maxSize);

        if (!hasOverride)
        {
            return;
        }

        if (keepStatic)
        {
            SetCurrentRectangle(calcFunc(GetCurrentRectangle()));
            return;
        }

        // Without keepStatic, the override is clipped against the freshly moved rectangle using
        // the stored vector.
        SetCurrentRectangle(Clip.ComputeClipArea(GetRect(), GetCurrentRectangle(), this.overrideMovement));
    }

    internal void MarkAsFailed()
    {
        // This does nothing when no handler is attached or after ResetAllEvents has cleared them.
        _onFailed?.Invoke();
    }

    private Rectangle GetRect()
    {
        return new Rectangle(this.TextObject.Left, this.TextObject.Top, this.TextObject.Width,
            this.TextObject.Height);
    }

    private void SetRect(Rectangle rectangle)
    {
        this.TextObject.SetRect(rectangle);
    }

    internal override void ResetAllEvents()
    {
        // The failure handler is cleared along with the success handler in the base class.
        _onFailed = null;
        base.ResetAllEvents();
    }

    /// <summary>
    /// Поставить знак OMR как неподходящий
    /// </summary>
    internal delegate void Remove();
}
