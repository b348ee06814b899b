/*
 * Reads one notification's fields from a JSON node and keeps the node itself, so serializing
 * writes back the node rather than the fields.
 */
using System;

public class Notification
{
    public int id;
    public string opponentId;
    public string opponentName;
    public string levelId;
    public int scoreId;
    public int kind;
    public string text;
    public bool isNew;
    private JsonNode node;

    public Notification(JsonNode hash)
    {
        // A notification without an isNew key defaults to new.
        if(hash.Contains("isNew") == false)
           isNew = true;
        else
        isNew = hash.GetBool("isNew");

        node = hash;
        id = hash.GetInt("id");
        opponentId = hash.GetString("opponent_id");
        opponentName = hash.GetString("opponent_name");
        levelId = hash.GetString("level_id");
        scoreId = hash.GetInt("score_id");
        kind = hash.GetInt("kind");
        text = hash.GetString("text");
    }

    public System.Collections.Hashtable SourceHash { get { return node.ToHashtable(); } }

    public string Serialize()
    {
        // Encodes the kept node, not the public fields.
        return MiniJSON.jsonEncode(node.ToHashtable());
    }

    public static Notification Deserialize(string json)
    {
        // The decoded Hashtable reaches the JsonNode parameter through a conversion.
        return new Notification((System.Collections.Hashtable)MiniJSON.jsonDecode(json));
    }
}
