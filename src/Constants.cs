/*
 * Holds static, game-wide settings read by other scripts: a game state, feature flags for time
 * limits, main, cinematic and ads, the store key and SKU, the difficulty and the bot type.
 * HAS_CINEMATIC is a const, so unlike the others it cannot be changed at run time.
 */
using UnityEngine;
using System;

public class Constants : MonoBehaviour
{
    public static DateTime lastPlayed;

	public static GameState FROM_GAME;
	public static bool TIME_LIMITATION = true;
	public static bool HAS_MAIN = true;
	public const bool HAS_CINEMATIC = false;

	public static string PUBLIC_KEY_GOOGLE = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	public static string SKU_ITEM_UNLOCK = "sku_item_unlock";

	public static Hardnes DIFFICULTY = Hardnes.Normal;

    public static BotType BOT_TYPE= BotType.Dino;

	public static bool HAS_ADS = true;

}
