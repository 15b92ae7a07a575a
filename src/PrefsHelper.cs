/*
 * Static helpers that map game state to fixed PlayerPrefs integer keys: current bike, unlocked
 * levels, money, level stars, sound and music toggles, steering type and high score. Only
 * SetCurrentBike and SetHighScore write to disk at once; other setters need Save to flush them.
 */
using UnityEngine;

public class PrefsHelper
{
	public static void SetCurrentBike(int index)
	{
		PlayerPrefs.SetInt("current_bike", index);
		PlayerPrefs.Save();
	}

	public static int getCurrentBike()
	{
		// No default is given, so an unset key returns 0, the first bike.
		return PlayerPrefs.GetInt("current_bike");
	}

	public static void UnlockLevel(int index)
	{
		PlayerPrefs.SetInt("level_" + index, 1);
	}

	public static bool IsLevelUnlocked(int index)
	{
		return 1 == PlayerPrefs.GetInt("level_" + index, 0);
	}

	public static int GetMoney()
	{
		return PlayerPrefs.GetInt("player_money", 0);
	}

	public static void SetMoney(int money)
	{
		PlayerPrefs.SetInt("player_money", money);
	}
	
	public static void AddMoney(int money)
	{
		// Add and Deduct read then write the same key with no bounds check, so money can go
		// negative.
		int currentMoney = PlayerPrefs.GetInt("player_money", 0);
		PlayerPrefs.SetInt("player_money", currentMoney + money);
	}
	
	public static void DeductMoney(int money)
	{	
		int currentMoney = PlayerPrefs.GetInt("player_money", 0);
		PlayerPrefs.SetInt("player_money", currentMoney - money);
	}
	
	public static void SetLevelStars(int levelIndex, int starsCount)
	{
		PlayerPrefs.SetInt("level_stars_" + levelIndex, starsCount);
	}
	
	public static int GetLevelStars(int levelIndex)
	{
		return PlayerPrefs.GetInt("level_stars_" + levelIndex, 0);
	}
	
	public static bool IsSoundOn()
	{
		// Sound and music count as on (1) when never set; any stored value other than 1 reads as
		// off.
		return PlayerPrefs.GetInt("is_sound_on", 1) == 1;
	}
	
	public static void SetSoundOn(bool status)
	{
		int value = status ? 1 : 0;
	
		PlayerPrefs.SetInt("is_sound_on", value);
	}

	public static bool IsMusicOn()
	{
		return PlayerPrefs.GetInt("is_music_on", 1) == 1;
	}
	
	public static void SetMusicOn(bool status)
	{
		int value = status ? 1 : 0;
		
		PlayerPrefs.SetInt("is_music_on", value);
	}
	
	public static void SetSteeringTypeIndex(int index)
	{
		PlayerPrefs.SetInt("steering_type", index);
	}
	
	public static int GetSteeringTypeIndex()
	{
		// Steering defaults to index 1 when unset.
		return PlayerPrefs.GetInt("steering_type", 1);
	}
	
	
	public static void Save()
	{
		PlayerPrefs.Save();
	}

	public static void SetHighScore(int score)
	{
		PlayerPrefs.SetInt("high_score", score);
		PlayerPrefs.Save();
	}

	public static int GetHighScore()
	{
		return PlayerPrefs.GetInt("high_score", 0);
	}
}
