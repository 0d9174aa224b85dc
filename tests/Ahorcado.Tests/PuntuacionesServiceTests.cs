/*
 * Each test gets a new random temporary folder, set as the app's data folder before the score
 * service is built, so it starts with no puntuaciones.json. The tests check that the top ten
 * scores are kept from highest to lowest, that a missing, null or broken file reads as an empty
 * list, and that saving trims the list to ten.
 */
using Xunit;

public class PuntuacionesServiceTests
{
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly PuntuacionesService servicio;

    public PuntuacionesServiceTests()
    {
        VibradorTelefono.Conectar(carpeta);
        servicio = new PuntuacionesService();
    }

    [Fact]
    public async Task AgregarGuardaLasDiezMejoresDeMayorAMenor()
    {
        // 7 and 12 share no factor, so score * 7 % 12 gives each of 0 to 11 once, shuffled: 0, 7,
        // 2, 9 and so on; J5 gets 35 % 12 = 11, the top score.
        for (int score = 0; score < 12; score++)
            await servicio.AgregarPuntuacionAsync(score * 7 % 12, $"J{score}");

        var lista = await servicio.LeerPuntuacionesAsync();

        Assert.Equal([11, 10, 9, 8, 7, 6, 5, 4, 3, 2], lista.Select(p => p.Score));
        Assert.Equal("J5", lista[0].Nombre);
        Assert.True(File.Exists(Path.Combine(carpeta, "puntuaciones.json")));
    }

    [Theory]
    [InlineData(null)]
    [InlineData("null")]
    [InlineData("[{\"Nombre\":")]
    public async Task LeerSinArchivoNuloORotoDaLista(string? contenido)
    {
        if (contenido != null)
            File.WriteAllText(Path.Combine(carpeta, "puntuaciones.json"), contenido);

        Assert.Empty(await servicio.LeerPuntuacionesAsync());
    }

    [Fact]
    public async Task GuardarDejaLasDiezMejores()
    {
        var lista = Enumerable.Range(1, 11).Select(s => new Puntuacion { Nombre = $"J{s}", Score = s }).ToList();

        await servicio.GuardarPuntuacionesAsync(lista);

        // Scores 1 to 11 go in; the lowest, 1, is dropped, leaving 11 down to 2.
        Assert.Equal(Enumerable.Range(2, 10).Reverse(), (await servicio.LeerPuntuacionesAsync()).Select(p => p.Score));
    }
}
