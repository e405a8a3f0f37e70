using System;
using System.Drawing;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;


namespace Aspose.OMR.Generation.CoordinateMapping;

/// <summary>
/// Координаты области 
/// </summary>
internal class CoordinateRectangle
{
    /// <summary>
    /// Метод, инвокнутый удачным добавлением графики в прямоугольник
    /// </summary>
    private Draw _onSuccessfullDraw;

    /// <summary>
    /// Прямоугольник
    /// </summary>
    private Rectangle _rect;

    /// <summary>
    /// Прямоугольник с перезаписанным охватом
    /// </summary>
    private Rectangle _overriddenRectangle;

    /// <summary>
    /// Признак того, что охват прямоугольника перезаписан
    /// </summary>
    protected bool hasOverride;

    /// <summary>
    /// Название секции
    /// </summary>
    private string _sectionName;

    /// <summary>
    /// Вектор, учитываемый при перекрытии прямоугольника
    /// </summary>
    protected BaseMovementVector overrideMovement;

    /// <summary>
    /// Название секции
    /// </summary>
    internal string SectionName
    {
        get => _sectionName;
        set => _sectionName = value;
    }

    internal CoordinateRectangle()
    {
    }

    /// <summary>
    /// </summary>
    /// <param name="sectionName">Имя секции</param>
    /// <param name="rect">Размер области</param>
    internal CoordinateRectangle(string sectionName, Rectangle rect)
    {
        this.SectionName = sectionName;
        SetRect(rect);
    }

    /// <summary>
    /// Событие удачной проверки области
    /// </summary>
    internal event Draw OnSuccessfullValidation
    {
        add
        {
            Draw oldHandler;
            Draw isNew;
            do
            {
                oldHandler = _onSuccessfullDraw;
                isNew = (Draw)Delegate.Combine(oldHandler, value);

            } while ((object)System.Threading.Interlocked.CompareExchange(ref _onSuccessfullDraw, isNew, oldHandler) !=
                     (object)oldHandler);
        }
        remove
        {
            Draw oldHandler;
            Draw isNew;

            do
            {
                oldHandler = _onSuccessfullDraw;
                isNew = (Draw)Delegate.Remove(oldHandler, value);
            } while ((object)System.Threading.Interlocked.CompareExchange(ref _onSuccessfullDraw, isNew, oldHandler) !=
                     (object)oldHandler);
        }
    }

    private Rectangle GetRect()
    {
        return _rect;
    }

    private void SetRect(Rectangle rectangle)
    {
        _rect = rectangle;
    }

    protected Rectangle GetCurrentRectangle()
    {
        return _overriddenRectangle;
    }

    protected void SetCurrentRectangle(Rectangle rectangle)
    {
        _overriddenRectangle = rectangle;
    }

    /// <summary>
    /// Назначить статичность прямоугольника графики
    /// </summary>
    internal virtual void OverrideMaximumSize(Rectangle maxSize, BaseMovementVector vector)
    {
        // After this call GetMaxSize returns the clipped area instead of the raw rectangle, until
        // the object is replaced; no code here clears the flag.
        hasOverride = true;
        // The raw rectangle is clipped against the supplied bounds along the vector, and the
        // vector is kept so later updates can clip again the same way.
        SetCurrentRectangle(Clip.ComputeClipArea(GetRect(), maxSize, vector));
        this.overrideMovement = vector;
    }

    /// <summary>
    /// Получить расположение прямоугольника
    /// </summary>
    internal virtual Rectangle GetMaxSize()
    {
        if (hasOverride)
        {
            return GetCurrentRectangle();
        }

        return GetRect();
    }

    /// <summary>
    /// Обновить расположение прямоугольника
    /// </summary>
    internal virtual void UpdateRectangle(Func<Rectangle, Rectangle> calcFunc, bool keepStatic = false)
    {
        // The raw rectangle always moves; the override is adjusted afterwards only when one
        // exists.
        SetRect(calcFunc(GetRect()));

        if (!hasOverride)
        {
            return;
        }

        // When keepStatic is set, the clipped area is moved by the same function instead of being
        // recomputed, so its size stays as it was.
        if (keepStatic)
        {
            SetCurrentRectangle(calcFunc(GetCurrentRectangle()));
            return;
        }

        // Otherwise the previous clipped area serves as the bounds for clipping the moved
        // rectangle.
        SetCurrentRectangle(Clip.ComputeClipArea(GetRect(), GetCurrentRectangle(), this.overrideMovement));
    }

    /// <summary>
    /// Метод вызывающий отрисовку графики
    /// </summary>
    internal virtual void MarkRectangleAsValid()
    {
        // Handlers receive the raw rectangle, even when an override exists.
        RaiseSuccessfulValidation(GetRect());
    }

    protected void RaiseSuccessfulValidation(Rectangle rect)
    {
        _onSuccessfullDraw?.Invoke(rect);
    }

    /// <summary>
    /// Сбросить обработчики событий
    /// </summary>
    internal virtual void ResetAllEvents()
    {
        _onSuccessfullDraw = null;
    }

    /// <summary>
    /// Прототип метода с обновлением статических координат
    /// </summary>
    internal delegate void Draw(Rectangle newRect);
}
