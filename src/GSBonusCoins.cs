/*
 * Holds references to a coin-count label and a coin sprite.
 */
using UnityEngine;

public class GSBonusCoins : MonoBehaviour {
	
	public UILabel CoinsLabel;
	public UISprite CoinsTexture;

}
