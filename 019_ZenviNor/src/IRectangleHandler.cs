/*
 * Handles one rectangle; the alias binds Rectangle to ZenviNor.Rectangle here.
 */
using Rectangle = ZenviNor.Rectangle;

interface IRectangleHandler
{
    void HandleRectangle(Rectangle rectangle);
}
