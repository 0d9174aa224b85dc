/*
 * Draws a thick black left-pointing arrow centred vertically; head strokes reach 25 units back
 * from the left tip and 35 units from the centre line.
 */
using Microsoft.Maui.Graphics;

public class FlechaIzquierdaDrawable : IDrawable
{
    public void Draw(ICanvas canvas, RectF dirtyRect)
    {
        canvas.StrokeColor = Colors.Black;
        canvas.StrokeSize = 10;

        canvas.DrawLine(dirtyRect.Right - 10, dirtyRect.Center.Y, dirtyRect.Left + 10, dirtyRect.Center.Y);
        canvas.DrawLine(dirtyRect.Left + 10, dirtyRect.Center.Y + 3.2f, dirtyRect.Left + 35, dirtyRect.Center.Y - 35);
        canvas.DrawLine(dirtyRect.Left + 10, dirtyRect.Center.Y - 3.2f, dirtyRect.Left + 35, dirtyRect.Center.Y + 35);
    }
}
