/*
 * Runs a grid game on a 15 by 15 board. A System.Timers.Timer fires every 120 ms and each tick is
 * moved to the main thread, where the position advances by (dx, dy), wraps at the edges and is
 * checked by TableroDrawable.UpdatePosition. Four arrow GraphicsViews in miGrid change the step
 * through CambiarDireccion. When a move is refused, the timer stops, a name is requested, the
 * score may be sent through PuntuacionesService, and MenuPerder is pushed. The page also paints
 * the Android system bars black and ignores the back button.
 */
using Android.Views; // necesario para Window
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Timers;

namespace Ahorcado;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// Replaced by ResetJuego, so TableroGraphics.Drawable must be reassigned whenever this field
    /// changes.
    /// </summary>
    private TableroDrawable drawable;
    private System.Timers.Timer timer;
    /// <summary>
    /// Step applied per tick, each component -1, 0 or 1, with y growing downward (up sends (0,
    /// -1)); starting at (1, 0) moves right.
    /// </summary>
    private int dx = 1; // dirección horizontal
    private int dy = 0; // dirección vertical
    private const int Filas = 15;
    private const int Columnas = 15;
    /// <summary>
    /// Last accepted cell; changes only after UpdatePosition accepts a move.
    /// </summary>
    private int posx = 7, posy = 7; // posición inicial del personaje

    public MainPage()
    {
        InitializeComponent();
        // Se pasa la posición inicial directamente al drawable
        drawable = new TableroDrawable(Filas, Columnas, posx, posy);        
        TableroGraphics.Drawable = drawable;
        // Elapsed is raised off the UI thread, so OnTimedEvent must marshal to the main thread
        // before touching fields or the view.
        timer = new System.Timers.Timer(120);
        timer.Elapsed += OnTimedEvent;
        timer.AutoReset = true;
        timer.Start();

        // Crear un botón
        var btnArriba = new GraphicsView
        {
            Drawable = new FlechaArribaDrawable(),
            WidthRequest = 100,
            HeightRequest = 100,
            BackgroundColor = Colors.Transparent
        };

        var btnAbajo = new GraphicsView
        {
            Drawable = new FlechaAbajoDrawable(),
            WidthRequest = 100,
            HeightRequest = 100,
            BackgroundColor = Colors.Transparent
        };


        var btnIzquierda = new GraphicsView
        {
            Drawable = new FlechaIzquierdaDrawable(),
            WidthRequest = 100,
            HeightRequest = 100,
            BackgroundColor = Colors.Transparent
        };

        var btnDerecha = new GraphicsView
        {
            Drawable = new FlechaDerechaDrawable(),
            WidthRequest = 100,
            HeightRequest = 100,
            BackgroundColor = Colors.Transparent
        };

        // Posicionar las flechas en el grid
        miGrid.Children.Add(btnArriba);
        // The arrows form a cross in a 3x3 grid: up (0,1), left (1,0), right (1,2), down (2,1).
        miGrid.SetRow(btnArriba, 0);
        miGrid.SetColumn(btnArriba, 1);

        miGrid.Children.Add(btnAbajo);
        miGrid.SetRow(btnAbajo, 2);
        miGrid.SetColumn(btnAbajo, 1);

        miGrid.Children.Add(btnIzquierda);
        miGrid.SetRow(btnIzquierda, 1);
        miGrid.SetColumn(btnIzquierda, 0);

        miGrid.Children.Add(btnDerecha);
        miGrid.SetRow(btnDerecha, 1);
        miGrid.SetColumn(btnDerecha, 2);

        // Añadir eventos de toque
        var tapArriba = new TapGestureRecognizer();
        tapArriba.Tapped += (s, e) => Arriba_Clicked(s, e);
        btnArriba.GestureRecognizers.Add(tapArriba);

        var tapAbajo = new TapGestureRecognizer();
        tapAbajo.Tapped += (s, e) => Abajo_Clicked(s, e);
        btnAbajo.GestureRecognizers.Add(tapAbajo);

        var tapIzquierda = new TapGestureRecognizer();
        tapIzquierda.Tapped += (s, e) => Izquierda_Clicked(s, e);
        btnIzquierda.GestureRecognizers.Add(tapIzquierda);

        var tapDerecha = new TapGestureRecognizer();
        tapDerecha.Tapped += (s, e) => Derecha_Clicked(s, e);
        btnDerecha.GestureRecognizers.Add(tapDerecha);
    }

    /// <summary>
    /// Example: moving right (1, 0) and tapping left (-1, 0) gives 1 == 1 and 0 == 0, so nothing
    /// changes; with dx = dy = 0 any arrow is accepted.
    /// </summary>
    private void CambiarDireccion(int nuevoDx, int nuevoDy)
    {
        // Evita que la serpiente se mueva en la dirección opuesta a su dirección actual.
        if (dx == -nuevoDx && dy == -nuevoDy)
            return;

        dx = nuevoDx;
        dy = nuevoDy;
    }

    private void Arriba_Clicked(System.Object sender, System.EventArgs e) => CambiarDireccion(0, -1);

    private void Abajo_Clicked(System.Object sender, System.EventArgs e) => CambiarDireccion(0, 1);

    private void Derecha_Clicked(System.Object sender, System.EventArgs e) => CambiarDireccion(1, 0);

    private void Izquierda_Clicked(System.Object sender, System.EventArgs e) => CambiarDireccion(-1, 0);

    private void OnTimedEvent(Object source, ElapsedEventArgs myEventArgs)
    {
        // Running the tick on the main thread keeps it on the same thread as the tap handlers that
        // write dx and dy.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            int newx = posx + dx;
            int newy = posy + dy;

            // Wrap-around para bordes:
            if (newx < 0)
                newx = Columnas - 1;

            if (newx >= Columnas)
                newx = 0;

            if (newy < 0)
                newy = Filas - 1;

            if (newy >= Filas)
                newy = 0;

            // A false result ends the game and leaves posx and posy unchanged.
            if (!drawable.UpdatePosition(newx, newy))
            {
                // Stopped before the awaited prompt so the timer raises no more ticks while the
                // dialog is open.
                timer.Stop();

                // Enviar puntuación
                // Pedir el nombre al usuario
                string nombre = await Application.Current.MainPage.DisplayPromptAsync(
                    "Nombre", "Escribe tu nombre:", "Aceptar", "Cancelar", "Jugador", maxLength: 15);

                // Cancel or a blank name skips both submission and ResetJuego.
                if (string.IsNullOrWhiteSpace(nombre))
                {
                    await Navigation.PushAsync(new MenuPerder());
                    return;
                }
                var servicio = new PuntuacionesService();
                // The score is read before ResetJuego replaces the drawable, so this order
                // matters.
                await servicio.AgregarPuntuacionAsync(drawable.devolverPuntuacion(), nombre);

                //Resetear el juego
                ResetJuego();

                // Navegar a la página de menú/perder
                await Navigation.PushAsync(new MenuPerder());
                return;
            }

            posx = newx;
            posy = newy;
            TableroGraphics.Invalidate();
        });
    }

    private void ResetJuego()
    {
        // A zero step keeps the snake still until an arrow is tapped.
        dx = 0;
        dy = 0;
        posx = 7;
        posy = 7;

        drawable.ResetSnake(7, 7);

        // Crear un nuevo TableroDrawable para reiniciar todo el juego
        drawable = new TableroDrawable(Filas, Columnas, 7, 7);
        // Without this, the view would keep drawing the old drawable.
        TableroGraphics.Drawable = drawable;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // CurrentActivity may be null; then the bar colors are simply not set.
        var window = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity?.Window;
        if (window != null)
        {
            window.SetStatusBarColor(Android.Graphics.Color.ParseColor("#000000"));
            window.SetNavigationBarColor(Android.Graphics.Color.ParseColor("#000000"));
        }
    }
    /// <summary>
    /// Returning true marks the press as handled, so the back button cannot leave the page.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        // Retorna true para ignorar el evento del botón "Back"
        return true;
    }
}
