using System.Collections.Concurrent;
using System.Reflection;
using Ahorcado;
using Xunit;

/// <summary>Each job played on the stand-in phone, as a player types it.</summary>
public class TelefonoTests : IDisposable
{
    private const string Arriba = "5", Abajo = "6", Izquierda = "7", Derecha = "8";
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly BlockingCollection<string> pantallas = new();
    private readonly Telefono telefono;
    private string pantalla = "";

    public TelefonoTests() => telefono = new Telefono(carpeta, pantallas.Add);

    public void Dispose()
    {
        // A game left running would tick into the next test's phone.
        var timer = typeof(MainPage).GetField("timer", BindingFlags.Instance | BindingFlags.NonPublic)!;
        foreach (var pagina in telefono.Ventana.Page!.Navigation.NavigationStack.OfType<MainPage>())
            ((System.Timers.Timer)timer.GetValue(pagina)!).Stop();
        telefono.Apagar();
    }

    /// <summary>Reads each drawn screen in turn, so that no tick is missed, until one meets the condition.</summary>
    private string Esperar(Func<string, bool> condicion)
    {
        while (!condicion(pantalla))
        {
            Assert.True(pantallas.TryTake(out var siguiente, TimeSpan.FromSeconds(30)), "No llegó la pantalla esperada:\n" + pantalla);
            pantalla = siguiente;
        }
        return pantalla;
    }

    private string Esperar(string texto) => Esperar(p => p.Contains(texto));

    /// <summary>The board on the game screen, or null on another screen.</summary>
    private string[]? Tablero()
    {
        var lineas = pantalla.Split('\n');
        return lineas[0] == "==== MainPage ====" ? lineas[1..16] : null;
    }

    private (int x, int y) EsperarQueLaCabezaSeMueva((int x, int y) desde)
    {
        string[]? tablero = null;
        Esperar(p => (tablero = Tablero()) == null || p.Contains("** ") || TableroDrawableTests.Buscar(tablero, '@') != desde);
        return tablero == null ? desde : TableroDrawableTests.Buscar(tablero, '@');
    }

    private (int x, int y) Jugar()
    {
        telefono.Escribir("1");
        Esperar("==== MainPage");
        return TableroDrawableTests.Buscar(Tablero()!, '@');
    }

    /// <summary>
    /// Steers to two apples from the drawn board, then turns the grown snake on itself, a quarter
    /// turn each tick, until the name prompt opens: five parts can't follow their tail round.
    /// </summary>
    /// <returns>The score: one for each part that the snake has grown.</returns>
    private int JugarHastaPerder()
    {
        var cabeza = Jugar();
        bool horizontal = true;
        while (Tablero()!.Sum(l => l.Count(c => c is '@' or 'o')) < 10)
        {
            var manzana = TableroDrawableTests.Buscar(Tablero()!, '*');
            if (horizontal ? cabeza.x == manzana.x : cabeza.y == manzana.y)
            {
                telefono.Escribir(horizontal ? Abajo : Derecha);
                horizontal = !horizontal;
            }
            cabeza = EsperarQueLaCabezaSeMueva(cabeza);
        }
        var giros = horizontal ? new[] { Arriba, Izquierda, Abajo, Derecha } : [Derecha, Arriba, Izquierda, Abajo];
        for (int i = 0; !pantalla.Contains("** Nombre"); i++)
        {
            Assert.True(i < 12);
            telefono.Escribir(giros[i % 4]);
            cabeza = EsperarQueLaCabezaSeMueva(cabeza);
        }
        return Tablero()!.Sum(l => l.Count(c => c is '@' or 'o')) / 2 - 3;
    }

    [Fact]
    public void ArrancarMuestraElMenuPrincipal()
    {
        var pantalla = Esperar("==== MainMenu");

        Assert.Contains("[1] Jugar", pantalla);
        Assert.Contains("Mejores puntuaciones", pantalla);
    }

    [Fact]
    public void JugarAbreElTableroYLaSerpienteAvanzaYDaLaVuelta()
    {
        Esperar("==== MainMenu");
        var cabeza = Jugar();
        Assert.Equal((7, 7), cabeza);
        Assert.Equal(2, Tablero()!.Sum(l => l.Count(c => c == '*')));

        while (cabeza.x != 14)
            cabeza = EsperarQueLaCabezaSeMueva(cabeza);
        Assert.Equal((0, 7), EsperarQueLaCabezaSeMueva(cabeza));
    }

    [Fact]
    public void LasFlechasGiranYLaMarchaAtrasSeIgnora()
    {
        Esperar("==== MainMenu");
        var cabeza = Jugar();

        telefono.Escribir(Izquierda);
        var siguiente = EsperarQueLaCabezaSeMueva(cabeza);
        Assert.Equal(cabeza.y, siguiente.y);
        Assert.Equal((cabeza.x + 1) % 15, siguiente.x);

        telefono.Escribir("1"); // the pad's up button, under its arrow
        // A tick queued before the key still takes the head right; its first step off the row is up.
        while (cabeza.y == siguiente.y && !pantalla.Contains("** "))
            cabeza = EsperarQueLaCabezaSeMueva(cabeza);
        Assert.Equal(siguiente.y - 1, cabeza.y);
    }

    [Fact]
    public void PerderConNombreGuardaLaPuntuacionQueElMenuMuestra()
    {
        Esperar("==== MainMenu");
        var puntos = JugarHastaPerder();
        Assert.Contains("Vibración: 1000 ms", pantalla);

        telefono.Escribir("Ana de los Santos Pérez");
        Esperar("==== MenuPerder");
        telefono.Escribir("2");

        Assert.Contains($"1. Ana de los Sant: {puntos}", Esperar(p => p.StartsWith("==== MainMenu") && p.Contains("1.")));
    }

    [Fact]
    public void PerderSinNombreNoGuardaYJugarDeNuevoEmpiezaOtraPartida()
    {
        Esperar("==== MainMenu");
        JugarHastaPerder();

        telefono.Escribir("  ");
        var pantalla = Esperar("==== MenuPerder");
        Assert.Contains("[1] Jugar de nuevo", pantalla);
        Assert.False(File.Exists(Path.Combine(carpeta, "puntuaciones.json")));

        telefono.Escribir("atras");
        Assert.Equal((7, 7), Jugar());
    }

    [Fact]
    public void LaPantallaDeJuegoPoneBarrasNegrasYTragaAtras()
    {
        Esperar("==== MainMenu");
        Jugar();
        Assert.Contains("Barras: estado #FF000000, navegación #FF000000", pantalla);

        telefono.Escribir("atras");

        Thread.Sleep(300);
        Assert.StartsWith("==== MainPage", telefono.Pantalla);
    }
}
