// Stand-in for the Android phone and MAUI's platform layer, which can't run on these machines. As
// MAUI's Android platform would, it runs the main thread, starts the app from
// MauiProgram.CreateMauiApp(), shows its window, finishes each navigation and answers prompts; the
// screen is the current page as text in the terminal, and taps, the back button and typed answers
// come in as lines.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using Ahorcado;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;

public class Telefono : IDispatcher, IDispatcherProvider
{
    // The stand-in screen is 320 units wide; the game page's padding leaves 300 for the board.
    private const double AnchoLibre = 300;
    private readonly BlockingCollection<Action> cola = new();
    private readonly Thread hilo;
    private readonly List<View> tocables = new();
    private readonly Action<string>? mostrar;
    private IMauiContext contexto = null!;
    private Window ventana = null!;
    private PromptArguments? pregunta;
    private bool redibujar;

    public VibradorTelefono Vibrador { get; }
    public string Pantalla { get; private set; } = "";
    public Window Ventana => ventana;

    /// <summary>Switches the phone on: its main thread starts the app with its data in carpetaDatos.</summary>
    public Telefono(string carpetaDatos, Action<string>? mostrar = null)
    {
        this.mostrar = mostrar;
        Vibrador = VibradorTelefono.Conectar(carpetaDatos);
        hilo = new Thread(Bucle) { Name = "main" };
        Dispatch(Encender);
        hilo.Start();
    }

    public static void Main()
    {
        var datos = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ahorcado");
        var telefono = new Telefono(datos, pantalla =>
            Console.Write((Console.IsOutputRedirected ? "" : "\x1b[H\x1b[2J") + pantalla));
        for (string? linea; (linea = Console.ReadLine()) != null;)
            telefono.Escribir(linea);
        telefono.Apagar();
    }

    private void Encender()
    {
        DispatcherProvider.SetCurrent(this);
        var mauiApp = MauiProgram.CreateMauiApp();
        contexto = new MauiContext(new Servicios(mauiApp.Services, Preguntar));
        var app = mauiApp.Services.GetRequiredService<IApplication>();
        ventana = (Window)app.CreateWindow(new ActivationState(contexto));
        // The window's handler comes first, so that its page finds the MauiContext for prompts.
        Conectar(ventana);
        Conectar(ventana.Page!);
        ((IWindow)ventana).Created();
        ((IWindow)ventana).Activated();
    }

    /// <summary>The main loop: runs each action in turn and redraws when something asked for it.</summary>
    private void Bucle()
    {
        SynchronizationContext.SetSynchronizationContext(new Contexto(this));
        foreach (var accion in cola.GetConsumingEnumerable())
        {
            accion();
            if (redibujar)
            {
                redibujar = false;
                Dibujar();
            }
        }
    }

    /// <summary>Runs what was typed before the end of input, then stops the main thread.</summary>
    public void Apagar()
    {
        Dispatch(cola.CompleteAdding);
        hilo.Join();
    }

    private void Conectar(Element elemento)
    {
        elemento.Handler ??= new Manejador(this, contexto);
        redibujar = true;
    }

    /// <summary>One typed line: the answer to an open prompt, a number that taps, or "atras".</summary>
    public void Escribir(string linea) => Dispatch(() =>
    {
        redibujar = true;
        if (pregunta is { } abierta)
        {
            pregunta = null;
            abierta.Result.TrySetResult(abierta.MaxLength >= 0 && linea.Length > abierta.MaxLength ? linea[..abierta.MaxLength] : linea);
        }
        else if (linea.Trim() == "atras")
            ventana.Page!.SendBackButtonPressed();
        else if (int.TryParse(linea, out int numero) && numero >= 1 && numero <= tocables.Count)
            Tocar(tocables[numero - 1]);
    });

    private static void Tocar(View vista)
    {
        if (vista is Button boton)
        {
            boton.SendPressed();
            boton.SendClicked();
            boton.SendReleased();
            return;
        }
        var enviar = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!;
        foreach (var toque in vista.GestureRecognizers.OfType<TapGestureRecognizer>())
            enviar.Invoke(toque, [vista, null]);
    }

    private Task<string> Preguntar(Page pagina, PromptArguments argumentos)
    {
        pregunta = argumentos;
        redibujar = true;
        return argumentos.Result.Task;
    }

    private void Dibujar()
    {
        var pagina = ventana.Page is NavigationPage navegacion ? navegacion.CurrentPage : ventana.Page!;
        var texto = new StringBuilder($"==== {pagina.GetType().Name} ====\n");
        tocables.Clear();
        foreach (var elemento in pagina.GetVisualTreeDescendants())
        {
            if (elemento is Label etiqueta && !string.IsNullOrEmpty(etiqueta.Text))
                texto.AppendLine(etiqueta.Text);
            else if (elemento is Button boton)
            {
                tocables.Add(boton);
                texto.AppendLine($"[{tocables.Count}] {boton.Text}");
            }
            else if (elemento is GraphicsView vista && vista.Drawable != null)
            {
                if (vista.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    tocables.Add(vista);
                    texto.AppendLine($"[{tocables.Count}]");
                }
                texto.Append(LienzoTexto.Dibujar(vista.Drawable, (float)Tamaño(vista.WidthRequest, vista.MaximumWidthRequest),
                    (float)Tamaño(vista.HeightRequest, vista.MaximumHeightRequest)));
            }
        }
        var barras = Android.Views.ActividadActual.Actividad.Window;
        texto.AppendLine($"Barras: estado {barras.StatusBarColor?.ToString() ?? "-"}, navegación {barras.NavigationBarColor?.ToString() ?? "-"}");
        texto.AppendLine($"Vibración: {(Vibrador.Vibraciones.Count > 0 ? $"{Vibrador.Vibraciones[^1].TotalMilliseconds} ms" : "-")}");
        if (pregunta != null)
            texto.AppendLine($"** {pregunta.Title}: {pregunta.Message} [{pregunta.Placeholder}] (escribe y pulsa Intro; máximo {pregunta.MaxLength})");
        Pantalla = texto.ToString();
        mostrar?.Invoke(Pantalla);
    }

    private static double Tamaño(double pedido, double maximo) => pedido > 0 ? pedido : Math.Min(maximo, AnchoLibre);

    public bool IsDispatchRequired => Thread.CurrentThread != hilo;
    public bool Dispatch(Action action)
    {
        try
        {
            cola.Add(action);
            return true;
        }
        catch (InvalidOperationException)
        {
            return false; // switched off
        }
    }
    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }
    public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
    public IDispatcher? GetForCurrentThread() => IsDispatchRequired ? null : this;

    /// <summary>Lets awaits in the pages continue on the main loop.</summary>
    private class Contexto(Telefono telefono) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object? state) => telefono.Dispatch(() => d(state));
    }

    /// <summary>The app's services, with the prompt that the screen answers under MAUI's DisplayPrompt key.</summary>
    private class Servicios(IServiceProvider app, Func<Page, PromptArguments, Task<string>> preguntar) : IKeyedServiceProvider
    {
        public object? GetService(Type serviceType) => app.GetService(serviceType);
        public object? GetKeyedService(Type serviceType, object? serviceKey) =>
            serviceKey is "Microsoft.Maui.Controls.DisplayPrompt" ? preguntar : ((IKeyedServiceProvider)app).GetKeyedService(serviceType, serviceKey);
        public object GetRequiredKeyedService(Type serviceType, object? serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service for {serviceType}");
    }

    /// <summary>
    /// The one plain handler for the window, the NavigationPage and each page shown with its views: it
    /// finishes each navigation, connecting the page it shows, and asks for a redraw on any change.
    /// </summary>
    private class Manejador(Telefono telefono, IMauiContext contexto) : IViewHandler, IWindowHandler
    {
        public IElement? VirtualView { get; private set; }
        public IMauiContext? MauiContext => contexto;
        public object PlatformView => this;
        public bool HasContainer { get; set; }
        public object? ContainerView => null;
        IView? IViewHandler.VirtualView => VirtualView as IView;
        IWindow IWindowHandler.VirtualView => (IWindow)VirtualView!;

        public void SetMauiContext(IMauiContext mauiContext) { }
        public void SetVirtualView(IElement view) => VirtualView = view;
        public void UpdateValue(string property) => telefono.redibujar = true;
        public void DisconnectHandler() => VirtualView = null;
        public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
        public void PlatformArrange(Rect frame) { }

        public void Invoke(string command, object? args = null)
        {
            if (command == "RequestNavigation" && args is NavigationRequest peticion)
            {
                foreach (var elemento in ((Page)peticion.NavigationStack[^1]).GetVisualTreeDescendants().OfType<Element>())
                    telefono.Conectar(elemento);
                ((IStackNavigation)VirtualView!).NavigationFinished(peticion.NavigationStack);
            }
            telefono.redibujar = true;
        }
    }
}
