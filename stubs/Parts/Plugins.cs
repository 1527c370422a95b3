// Part of the plain stand-in: small working replacements for the game's four plugins: UnbiasedTime (clock in game time), EncryptedPlayerPrefs (encrypted, checked prefs), UniRate (rating prompt, recorded), LocalNotification (device notifications, recorded).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// The time the gift timers trust: the machine's UTC clock when the engine started, plus the unscaled game time run since.
public class UnbiasedTime
{
	public static UnbiasedTime Instance { get; } = new UnbiasedTime();
	static DateTime started = DateTime.UtcNow;
	public DateTime UtcNow() => started.AddSeconds(Time.unscaledTime);

	internal static void Reset() => started = DateTime.UtcNow;
}

// Ints kept in PlayerPrefs as AES-encrypted strings with an HMAC over key and cipher; a missing, tampered or moved value reads as the default.
public static class EncryptedPlayerPrefs
{
	static byte[] aesKey, macKey;

	public static void InitializeKeys()
	{
		if (aesKey != null) return;
		byte[] keys = Rfc2898DeriveBytes.Pbkdf2("Floaties prefs", Encoding.UTF8.GetBytes("EncryptedPlayerPrefs"), 1000, HashAlgorithmName.SHA256, 64);
		aesKey = keys.Take(32).ToArray();
		macKey = keys.Skip(32).ToArray();
	}

	public static void SetInt(string key, int value)
	{
		InitializeKeys();
		using Aes aes = Aes.Create();
		aes.Key = aesKey;
		byte[] iv = RandomNumberGenerator.GetBytes(16);
		byte[] data = iv.Concat(aes.EncryptCbc(BitConverter.GetBytes(value), iv)).ToArray();
		PlayerPrefs.SetString(key, Convert.ToBase64String(data.Concat(Mac(key, data)).ToArray()));
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		InitializeKeys();
		try
		{
			byte[] stored = Convert.FromBase64String(PlayerPrefs.GetString(key, ""));
			if (stored.Length < 64) return defaultValue;
			byte[] data = stored.Take(stored.Length - 32).ToArray();
			if (!CryptographicOperations.FixedTimeEquals(Mac(key, data), stored.Skip(data.Length).ToArray())) return defaultValue;
			using Aes aes = Aes.Create();
			aes.Key = aesKey;
			return BitConverter.ToInt32(aes.DecryptCbc(data.Skip(16).ToArray(), data.Take(16).ToArray()));
		}
		catch (FormatException) { return defaultValue; }
	}

	static byte[] Mac(string key, byte[] data) => HMACSHA256.HashData(macKey, Encoding.UTF8.GetBytes(key).Concat(data).ToArray());
}

// The rating prompt: no store here; a rating request is recorded and counts as rated, remembered in PlayerPrefs.
public class UniRate
{
	public static UniRate Instance { get; } = new UniRate();
	// Not the plugin's API: rating requests made, for tests.
	public int rateRequests;

	public bool ratedThisVersion => PlayerPrefs.GetInt("UniRateRated", 0) == 1;

	public void RateIfNetworkAvailable()
	{
		rateRequests++;
		Debug.Log("UniRate: rating prompt");
		PlayerPrefs.SetInt("UniRateRated", 1);
	}

	internal static void Reset() => Instance.rateRequests = 0;
}

// Device notifications: recorded, one per id (a new one replaces the old), for tests to read.
public static class LocalNotification
{
	public static readonly List<(int id, long delaySeconds, string title, string message)> Scheduled = new List<(int, long, string, string)>();

	public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "")
	{
		Scheduled.RemoveAll(n => n.id == id);
		Scheduled.Add((id, delay, title, message));
		Debug.Log("LocalNotification " + id + " in " + delay + " s: " + title + ": " + message);
	}

	internal static void Reset() => Scheduled.Clear();
}
