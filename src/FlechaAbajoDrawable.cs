/*
 * Draws a thick black downward arrow centred horizontally, its shaft inset 10 units from the top
 * and bottom edges.
 */
using Microsoft.Maui.Graphics;

public class FlechaAbajoDrawable : IDrawable
{
    public void Draw(ICanvas canvas, RectF dirtyRect)
    {
        canvas.StrokeColor = Colors.Black;
        canvas.StrokeSize = 10;

        canvas.DrawLine(dirtyRect.Center.X, dirtyRect.Top + 10, dirtyRect.Center.X, dirtyRect.Bottom - 10);
        // Each head stroke starts 3.2 units across the shaft, so the two strokes cross at the tip.
        canvas.DrawLine(dirtyRect.Center.X + 3.2f, dirtyRect.Bottom - 10, dirtyRect.Center.X - 35, dirtyRect.Bottom - 35);
        canvas.DrawLine(dirtyRect.Center.X - 3.2f, dirtyRect.Bottom - 10, dirtyRect.Center.X + 35, dirtyRect.Bottom - 35);
    }
}
