/*
 * Draws a thick black upward arrow centred horizontally; the two head strokes start 3.2 units
 * across the centre and end 25 units below the tip.
 */
using Microsoft.Maui.Graphics;
public class FlechaArribaDrawable : IDrawable
{
    public void Draw(ICanvas canvas, RectF dirtyRect)
    {
        canvas.StrokeColor = Colors.Black;
        canvas.StrokeSize = 10;

        canvas.DrawLine(dirtyRect.Center.X, dirtyRect.Bottom - 10, dirtyRect.Center.X, dirtyRect.Top + 10);
        canvas.DrawLine(dirtyRect.Center.X + 3.2f, dirtyRect.Top + 10, dirtyRect.Center.X - 35, dirtyRect.Top + 35);
        canvas.DrawLine(dirtyRect.Center.X - 3.2f, dirtyRect.Top + 10, dirtyRect.Center.X + 35, dirtyRect.Top + 35);
    }
}
