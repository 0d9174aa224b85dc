using Xunit;

// The phone's storage and vibrator are global, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TableroDrawableTests
{
    private readonly VibradorTelefono vibrador = VibradorTelefono.Conectar(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
    private readonly TableroDrawable tablero = new(15, 15, 7, 7);

    /// <summary>The board as drawn on a 300 x 300 view: a cell is two characters of one line.</summary>
    internal static string[] Dibujo(TableroDrawable tablero) =>
        LienzoTexto.Dibujar(tablero, 300, 300).Split('\n', StringSplitOptions.RemoveEmptyEntries);

    internal static char Celda(string[] dibujo, int x, int y) => dibujo[y][2 * x];

    internal static (int x, int y) Buscar(string[] dibujo, char caracter)
    {
        int y = Array.FindIndex(dibujo, l => l.Contains(caracter));
        return (dibujo[y].IndexOf(caracter) / 2, y);
    }

    [Fact]
    public void MoverArrastraLaCola()
    {
        // A step onto the apple would grow the snake instead.
        var (x, y) = Buscar(Dibujo(tablero), '*') == (8, 7) ? (7, 8) : (8, 7);
        Assert.True(tablero.UpdatePosition(x, y));

        var dibujo = Dibujo(tablero);
        Assert.Equal("@oo.", $"{Celda(dibujo, x, y)}{Celda(dibujo, 7, 7)}{Celda(dibujo, 6, 7)}{Celda(dibujo, 5, 7)}");
        Assert.Empty(vibrador.Vibraciones);
    }

    [Fact]
    public void ComerManzanaCreceYColocaOtraFueraDeLaSerpiente()
    {
        var (x, y) = Buscar(Dibujo(tablero), '*');

        Assert.True(tablero.UpdatePosition(x, y));

        var dibujo = Dibujo(tablero);
        Assert.Equal(1, tablero.devolverPuntuacion());
        Assert.Equal('@', Celda(dibujo, x, y));
        // Four cells of snake are still seen, so the new apple is drawn on a free one.
        Assert.Equal(8, dibujo.Sum(l => l.Count(c => c is '@' or 'o')));
        Assert.Equal(2, dibujo.Sum(l => l.Count(c => c == '*')));
        Assert.Equal([TimeSpan.FromMilliseconds(50)], vibrador.Vibraciones);
    }

    [Fact]
    public void ChocarConElCuerpoPierdeYVibraUnSegundo()
    {
        Assert.False(tablero.UpdatePosition(6, 7));

        Assert.Equal('@', Celda(Dibujo(tablero), 7, 7));
        Assert.Equal([TimeSpan.FromMilliseconds(1000)], vibrador.Vibraciones);
    }

    [Fact]
    public void ResetSnakeVuelveATresPartes()
    {
        tablero.UpdatePosition(7, 6);
        tablero.UpdatePosition(7, 5);

        tablero.ResetSnake(7, 7);

        var dibujo = Dibujo(tablero);
        Assert.Equal("@oo", $"{Celda(dibujo, 7, 7)}{Celda(dibujo, 6, 7)}{Celda(dibujo, 5, 7)}");
        Assert.Equal(6, dibujo.Sum(l => l.Count(c => c is '@' or 'o')));
    }
}
