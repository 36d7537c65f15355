using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Saves GamePlayer's record as JSON in Application.persistentDataPath/player.json; Load reads it
/// back, or starts a new player when there is none.
/// </summary>
public class GameSaver : Singleton<GameSaver>
{
    static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

    public string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "player.json"); }
    }

    public void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(SavePath));
        File.WriteAllText(SavePath, JsonSerializer.Serialize(Singleton<GamePlayer>.Instance.Obj, s_options));
    }

    public void Load()
    {
        Singleton<GamePlayer>.Instance.Obj = File.Exists(SavePath)
            ? JsonSerializer.Deserialize<ObjPlayer>(File.ReadAllText(SavePath), s_options)
            : ObjPlayer.NewPlayer();
    }
}
