/*
 * Wraps PlayerPrefs with a tamper check. Each Set stores the value, an MD5 of type code + value +
 * a randomly chosen salt under key+"ch", and the salt index under key+"cn". Each Get rebuilds that
 * hash and returns 0 or an empty string on mismatch, so a missing check entry also yields the
 * default. Start fills the salt and type tables and runs lazily on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public class SaveLoad {
	private static Dictionary<string, int> types;

	public static string[] keys;

	public static void Start() {
		keys = new string[5];
		keys[0] = "SALT_PLACEHOLDER_0";
		keys[1] = "SALT_PLACEHOLDER_1";
		keys[2] = "SALT_PLACEHOLDER_2";
		keys[3] = "SALT_PLACEHOLDER_3";
		keys[4] = "SALT_PLACEHOLDER_4";

		types = new Dictionary<string, int>();
		types.Add("int", 0);
		types.Add("float", 1);
		types.Add("string", 2);
	}
	
	public static void SetInt(string key, int value, bool encryption = true) {
		PlayerPrefs.SetInt(key, value);
		
		if (encryption) {
			SaveData(key, "int", value.ToString());
		}
	}
	
	public static void SetFloat(string key, float value, bool encryption = true) {
		PlayerPrefs.SetFloat(key, value);
		
		if (encryption) {
			SaveData(key, "float", value.ToString());
		}
	}
	
	public static void SetString(string key, string value, bool encryption = true) {
		PlayerPrefs.SetString(key, value);
		
		if (encryption) {
			SaveData(key, "string", value);
		}
	}
	
	public static int GetInt(string key, bool encryption = true) {
		int value = PlayerPrefs.GetInt(key);
		// Passing encryption false skips the check and returns the raw stored value.
		return encryption && !CheckData(key, "int", value.ToString()) ? 0 : value;
	}
	
	public static float GetFloat(string key, bool encryption = true) {
		float value = PlayerPrefs.GetFloat(key);
		return encryption && !CheckData(key, "float", value.ToString()) ? 0 : value;
	}
	
	public static string GetString(string key, bool encryption = true) {
		string value = PlayerPrefs.GetString(key);
		return encryption && !CheckData(key, "string", value) ? string.Empty : value;
	}
	
	public static void SaveData(string key, string type, string value) {
		if (types == null) {
			SaveLoad.Start();
		}
		
		// The salt index is stored next to the hash, so the value can be checked with any of the
		// five salts.
		int keyIndex = Random.Range(0, keys.Length);
		string selectedKey = keys[keyIndex];
		
		// The type code (int 0, float 1, string 2) is hashed in, so the same text saved as a
		// different type fails the check. SetInt("lv", 3) hashes "0" + "3" + the salt.
		string s = types[type].ToString();
		string hashStr = SaveLoad.Md5(s + value + selectedKey);
		
		PlayerPrefs.SetString(key + "ch", hashStr);
		PlayerPrefs.SetInt(key + "cn", keyIndex);
	}
	
	public static bool CheckData(string key, string type, string value) {
		if (types == null) {
			SaveLoad.Start();
		}
		
		int checkNum = PlayerPrefs.GetInt(key + "cn");
		string selectedKey = keys[checkNum];
		
		string s = types[type].ToString();
		string hashStr = SaveLoad.Md5(s + value + selectedKey);
		string checkStr = PlayerPrefs.GetString(key + "ch");
		
		return checkStr == hashStr;
	}
	
	public static string Md5(string value) {		
		byte[] bytes = Encoding.UTF8.GetBytes(value);
		
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		
		byte[] hash = md5.ComputeHash(bytes);
		
		string s = string.Empty;
		
		for (int i = 0; i < hash.Length; i++) {
			s += hash[i].ToString("x2");
		}
		
		return s.PadLeft(32);
	}
}
