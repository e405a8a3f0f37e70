using System;

using DraneZo;
using DraneZo.Operators;

/// <summary>
/// XObject helper class which handles separate information about xobject.
/// </summary>
internal sealed class ImageOperatorResolver
{
    private Do doOperator;
    private Operator currentOperator;
    private XImageCollection images;
    private OperatorCollection operators;

    public ImageOperatorResolver(XImageCollection xImageCollection, OperatorCollection operatorCollection, Do currentDoOperator)
    {
        // The setters must run before IsInCollection, which reads the Do operator and the operator
        // collection.
        SetDoOperator(currentDoOperator);
        SetOperators(operatorCollection);
        SetImages(xImageCollection);

        // The preceding operator is recorded only when the Do operator sits at its own index in
        // the collection. Otherwise it stays null.
        if (IsInCollection())
        {
            // The collection is indexed from 1 to Count, so Index - 1 is the operator drawn just
            // before the Do.
            var startTextIdx = GetDoOperator().Index - 1;
            // A Do at index 1 gives 0 here. That fails the check and leaves the preceding operator
            // null.
            if (startTextIdx >= 1 && startTextIdx <= GetOperators().Count)
            {
                SetOperator(GetOperators()[startTextIdx]);
            }
        }
    }

    /// <summary>
    /// Gets the current do operator.
    /// </summary>
    /// <returns>The current do operator.</returns>
    public Do GetDoOperator()
    {
        return doOperator;
    }

    /// <summary>
    /// Sets the current do operator.
    /// </summary>
    /// <param name="value">The current do operator.</param>
    public void SetDoOperator(Do value)
    {
        doOperator = value;
    }

    /// <summary>
    /// Gets the operator preceding the current do operator.
    /// </summary>
    /// <returns>The preceding operator.</returns>
    public Operator GetOperator()
    {
        return currentOperator;
    }

    /// <summary>
    /// Sets the operator preceding the current do operator.
    /// </summary>
    /// <param name="value">The preceding operator.</param>
    public void SetOperator(Operator value)
    {
        currentOperator = value;
    }

    /// <summary>
    /// Gets the current do name.
    /// </summary>
    /// <returns>The current do name.</returns>
    public string GetImageName()
    {
        // A Do that is not in the collection yields a null name, and that null is what GetImage
        // passes to the lookup.
        if (IsInCollection())
        {
            return GetDoOperator().Name;
        }

        return null;
    }

    /// <summary>
    /// Gets the current Image from the image collection by the current do name.
    /// </summary>
    /// <returns>The current image for the current do element name.</returns>
    public XImage GetImage()
    {
        return PdfXFormUtilities.FindImage(GetImages(), GetImageName());
    }

    /// <summary>
    /// Gets the image collection.
    /// </summary>
    /// <returns>The image collection.</returns>
    public XImageCollection GetImages()
    {
        return images;
    }

    private void SetImages(XImageCollection value)
    {
        images = value;
    }

    /// <summary>
    /// Gets the operator collection.
    /// </summary>
    /// <returns>The operator collection.</returns>
    public OperatorCollection GetOperators()
    {
        return operators;
    }

    private void SetOperators(OperatorCollection value)
    {
        operators = value;
    }

    /// <summary>
    /// Check if processed Do element exists in underlaying operator collection.
    /// </summary>
    /// <returns>Is processed Do in the operator collection.</returns>
    public bool IsInCollection()
    {
        // Index must be within 1..Count before the collection is read. The reference comparison
        // requires the exact Do instance at that slot, so an operator whose Index points at
        // another entry counts as absent.
        if (GetDoOperator() != null && GetDoOperator().Index > 0
            && GetDoOperator().Index <= this.GetOperators().Count
            && (object)this.GetOperators()[GetDoOperator().Index] == GetDoOperator())
        {
            return true;
        }

        return false;
    }
}
