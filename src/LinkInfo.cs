/*
 * A promoted game in the more-games and free-coins lists; marketId is its store id, and the first
 * click on it earns coins once.
 */
using System;

[Serializable]
public class LinkInfo
{
	public string title;
	public string url;
	public string spriteName;
	public string marketId;
}
