/*
 * Loads the app's XAML, then opens the main menu inside a navigation stack.
 */
using Ahorcado.Views;

namespace Ahorcado
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new MainMenu());
        }
    }
}
