// Stand-in for the Android APIs that MainPage calls: Mono.Android's Activity, Window and Color, and
// MAUI's Platform.CurrentActivity, which exist only in an Android build. The one activity of the
// stand-in phone keeps the bar colours it is given, for the screen to show.
using System.Globalization;

namespace Android.App
{
    public class Activity
    {
        public Android.Views.Window Window { get; } = new();
    }
}

namespace Android.Graphics
{
    /// <summary>A colour packed as Android packs it, 0xAARRGGBB.</summary>
    public readonly record struct Color(uint Argb)
    {
        /// <summary>Parses #RRGGBB (opaque) and #AARRGGBB.</summary>
        public static Color ParseColor(string colorString)
        {
            if (colorString.Length is not (7 or 9) || colorString[0] != '#'
                || !uint.TryParse(colorString.AsSpan(1), NumberStyles.AllowHexSpecifier, null, out var argb))
                throw new ArgumentException("Unknown color", nameof(colorString));
            return new Color(colorString.Length == 7 ? argb | 0xFF000000 : argb);
        }

        public override string ToString() => $"#{Argb:X8}";
    }
}

namespace Android.Views
{
    public class Window
    {
        public Android.Graphics.Color? StatusBarColor { get; private set; }
        public Android.Graphics.Color? NavigationBarColor { get; private set; }

        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color;
        public void SetNavigationBarColor(Android.Graphics.Color color) => NavigationBarColor = color;
    }

    public static class ActividadActual
    {
        /// <summary>The stand-in phone's only activity.</summary>
        public static Android.App.Activity Actividad { get; } = new();

        extension(Microsoft.Maui.ApplicationModel.Platform)
        {
            public static Android.App.Activity? CurrentActivity => Actividad;
        }
    }
}
