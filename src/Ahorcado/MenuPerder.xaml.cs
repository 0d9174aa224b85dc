namespace Ahorcado;

public partial class MenuPerder : ContentPage
{
    public MenuPerder()
    {
        InitializeComponent();
    }

    // The lost game has stopped its timer, so a new round is a new MainPage.
    private async void JugarDeNuevo_Clicked(System.Object sender, System.EventArgs e)
    {
        await Navigation.PushAsync(new MainPage());
    }

    private async void MenuPrincipal_Clicked(System.Object sender, System.EventArgs e)
    {
        await Navigation.PopToRootAsync();
    }

    /// <summary>
    /// Back is swallowed, as on MainPage, so it never returns to the stopped game.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        return true;
    }
}
