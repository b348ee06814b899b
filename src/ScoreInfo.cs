/*
 * Builds one leaderboard row from a JSON node, filling in defaults for a missing bike or
 * character.
 */
using System;

public class ScoreInfo
{
    public int id;
    public int position;
    public string userId;
    public string userName;
    public string level;
    public float time;
    public int points;
    public string shadow;
    public string character;
    public string bike;
    public int victories;
    public int defeats;
    public int rate;

	/// <summary>
	/// Leaves every field at its default value; neither constructor sets position.
	/// </summary>
	public ScoreInfo ()
	{
	}

    public ScoreInfo(JsonNode hash)
    {
        id = hash.GetInt("id");
        userId = hash.GetString("user_id");
        userName = hash.GetString("user_name");
        level = hash.GetString("level_id");
        // The stored value is divided by 100, so 1234 becomes 12.34.
        time = hash.GetFloat("time") / 100;
        points = hash.GetInt("points");
        character = hash.GetString("character");
        bike = hash.GetString("bike");
        victories = hash.GetInt("victories");
        defeats = hash.GetInt("defeats");
        rate = hash.GetInt("rate");

        // Without this key, shadow stays null.
        if(hash.Contains("shadow")) shadow = hash.GetString("shadow");
        

        // Null and empty values both become Bike1.
        if (string.IsNullOrEmpty(bike)) bike = "Bike1"; //на случай гонок и старых записей

        // Only null triggers the fallback; an empty character string is kept as it is.
        if (character == null) 
            character = GSApp._defaultCharacterSet;
    }
}
