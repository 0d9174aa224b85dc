using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

public class TableroDrawable : IDrawable
{
    private int filas;
    private int columnas;
    private int manzanaX;
    private int manzanaY;
    private float celdaAncho;
    private float celdaAlto;
    private Random rnd = new Random();


    /// <summary>
    /// Index 0 is the head and the last element is the tail; coordinates are cell indices.
    /// </summary>
    private List<(int x, int y)> snakeParts = new List<(int, int)>();
    public TableroDrawable(int filas, int columnas, int startX, int startY)
    {
        this.filas = filas;
        this.columnas = columnas;

        // Inicializar serpiente con 3 partes:
        for (int i = 0; i < 3; i++)
        {
            // Body cells extend to the left of the start, so startX must be at least 2 to stay on
            // the board.
            snakeParts.Add((startX - i, startY));
        }

        // Generar manzana en posición aleatoria que no esté ya ocupada por la serpiente:
        do
        {
            // Next's upper bound is exclusive, so values fall in 0..columnas-1 and 0..filas-1.
            manzanaX = rnd.Next(0, columnas);
            manzanaY = rnd.Next(0, filas);
        }
        while (snakeParts.Contains((manzanaX, manzanaY)));
    }

    public int devolverPuntuacion()
    {
        // Each apple adds one part, so the starting length of 3 gives a score of 0.
        return snakeParts.Count - 3; // La puntuación es la longitud de la serpiente menos 3
    }
    
    public bool UpdatePosition(int newHeadX, int newHeadY)
    {
        // Detección de colisión: la cabeza chocó consigo misma (la cola se aparta en este turno)
        if (snakeParts.SkipLast(1).Any(p => p == (newHeadX, newHeadY)))
        {
            // Pierdes: vibración larga de 1000 ms
            Vibration.Vibrate(1000);
            return false;
        }

        // Inserta nueva cabeza en la posición actual
        snakeParts.Insert(0, (newHeadX, newHeadY));

        // ¿Comió manzana?
        if (snakeParts[0].x == manzanaX && snakeParts[0].y == manzanaY)
        {
            // generar nueva manzana en posición libre
            do
            {
                manzanaX = rnd.Next(0, columnas);
                manzanaY = rnd.Next(0, filas);
            } while (snakeParts.Contains((manzanaX, manzanaY)));
            // golpe corto al comer: 50 ms
            Vibration.Vibrate(50);
        }
        else
        {
            // no comió: elimina su cola
            snakeParts.RemoveAt(snakeParts.Count - 1);
        }

        return true;
    }


    public void Draw(ICanvas canvas, RectF dirtyRect)
    {
        // Calcula el ancho y alto de cada celda:
        celdaAncho = dirtyRect.Width / columnas;
        // Cells stretch to fill the rect, so on a non-square view they are not square.
        celdaAlto = dirtyRect.Height / filas;

        // Fondo
        for (int fila = 0; fila < filas; fila++)
        {
            for (int col = 0; col < columnas; col++)
            {
                canvas.FillColor = new Color(0.1f, 0.1f, 0.1f);
                float px = col * celdaAncho;
                float py = fila * celdaAlto;
                canvas.FillRectangle(px, py, celdaAncho, celdaAlto);
            }
        }

        // Serpiente
        for (int i = 0; i < snakeParts.Count; i++)
        {
            var (x, y) = snakeParts[i];
            if (i == 0)
            {
                canvas.FillColor = Colors.DarkGreen;  // Cabeza
            }
            else
            {
                canvas.FillColor = Colors.Green;      // Cuerpo
            }
            float px = x * celdaAncho;
            float py = y * celdaAlto;
            canvas.FillRectangle(px, py, celdaAncho, celdaAlto);
        }

        // Manzana
        canvas.FillColor = Colors.Red;
        canvas.FillRectangle(manzanaX * celdaAncho, manzanaY * celdaAlto, celdaAncho, celdaAlto);
    }


    public void ResetSnake(int startX, int startY)
    {
        // The apple is not moved here, so it may end up under the reset snake.
        snakeParts.Clear();
        for (int i = 0; i < 3; i++)
        {
            snakeParts.Add((startX - i, startY));
        }
    }
}
