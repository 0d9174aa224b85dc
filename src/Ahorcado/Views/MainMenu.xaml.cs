namespace Ahorcado.Views;

public partial class MainMenu : ContentPage
{
    public MainMenu()
    {
        InitializeComponent();
    }

    private async void Jugar_Clicked(System.Object sender, System.EventArgs e)
    {
        await Navigation.PushAsync(new MainPage());
    }

    /// <summary>
    /// The file is read again each time the menu shows, so a score saved by the last game is listed.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();

        var puntuaciones = await new PuntuacionesService().LeerPuntuacionesAsync();
        ListaPuntuaciones.Text = string.Join("\n", puntuaciones.Select((p, i) => $"{i + 1}. {p.Nombre}: {p.Score}"));
    }
}
