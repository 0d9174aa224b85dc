// Stand-in for the phone's storage and vibrator, which MAUI's FileSystem and Vibration reach only
// through a platform build: the app's data folder is a real folder, and each vibration is recorded
// for the screen and the tests.
using System.Reflection;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

public class AlmacenamientoTelefono(string carpetaDatos) : IFileSystem
{
    public string AppDataDirectory => Directory.CreateDirectory(carpetaDatos).FullName;
    public string CacheDirectory => Directory.CreateDirectory(Path.Combine(carpetaDatos, "cache")).FullName;
    public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new FileNotFoundException(filename);
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(false);
}

public class VibradorTelefono : IVibration
{
    public List<TimeSpan> Vibraciones { get; } = new();
    public bool IsSupported => true;
    public void Vibrate() => Vibrate(TimeSpan.FromMilliseconds(500));
    public void Vibrate(TimeSpan duration) => Vibraciones.Add(duration);
    public void Cancel() { }

    /// <summary>Plugs a data folder and a new vibrator into MAUI's FileSystem and Vibration.</summary>
    public static VibradorTelefono Conectar(string carpetaDatos)
    {
        var vibrador = new VibradorTelefono();
        const BindingFlags interno = BindingFlags.Static | BindingFlags.NonPublic;
        typeof(FileSystem).GetMethod("SetCurrent", interno)!.Invoke(null, [new AlmacenamientoTelefono(carpetaDatos)]);
        typeof(Vibration).GetMethod("SetDefault", interno)!.Invoke(null, [vibrador]);
        return vibrador;
    }
}
