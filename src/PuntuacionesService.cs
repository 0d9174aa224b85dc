/*
 * Keeps a high-score table as a JSON list in a file under the app data directory. Reading yields
 * an empty list when the file is missing, its JSON is malformed, or it deserializes to null. Both
 * write paths sort by score, highest first, keep at most ten entries and overwrite the whole file.
 * Adding a score reads the current list, appends and rewrites it.
 */
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

public class PuntuacionesService
{
    private readonly string rutaArchivo = Path.Combine(FileSystem.AppDataDirectory, "puntuaciones.json");

    public async Task<List<Puntuacion>> LeerPuntuacionesAsync()
    {
        if (!File.Exists(rutaArchivo))
            return new List<Puntuacion>();

        // Only JsonException is caught here; other read errors reach the caller.
        try
        {
            string json = await File.ReadAllTextAsync(rutaArchivo);
            return JsonSerializer.Deserialize<List<Puntuacion>>(json) ?? new List<Puntuacion>();
        }
        catch (JsonException)
        {
            return new List<Puntuacion>();
        }
    }

    public async Task GuardarPuntuacionesAsync(List<Puntuacion> lista)
    {
        // With twelve entries the two lowest scores are dropped; equal scores keep their list
        // order because OrderByDescending is stable.
        var topOrdenado = lista
            .OrderByDescending(p => p.Score)
            .Take(10)
            .ToList();

        string json = JsonSerializer.Serialize(topOrdenado);
        await File.WriteAllTextAsync(rutaArchivo, json);
    }

    // Método para agregar una puntuación
    public async Task AgregarPuntuacionAsync(int score, string nombre)
    {
        Puntuacion nueva = new Puntuacion { Nombre = nombre, Score = score };
        // A new score only stays in the file if it ranks within the top ten after sorting.
        var lista = await LeerPuntuacionesAsync();
        lista.Add(nueva);

        var topOrdenado = lista
            .OrderByDescending(p => p.Score)
            .Take(10)
            .ToList();

        string json = JsonSerializer.Serialize(topOrdenado);
        await File.WriteAllTextAsync(rutaArchivo, json);
    }
}
