// Stand-in for the phone's renderer: a canvas of text on which a GraphicsView's IDrawable draws,
// a character per colour, each character covering 10 x 20 units of the view. It draws what the
// game's drawables use, FillRectangle and DrawLine; PictureCanvas takes every other ICanvas call.
using System.Text;
using Microsoft.Maui.Graphics;

public class LienzoTexto : PictureCanvas, ICanvas
{
    public const float AnchoCaracter = 10, AltoCaracter = 20;
    private static readonly Dictionary<string, char> caracteres = new()
    {
        [Colors.Black.ToArgbHex()] = '#',
        [Colors.Red.ToArgbHex()] = '*',
        [Colors.DarkGreen.ToArgbHex()] = '@',
        [Colors.Green.ToArgbHex()] = 'o',
    };
    private const string Libres = ".:+=%&$";
    private readonly char[,] celdas;
    private char relleno = ' ', trazo = ' ';
    private float grosor = 1;

    public LienzoTexto(float ancho, float alto) : base(0, 0, ancho, alto)
    {
        celdas = new char[(int)(alto / AltoCaracter), (int)(ancho / AnchoCaracter)];
        for (int f = 0; f < celdas.GetLength(0); f++)
            for (int c = 0; c < celdas.GetLength(1); c++)
                celdas[f, c] = ' ';
    }

    /// <summary>Draws a drawable over the whole of a view of the given size.</summary>
    public static string Dibujar(IDrawable dibujo, float ancho, float alto)
    {
        var lienzo = new LienzoTexto(ancho, alto);
        dibujo.Draw(lienzo, new RectF(0, 0, ancho, alto));
        return lienzo.ToString();
    }

    /// <summary>Colours not in the table get the next free character, the same on every screen.</summary>
    private static char Caracter(Color color)
    {
        var clave = color.ToArgbHex();
        if (!caracteres.TryGetValue(clave, out var caracter))
            caracteres[clave] = caracter = Libres[Math.Min(caracteres.Count - 4, Libres.Length - 1)];
        return caracter;
    }

    public new Color FillColor { set => relleno = Caracter(value); }
    public new Color StrokeColor { set => trazo = Caracter(value); }
    public new float StrokeSize { set => grosor = value; }

    /// <summary>Fills each character whose centre lies in the rectangle.</summary>
    public new void FillRectangle(float x, float y, float width, float height)
    {
        for (int f = 0; f < celdas.GetLength(0); f++)
            for (int c = 0; c < celdas.GetLength(1); c++)
            {
                float cx = (c + 0.5f) * AnchoCaracter, cy = (f + 0.5f) * AltoCaracter;
                if (cx >= x && cx < x + width && cy >= y && cy < y + height)
                    celdas[f, c] = relleno;
            }
    }

    /// <summary>Marks each character that the stroke, StrokeSize wide, passes over.</summary>
    public new void DrawLine(float x1, float y1, float x2, float y2)
    {
        int pasos = (int)Math.Ceiling(Math.Max(Math.Abs(x2 - x1), Math.Abs(y2 - y1))) + 1;
        for (int i = 0; i < pasos; i++)
        {
            float x = x1 + (x2 - x1) * i / Math.Max(pasos - 1, 1), y = y1 + (y2 - y1) * i / Math.Max(pasos - 1, 1);
            int c0 = (int)Math.Floor((x - grosor / 2) / AnchoCaracter), c1 = (int)Math.Ceiling((x + grosor / 2) / AnchoCaracter) - 1;
            int f0 = (int)Math.Floor((y - grosor / 2) / AltoCaracter), f1 = (int)Math.Ceiling((y + grosor / 2) / AltoCaracter) - 1;
            for (int f = Math.Max(f0, 0); f <= Math.Min(f1, celdas.GetLength(0) - 1); f++)
                for (int c = Math.Max(c0, 0); c <= Math.Min(c1, celdas.GetLength(1) - 1); c++)
                    celdas[f, c] = trazo;
        }
    }

    public override string ToString()
    {
        var texto = new StringBuilder();
        for (int f = 0; f < celdas.GetLength(0); f++)
        {
            for (int c = 0; c < celdas.GetLength(1); c++)
                texto.Append(celdas[f, c]);
            texto.AppendLine();
        }
        return texto.ToString();
    }
}
