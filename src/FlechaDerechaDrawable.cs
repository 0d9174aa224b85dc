/*
 * Draws a thick black right-pointing arrow centred vertically, its shaft inset 10 units from the
 * left and right edges.
 */
using Microsoft.Maui.Graphics;

public class FlechaDerechaDrawable : IDrawable
{
    public void Draw(ICanvas canvas, RectF dirtyRect)
    {
        canvas.StrokeColor = Colors.Black;
        canvas.StrokeSize = 10;

        canvas.DrawLine(dirtyRect.Left + 10, dirtyRect.Center.Y, dirtyRect.Right - 10, dirtyRect.Center.Y);
        // Head strokes reach 25 units back from the tip and 35 units above and below the centre
        // line.
        canvas.DrawLine(dirtyRect.Right - 10, dirtyRect.Center.Y + 3.2f, dirtyRect.Right - 35, dirtyRect.Center.Y - 35);
        canvas.DrawLine(dirtyRect.Right - 10, dirtyRect.Center.Y - 3.2f, dirtyRect.Right - 35, dirtyRect.Center.Y + 35);
    }
}
