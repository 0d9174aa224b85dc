/// <summary>
/// Holds one high-score entry: a required player name and its score.
/// </summary>
public class Puntuacion
{
    public required string Nombre { get; set; }
    public int Score { get; set; }
}
