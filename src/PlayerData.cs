/*
 * Holds the player's profile in static fields and stores it as the binary file user.bin under
 * Unity's persistent data path. Load reads the leading format version and then the fields, one by
 * one, in the exact order Save writes them. Versions above 2 use the current layout, with extra
 * sections gated on versions 4, 5 and 6. Versions 2 and below go through ReadOldProfile, and
 * UpgradeToVer4 rebuilds their battle history. With no file, CreateDefault resets the profile
 * through ResetPersistent, writes it at once and raises the reset event. Save always writes format
 * 6, so an older profile is converted on its next save, while a debug-only pair copies a subset of
 * fields to and from an XML resource.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;
using UnityEngine;

public static class PlayerData 
{	
	/// <summary>
	/// Written as the first Int32 of every save; Load compares the stored value against 2, 4, 5 and
	/// 6 to decide which sections follow.
	/// </summary>
	private const int FORMAT_VERSION = 6;
	
	/// <summary>
	/// Holds the text of the last exception caught by Load, which returns false in that case.
	/// </summary>
	public static string m_exception = string.Empty;
	
	// This is the filename were the profile file is written on the device.
	private static string data_filename = "/user.bin";
	
	// At the moment the max battles is hardcoded, because the mode has been designed to support a certain range amount of battles
	// There is chance that the game would have more battles, thus it would need to resize the saved battles array.
	public const int BATTLES_SIZE = 100; 
	
	// Variable to save: in the game
	public static string m_userID;
	public static int m_playerLevel;
	public static int m_playerTotalXp;
	
	public static int score_killstreak;
	public static int m_mostDayReached;
	public static bool sound;
	public static bool music;
	public static bool m_IsFirstStartGame;
	public static int m_currencyGold;
	public static int m_TongJiGold;
	public static int m_LianShaGold;
	public static int m_DaZhaoGeShu;
	public static int m_SelectWuJiangNum;
	public static int m_BuffCao;
	public static int m_JiangBeiShu;
	/// <summary>
	/// Each of these count fields is written instead of its dictionary's Count, and Load reads
	/// exactly that many pairs back, so each must equal its dictionary's size before Save or every
	/// later field in the file shifts.
	/// </summary>
	public static int m_ZhangJieSuoDicCount;
	public static int m_WuJiangJieSuoDicCount;
	public static int m_WuJiangLvDicCount;
	public static int m_JiNengLvDicCount;
	public static int m_JiangBeiHuoDeDicCount;
	
	public static Dictionary<string, bool> m_ZhangJieSuoDic = new Dictionary<string, bool>();
	public static Dictionary<string, bool> m_WuJiangJieSuoDic = new Dictionary<string, bool>();
	public static Dictionary<string, int> m_WuJiangLvDic = new Dictionary<string, int>();
	public static Dictionary<string, int> m_JiNengLvDic = new Dictionary<string, int>();
	public static Dictionary<string, bool> m_JiangBeiHuoDeDic = new Dictionary<string, bool>();
	
	// Permanent upgrade levels
	public static int m_iceSlowDurationLevel;
	public static int m_iceFreezeChanceLevel;
	
	public static int m_earthNumOfBouldersLevel;
	public static int m_earthDurationLevel;
	
	public static int m_fireTrapDurationLevel;
	public static int m_fireBurnDurationLevel;
	
	public static int m_manaSizeLevel;
	public static int m_manaRechargeLevel;
	
	public static int m_luckLevel;
	public static int m_scavengeLevel;
	
	public static int m_pickupHealthLevel;
	public static int m_pickupShieldLevel;
	public static int m_pickupGoldLevel;
	public static int m_pickupManaLevel;
	
	public static int m_ballistaArrowSpeedLevel;
	public static int m_ballistaArrowRadiusLevel;
	public static int m_ballistaCriticalLevel;
	public static int m_ballistaRateOfFireLevel;
	
	public static int m_wallHealthLevel;
	
	/// <summary>
	/// Stored inside the permanent-upgrade block; ResetPermanentUpgrades sets it to 1, not 0.
	/// </summary>
	public static int m_selectedElemental = 0;
	
	// Variables to save: player stats
	public static int m_currentBattle;
	public static int m_totalBattles;
	public static int m_currentSession;
	
	public static float m_averageSessionDuration;
	public static float m_TutorialState;
	
	/// <summary>
	/// Ids of waves that have already been shown once; Save writes them all, and AlreadySpawned and
	/// AddOnceShownWave look them up.
	/// </summary>
	public static HashSet<int> m_showOnceWaves = new HashSet<int>();
	
	// Promotions History
	public static int m_promotionsHistorySize;
	/// <summary>
	/// Keyed by promotion id; in the file each key is followed by the entry's count and then its
	/// date string.
	/// </summary>
	public static Dictionary<string, PromotionHistory> m_promotionsHistory = new Dictionary<string, PromotionHistory>(50); 
	
	// Segment
	public static int m_playerSegmentsCount;
	/// <summary>
	/// Save writes m_playerSegmentsCount and then every string in this list, so the count and the
	/// list size must agree.
	/// </summary>
	public static List<string> m_playerSegment = new List<string>();
	
	// Local notifications
	public static int m_localNotificationsCount;
	/// <summary>
	/// Same rule as the segments: m_localNotificationsCount is written as the count, followed by
	/// every id in this list.
	/// </summary>
	public static List<int> m_localNotificationsIds = new List<int>();
	
	// Versioning infos
	public static string m_installDate;
	public static string m_AAA;
	public static string m_installVersion;
	public static string m_lastOpeningDate;
	
	// Purchases
	public static int m_realMoneyPurchasesCount;
	public static float m_realMoneyPurchasesAmount;
	
	// Others
	public static bool m_firstOpening = true;
	public static string m_dataVersion;
	public static string m_LastPlayDate;
	public static string m_TeShu1ShiYongDate;
	public static string m_TeShu2ShiYongDate;
	public static float m_NeedWaitTime;
	public static bool m_CanShouChong;
	public static bool m_coinDoublerEnabled = true;
	public static bool m_CanUseDaZhao = false;
	public static string m_birthDate;
	public static bool m_socialNetworksEnabled = true;
	/// <summary>
	/// ApplyLanguage overwrites this value at the start of every Load.
	/// </summary>
	public static string m_language = "English";
	
	public static int m_savedBattlesSize;
	/// <summary>
	/// Kept at exactly BATTLES_SIZE entries, one per battle and indexed from 0, because Save writes
	/// BATTLES_SIZE as the count and then every entry.
	/// </summary>
	public static List<BattleHistory> m_battlesHistory = new List<BattleHistory>(BATTLES_SIZE);
	
	public static string m_lastScratchCardDate;
	public static int m_bonusDays;
	
	public static bool m_notificationsEnabled = true;
	public static bool m_receivedGoogleBonus = false;
	
	
	
	/// <summary>
	/// Loads the profile, if not existing, creates a new profile and then saves.
	/// </summary>
	public static bool Load()
	{
		// Runs before any file access, so the language is set even when the load later fails.
		ApplyLanguage();
		string profilePath = Application.persistentDataPath + data_filename;

		FileStream fp = null;
		BinaryReader reader = null;
		
		// The method returns true after a successful read or after creating a default profile, and
		// false only when reading threw.
		if(File.Exists(profilePath))
		{
			try
			{
				// Set before reading starts, so it stays false even if the read then fails.
				m_firstOpening = false;
				
				if(GameManager.DEBUG_ENABLED)
					EventManager.RaiseOnDebugLog("Trying to load profile at - " + profilePath);

				fp = File.Open(profilePath, FileMode.Open);
				reader = new BinaryReader(fp);
				
				// The version picks the layout: above 2 is read inline below, and 2 or lower is
				// handed to ReadOldProfile.
				int version = reader.ReadInt32();
				
				if(version > 2)
				{
					// These reads must stay in step with the writes in Save; adding or reordering
					// a field here without the same change there shifts every value that follows.
					score_killstreak = reader.ReadInt32();
					m_mostDayReached = reader.ReadInt32();
					m_currencyGold = reader.ReadInt32();
					sound = reader.ReadBoolean();
					music = reader.ReadBoolean();
					m_IsFirstStartGame = reader.ReadBoolean();
					

					// Load show once waves ids
					int showOnceWavesCount = reader.ReadInt32();
					
					// This set is replaced, but the collections below are appended to without
					// clearing, so they must still be empty; a repeated dictionary key makes Add
					// throw, and the catch turns that into a false return.
					m_showOnceWaves = new HashSet<int>();
					for (int i = 0; i < showOnceWavesCount; i++) 
						m_showOnceWaves.Add(reader.ReadInt32());
					
					// Reads the 20 Int32 upgrade values in SavePermanentUpgrades' order.
					LoadPermanentUpgrades(reader, version);
					
					m_currentBattle = reader.ReadInt32();
					m_totalBattles = reader.ReadInt32();
					
					m_userID = reader.ReadString();
					m_playerTotalXp = reader.ReadInt32();
					m_playerLevel = reader.ReadInt32();
					
					m_currentSession = reader.ReadInt32();
					
					m_promotionsHistorySize = reader.ReadInt32();
					
					for (int i = 0; i < m_promotionsHistorySize; i++) 
					{
						string pid = reader.ReadString();
						// C# evaluates arguments left to right, so the Int32 count is read before
						// the date string, matching the order Save writes them.
						PromotionHistory ph = new PromotionHistory(reader.ReadInt32(), reader.ReadString());
						m_promotionsHistory.Add(pid, ph);
					}
					
					
					m_playerSegmentsCount = reader.ReadInt32();
					for (int i = 0; i < m_playerSegmentsCount; i++)
						m_playerSegment.Add(reader.ReadString());
					
					m_ZhangJieSuoDicCount = reader.ReadInt32();
					for (int i = 0; i < m_ZhangJieSuoDicCount; i++)
						m_ZhangJieSuoDic.Add(reader.ReadString(), reader.ReadBoolean());
					
					m_WuJiangJieSuoDicCount = reader.ReadInt32();
					for (int i = 0; i < m_WuJiangJieSuoDicCount; i++)
						m_WuJiangJieSuoDic.Add(reader.ReadString(), reader.ReadBoolean());
					
					m_WuJiangLvDicCount = reader.ReadInt32();
					for (int i = 0; i < m_WuJiangLvDicCount; i++)
						m_WuJiangLvDic.Add(reader.ReadString(), reader.ReadInt32());
					
					m_JiNengLvDicCount = reader.ReadInt32();
					for (int i = 0; i < m_JiNengLvDicCount; i++)
						m_JiNengLvDic.Add(reader.ReadString(), reader.ReadInt32());
					
					m_JiangBeiHuoDeDicCount = reader.ReadInt32();
					for (int i = 0; i < m_JiangBeiHuoDeDicCount; i++)
						m_JiangBeiHuoDeDic.Add(reader.ReadString(), reader.ReadBoolean());
					
					// In this layout the notification ids follow the five dictionaries;
					// ReadOldProfile reads them before the dictionaries instead.
					m_localNotificationsCount = reader.ReadInt32();
					for (int i = 0; i < m_localNotificationsCount; i++)
						m_localNotificationsIds.Add(reader.ReadInt32());
					
					// Floats are stored as 16-byte decimals, so they are read back with
					// ReadDecimal and narrowed to float.
					m_averageSessionDuration = (float)reader.ReadDecimal();
					m_TutorialState = (float)reader.ReadDecimal();
					
					m_installDate = reader.ReadString();
					m_installVersion = reader.ReadString();
					m_dataVersion = reader.ReadString();
					// This is the time stamp Save wrote with DateTime.Now at the last save, not
					// the value the field held then.
					m_lastOpeningDate = reader.ReadString();
					
					m_realMoneyPurchasesCount = reader.ReadInt32();
					m_realMoneyPurchasesAmount = (float)reader.ReadDecimal();
					
					m_coinDoublerEnabled = reader.ReadBoolean();
					m_CanUseDaZhao = reader.ReadBoolean();
					m_LastPlayDate = reader.ReadString();
					m_TeShu1ShiYongDate = reader.ReadString();
					m_TeShu2ShiYongDate = reader.ReadString();
					m_NeedWaitTime = (float)reader.ReadDecimal();
					m_CanShouChong = reader.ReadBoolean();
					m_DaZhaoGeShu = reader.ReadInt32();
					m_SelectWuJiangNum = reader.ReadInt32();
					m_BuffCao = reader.ReadInt32();
					m_JiangBeiShu = reader.ReadInt32();

					m_birthDate = reader.ReadString();
					
					// An empty birth date skips the check; otherwise social networks are turned
					// off when UnityEx.ValidateYearsDelta rejects the date against 13 years.
					if(m_birthDate != string.Empty && !UnityEx.ValidateYearsDelta(m_birthDate, 13))
						m_socialNetworksEnabled = false;
					
					// A version 3 file ends after the birth date, so its battle history is built
					// by UpgradeToVer4 instead of read from the file.
					if(version >= 4)
					{
						// Save always stores BATTLES_SIZE, but the stored count is followed as
						// given, so a file with another size still parses.
						m_savedBattlesSize = reader.ReadInt32();
						for (int i = 0; i < m_savedBattlesSize; i++)
							m_battlesHistory.Add(new BattleHistory(reader.ReadBoolean(), reader.ReadInt32()));
						
						// Resizes the list to BATTLES_SIZE. Example: 60 saved entries keep indices
						// 0-59 and gain 40 locked entries with score 0; with 120 saved entries
						// only the first 100 are kept.
						if(m_savedBattlesSize != BATTLES_SIZE)
						{
							List<BattleHistory> temp = new List<BattleHistory>(BATTLES_SIZE);
							for (int i = 0; i < BATTLES_SIZE; i++)
							{
								if(i<m_savedBattlesSize)
								{
									temp.Add(m_battlesHistory[i]);
								}
								else
								{
									temp.Add(new BattleHistory(false, 0));
								}
							}
							
							m_battlesHistory = temp;
						}
						
						// If the current battle is the last stored one and has a best score, move
						// on to the next one. Example: 60 saved, current 60, entry 59 scored 800,
						// so current becomes 61. m_currentBattle is 1-based here.
						if(m_currentBattle == m_savedBattlesSize && m_battlesHistory[m_currentBattle - 1].bestScore > 0)
							m_currentBattle++;

						// Clamps the 1-based index to the history size; the same advance at 100
						// saved gives 101, which is pulled back to 100.
						if(m_currentBattle > BATTLES_SIZE)
							m_currentBattle = BATTLES_SIZE;
					}
					else
					{
						UpgradeToVer4();
					}

					// Versions below 5 lack these two flags and get the same values as a new
					// profile.
					if(version >= 5)
					{
						m_notificationsEnabled = reader.ReadBoolean();

						m_receivedGoogleBonus = reader.ReadBoolean();
					}
					else if(version < 5)
					{
						m_notificationsEnabled = true;

						m_receivedGoogleBonus = false;
					}
					
					// Versions below 6 get a minimum-date scratch card date and one bonus day, as
					// ResetPersistent sets.
					if(version >= 6)
					{
						m_lastScratchCardDate = reader.ReadString();
						
						m_bonusDays = reader.ReadInt32();
					}
					else if(version < 6)
					{
						//It will be require a new scratchcard to be shown at the first time this version is start up
						DateTime forceDate = DateTime.MinValue;
						
						// "yyyy-MM-d HH:mm" with a one-digit day is the same pattern
						// ResetPersistent and Save use for their time stamps.
						m_lastScratchCardDate = forceDate.ToString("yyyy-MM-d HH:mm");
						
						m_bonusDays = 1;
					}
					
					reader.Close();
					fp.Close();
					
					if(GameManager.DEBUG_ENABLED)
						EventManager.RaiseOnDebugLog("Load successful");
				}
				else
				{
					// Old profiles carry no battle history, so one is built from m_currentBattle
					// right after reading.
					ReadOldProfile(fp, reader, version);					
					UpgradeToVer4();

					reader.Close();
					fp.Close();										
				}				
			}			
			catch(Exception e)
			{
				// Any read error, such as EndOfStreamException on a truncated file, closes both
				// handles and records the text in m_exception; fields read before the failure keep
				// their new values.
				if(reader != null)
					reader.Close();
				if(fp != null)
					fp.Close();
				
				m_exception = e.ToString();
				
				return false;
			}
		}
		else
		{
			// No file: defaults are built and written at once, so the next Load finds a
			// current-format file.
			CreateDefault();
		}
		
		return true;
	}
	
	/// <summary>
	/// Reads the layout of versions 2 and below: the same fields as the current layout up to the
	/// purchase amount, but with the notification ids before the dictionaries, then a tail that
	/// depends on the version. Fields this layout lacks get fixed values, so that Save has a string
	/// for each of them to write.
	/// </summary>
	public static void ReadOldProfile(FileStream fp, BinaryReader reader, int version)
	{
		score_killstreak = reader.ReadInt32 ();
		m_mostDayReached = reader.ReadInt32 ();
		m_currencyGold = reader.ReadInt32 ();
		sound = reader.ReadBoolean ();
		music = reader.ReadBoolean ();
		m_IsFirstStartGame = reader.ReadBoolean ();


		// Load show once waves ids
		int showOnceWavesCount = reader.ReadInt32 ();
		Debug.Log ("size ------------------->" + showOnceWavesCount);
		m_showOnceWaves = new HashSet<int> ();
		for (int i = 0; i < showOnceWavesCount; i++) 
			m_showOnceWaves.Add (reader.ReadInt32 ());
		
		LoadPermanentUpgrades (reader, version);
		
		m_currentBattle = reader.ReadInt32 ();
		m_totalBattles = reader.ReadInt32 ();
		
		m_userID = reader.ReadString ();
		m_playerTotalXp = reader.ReadInt32 ();
		m_playerLevel = reader.ReadInt32 ();
		
		m_currentSession = reader.ReadInt32 ();
		
		m_promotionsHistorySize = reader.ReadInt32 ();
		
		for (int i = 0; i < m_promotionsHistorySize; i++) 
		{
			string pid = reader.ReadString ();
			PromotionHistory ph = new PromotionHistory (reader.ReadInt32 (), reader.ReadString ());
			m_promotionsHistory.Add (pid, ph);
		}
		
		
		m_playerSegmentsCount = reader.ReadInt32 ();
		for (int i = 0; i < m_playerSegmentsCount; i++)
			m_playerSegment.Add (reader.ReadString ());
		
		m_localNotificationsCount = reader.ReadInt32 ();
		for (int i = 0; i < m_localNotificationsCount; i++)
			m_localNotificationsIds.Add (reader.ReadInt32 ());


		m_ZhangJieSuoDicCount = reader.ReadInt32 ();
		for (int i = 0; i < m_ZhangJieSuoDicCount; i++)
			m_ZhangJieSuoDic.Add (reader.ReadString (), reader.ReadBoolean ());
		
		m_WuJiangJieSuoDicCount = reader.ReadInt32 ();
		for (int i = 0; i < m_WuJiangJieSuoDicCount; i++)
			m_WuJiangJieSuoDic.Add (reader.ReadString (), reader.ReadBoolean ());
		
		m_WuJiangLvDicCount = reader.ReadInt32 ();
		for (int i = 0; i < m_WuJiangLvDicCount; i++)
			m_WuJiangLvDic.Add (reader.ReadString (), reader.ReadInt32 ());
		
		m_JiNengLvDicCount = reader.ReadInt32 ();
		for (int i = 0; i < m_JiNengLvDicCount; i++)
			m_JiNengLvDic.Add (reader.ReadString (), reader.ReadInt32 ());
		
		m_JiangBeiHuoDeDicCount = reader.ReadInt32 ();
		for (int i = 0; i < m_JiangBeiHuoDeDicCount; i++)
			m_JiangBeiHuoDeDic.Add (reader.ReadString (), reader.ReadBoolean ());
			

		m_averageSessionDuration = (float)reader.ReadDecimal ();
		m_TutorialState = (float)reader.ReadDecimal ();
		
		m_installDate = reader.ReadString ();
		m_installVersion = reader.ReadString ();
		m_dataVersion = reader.ReadString ();
		m_lastOpeningDate = reader.ReadString ();
		
		m_realMoneyPurchasesCount = reader.ReadInt32 ();
		m_realMoneyPurchasesAmount = (float)reader.ReadDecimal ();
		
		// Dates and birth date an old profile doesn't hold (a missing one can't be saved)
		m_LastPlayDate = DateTime.Now.ToString ();
		m_TeShu1ShiYongDate = DateTime.MinValue.ToString ();
		m_TeShu2ShiYongDate = DateTime.MinValue.ToString ();
		m_lastScratchCardDate = DateTime.MinValue.ToString ("yyyy-MM-d HH:mm");
		m_birthDate = string.Empty;
		
		// Only version 2 stores a product record (a string id and an Int32) for each purchase;
		// these are read and discarded to reach the next field.
		if (version == 2) 
		{
			// Skip the stored product history
			for (int i = 0; i < m_realMoneyPurchasesCount; i++) 
			{
				reader.ReadString ();	// productId
				reader.ReadInt32 ();	// purchaseId
			}
		}
		
		// Versions 0 and 1 end before this point; they keep the empty birth date and whatever coin
		// doubler value the field already held.
		if (version >= 2) 
		{
			m_coinDoublerEnabled = reader.ReadBoolean ();
			m_birthDate = reader.ReadString ();
			
			if (m_birthDate != string.Empty && !UnityEx.ValidateYearsDelta (m_birthDate, 13))
				m_socialNetworksEnabled = false;
		}
		
		if(GameManager.DEBUG_ENABLED)
			EventManager.RaiseOnDebugLog("Load successful old profile");
		
	}
	
	/// <summary>
	/// Builds a battle history for profiles that lack one: battles before m_currentBattle are
	/// unlocked, the rest locked, all with best score 0. Example: m_currentBattle 5 unlocks indices
	/// 0-4 and locks 5-99.
	/// </summary>
	private static void UpgradeToVer4()
	{
		m_savedBattlesSize = BATTLES_SIZE;
		
		m_battlesHistory.Clear();
		
		// Create battle history
		for(int i=0; i<BATTLES_SIZE; i++)
		{
			if(i<m_currentBattle)
			{
				m_battlesHistory.Add(new BattleHistory(true, 0));
			}
			else
			{
				m_battlesHistory.Add(new BattleHistory(false, 0));
			}
		}
		
		// Clamped after filling, so a larger value still unlocks all BATTLES_SIZE entries.
		if(m_currentBattle > BATTLES_SIZE)
			m_currentBattle = BATTLES_SIZE;
	}
	
	/// <summary>
	/// Sets the language to a fixed value; Load calls it first, so any stored choice is replaced.
	/// </summary>
	public static void ApplyLanguage()
	{
		m_language = "Simplified Chinese";
	}
	
	/// <summary>
	/// Writes the whole profile in the format 6 layout; each write here has a matching read, in the
	/// same order, in the version &gt; 2 branch of Load.
	/// </summary>
	public static void Save()
	{
		// Assemble the filepath and then write data
		string profilePath = Application.persistentDataPath + data_filename;
		// OpenOrCreate does not truncate, so bytes past the new end from a longer earlier file
		// stay in place; Load stops at the last field and never reaches them.
		FileStream pStream = File.Open (profilePath, FileMode.OpenOrCreate);
		BinaryWriter writer = new BinaryWriter(pStream);
		
		writer.Seek (0, SeekOrigin.Begin);
		
		// Format version
		writer.Write (FORMAT_VERSION);

		// Write variables to save
		writer.Write (score_killstreak);
		writer.Write (m_mostDayReached);
		writer.Write (m_currencyGold);
		
		writer.Write (sound);
		writer.Write (music);
		
		// Write if it's the first start-up
		writer.Write (m_IsFirstStartGame);


		// Write show once wave ids
		writer.Write (m_showOnceWaves.Count);
		
		foreach (int id in m_showOnceWaves) 
			writer.Write (id);
		
		SavePermanentUpgrades (writer);
		
		
		writer.Write (m_currentBattle);
		writer.Write (m_totalBattles);
		
		// BinaryWriter.Write throws ArgumentNullException on a null string, so the strings written
		// from here on are filled in by ResetPersistent or by the load paths.
		writer.Write (m_userID);
		writer.Write (m_playerTotalXp);
		writer.Write (m_playerLevel);
		
		writer.Write (m_currentSession);
		
		
		// Write promotions history
		writer.Write (m_promotionsHistory.Count);
		foreach (KeyValuePair<string, PromotionHistory> kv in m_promotionsHistory)
		{
			writer.Write (kv.Key);
			writer.Write (kv.Value.count);
			writer.Write (kv.Value.date);
		}
		
		// The stored count is written, not the list's Count, so the two must match or Load reads
		// the wrong number of strings.
		writer.Write (m_playerSegmentsCount);
		foreach (string s in m_playerSegment)
			writer.Write (s);
		

		writer.Write (m_ZhangJieSuoDicCount);
		foreach (KeyValuePair<string, bool> kv in m_ZhangJieSuoDic)
		{
			writer.Write (kv.Key);
			writer.Write (kv.Value);
		}
		
		writer.Write (m_WuJiangJieSuoDicCount);
		foreach (KeyValuePair<string, bool> kv in m_WuJiangJieSuoDic)
		{
			writer.Write (kv.Key);
			writer.Write (kv.Value);
		}
		
		writer.Write (m_WuJiangLvDicCount);
		foreach (KeyValuePair<string, int> kv in m_WuJiangLvDic)
		{
			writer.Write (kv.Key);
			writer.Write (kv.Value);
		}
		
		writer.Write (m_JiNengLvDicCount);
		foreach (KeyValuePair<string, int> kv in m_JiNengLvDic)
		{
			writer.Write (kv.Key);
			writer.Write (kv.Value);
		}
		
		writer.Write (m_JiangBeiHuoDeDicCount);
		foreach (KeyValuePair<string, bool> kv in m_JiangBeiHuoDeDic)
		{
			writer.Write (kv.Key);
			writer.Write (kv.Value);
		}
		
		writer.Write (m_localNotificationsCount);
		foreach (int i in m_localNotificationsIds)
			writer.Write (i);
		
		writer.Write ((decimal)m_averageSessionDuration);
		writer.Write ((decimal)m_TutorialState);
		
		writer.Write (m_installDate);
		writer.Write (m_installVersion);
		writer.Write (m_dataVersion);
		// The current time is stored as the last opening date; the value in m_lastOpeningDate is
		// not written.
		writer.Write (System.DateTime.Now.ToString ("yyyy-MM-d HH:mm"));
		
		writer.Write (m_realMoneyPurchasesCount);
		writer.Write ((decimal)m_realMoneyPurchasesAmount);
		writer.Write (m_coinDoublerEnabled);
		writer.Write (m_CanUseDaZhao);
		writer.Write (m_LastPlayDate);
		writer.Write (m_TeShu1ShiYongDate);
		writer.Write (m_TeShu2ShiYongDate);
		writer.Write ((decimal)m_NeedWaitTime);
		writer.Write (m_CanShouChong);
		writer.Write (m_DaZhaoGeShu);
		writer.Write (m_SelectWuJiangNum);
		writer.Write (m_BuffCao);
		writer.Write (m_JiangBeiShu);
		writer.Write (m_birthDate);
		
		// BATTLES_SIZE is always written as the count, followed by every entry, so the list must
		// hold exactly that many.
		writer.Write(BATTLES_SIZE);
		foreach (BattleHistory bs in m_battlesHistory)
		{
			writer.Write(bs.unlocked);
			writer.Write(bs.bestScore);
		}
		
		// These trail the file so that Load reads them only when the stored version is at least 5,
		// and the scratch card fields only from version 6.
		writer.Write(m_notificationsEnabled);
		
		writer.Write(m_receivedGoogleBonus);
		
		writer.Write(m_lastScratchCardDate);
		
		writer.Write(m_bonusDays);
		
		writer.Close();
		pStream.Close();
	}
	
	/// <summary>
	/// Resets the temporary variables.
	/// </summary>
	public static void ResetTemporary()
	{

	}
	
	/// <summary>
	/// Resets the first time game loaded variables.
	/// </summary>
	public static void ResetPersistent()
	{
		// Returns the profile to new-player values; each collection is cleared in place together
		// with its count field, so Save writes them consistently.
		m_firstOpening = true;
		
		// A new random GUID becomes the player id on every reset.
		m_userID = System.Guid.NewGuid().ToString();
		m_playerTotalXp = 0;
		m_playerLevel = 1;
		
		m_currentSession = 0;
		// Battle numbering is 1-based, matching the index m_currentBattle - 1 that Load uses.
		m_currentBattle = 1;
		m_totalBattles = 0;

		m_wallHealthLevel = 0;
		
		score_killstreak = 0;
		m_mostDayReached = 0;
		m_currencyGold = 0;
		m_TongJiGold = 0;
		m_LianShaGold = 0;
		
		sound = true;
		music = true;
		
		// On first start-up set to true
		m_IsFirstStartGame = true;
		
		
		if (m_showOnceWaves != null)
			m_showOnceWaves.Clear ();
		else
			m_showOnceWaves = new HashSet<int>();
		
		m_promotionsHistorySize = 0;
		m_promotionsHistory.Clear ();

		m_ZhangJieSuoDicCount = 0;
		m_ZhangJieSuoDic.Clear ();
		
		m_WuJiangJieSuoDicCount = 0;
		m_WuJiangJieSuoDic.Clear ();
		
		m_WuJiangLvDicCount = 0;
		m_WuJiangLvDic.Clear ();
		
		m_JiNengLvDicCount = 0;
		m_JiNengLvDic.Clear ();
		
		m_JiangBeiHuoDeDicCount = 0;
		m_JiangBeiHuoDeDic.Clear ();
		
		
		m_playerSegmentsCount = 0;
		m_playerSegment.Clear ();
				
		m_localNotificationsCount = 0;
		m_localNotificationsIds.Clear();
		
		m_averageSessionDuration = 0f;
		m_TutorialState = 1f;
		m_installDate = System.DateTime.Now.ToString ("yyyy-MM-d");
		m_installVersion = Constants.VersionString ();
		m_dataVersion = 0.ToString();
		m_lastOpeningDate = System.DateTime.Now.ToString ("yyyy-MM-d HH:mm");
		
		m_realMoneyPurchasesCount = 0;
		m_realMoneyPurchasesAmount = 0f;
		
		ResetPermanentUpgrades ();
		m_coinDoublerEnabled = false;
		m_CanUseDaZhao = false;
		m_LastPlayDate = System.DateTime.Now.ToString();
		m_TeShu1ShiYongDate = DateTime.MinValue.ToString();  // 强制其为最小值时间
		m_TeShu2ShiYongDate = DateTime.MinValue.ToString();  // 强制其为最小值时间
		m_NeedWaitTime = 0f;
		m_birthDate = string.Empty;
		m_CanShouChong = true;
		m_DaZhaoGeShu = 0;
		m_SelectWuJiangNum = 0;
		m_BuffCao = 2;
		m_JiangBeiShu = 0;
		
		m_savedBattlesSize = BATTLES_SIZE;
		// Cleared here and refilled at the end of the method with BATTLES_SIZE locked entries.
		m_battlesHistory.Clear();
		
		m_notificationsEnabled = true;
		
		m_receivedGoogleBonus = false;
		
		//It will be require a new scratchcard to be shown at the first time this version is start up
		DateTime forceDate = DateTime.MinValue;
		m_lastScratchCardDate = forceDate.ToString("yyyy-MM-d HH:mm");
		
		m_bonusDays = 1;
		
		for(int i=0; i<BATTLES_SIZE; i++)
		{
			m_battlesHistory.Add(new BattleHistory(false, 0));
		}
	}
	
	public static void CreateDefault ()
	{
		// The reset values are saved before the reset event is raised, so by then both the fields
		// and the file are in their new state.
		ResetPersistent();

		Save();
		
		EventManager.RaiseOnResetProfile ();
	}
	
	/// <summary>
	/// Add once shown wave id to player profile data
	/// </summary>
	/// <returns>True if the wave id is added, false if already exist.</returns>
	/// <param name="id">Wave ID</param>
	public static bool AddOnceShownWave (int id)
	{
		// A linear scan with the same result as Contains; a duplicate id returns false and nothing
		// is saved.
		foreach (int i in m_showOnceWaves)
		{
			if(i == id)
				return false;	
		}
		
		m_showOnceWaves.Add(id);
		// Every newly recorded id triggers a full profile write.
		Save();
		
		return true;
	}
	
	/// <summary>
	/// Returns if the wave with given id is already spawned.
	/// </summary>
	/// <returns><c>true</c>, if wave with given id already spawned before, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public static bool AlreadySpawned (int id)
	{
		foreach (int i in m_showOnceWaves) 
		{
			if(i == id)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Reads 20 Int32 values in a fixed order that must mirror SavePermanentUpgrades exactly;
	/// m_selectedElemental is part of this block.
	/// </summary>
	public static void LoadPermanentUpgrades (BinaryReader stream, int version)
	{
		m_luckLevel = stream.ReadInt32 ();
		m_scavengeLevel = stream.ReadInt32 ();
		
		m_pickupHealthLevel = stream.ReadInt32 ();
		m_pickupShieldLevel = stream.ReadInt32 ();
		m_pickupGoldLevel = stream.ReadInt32 ();
		m_pickupManaLevel = stream.ReadInt32 ();
		
		m_ballistaArrowSpeedLevel = stream.ReadInt32 ();
		m_ballistaArrowRadiusLevel = stream.ReadInt32 ();
		m_ballistaCriticalLevel = stream.ReadInt32 ();
		m_ballistaRateOfFireLevel = stream.ReadInt32 ();
		
		m_wallHealthLevel = stream.ReadInt32 ();
		
		m_selectedElemental = stream.ReadInt32 ();
		
		m_iceSlowDurationLevel = stream.ReadInt32 ();
		m_iceFreezeChanceLevel = stream.ReadInt32 ();
		
		m_earthNumOfBouldersLevel = stream.ReadInt32 ();
		m_earthDurationLevel = stream.ReadInt32 ();
		
		m_fireTrapDurationLevel = stream.ReadInt32 ();
		m_fireBurnDurationLevel = stream.ReadInt32 ();
		
		m_manaSizeLevel = stream.ReadInt32 ();
		m_manaRechargeLevel = stream.ReadInt32 ();
	}
	
	/// <summary>
	/// Writes the same 20 values in the order LoadPermanentUpgrades reads them.
	/// </summary>
	public static void SavePermanentUpgrades (BinaryWriter stream)
	{
		stream.Write (m_luckLevel);
		stream.Write (m_scavengeLevel);
		
		stream.Write (m_pickupHealthLevel);
		stream.Write (m_pickupShieldLevel);
		stream.Write (m_pickupGoldLevel);
		stream.Write (m_pickupManaLevel);
		
		stream.Write (m_ballistaArrowSpeedLevel);
		stream.Write (m_ballistaArrowRadiusLevel);
		stream.Write (m_ballistaCriticalLevel);
		stream.Write (m_ballistaRateOfFireLevel);
		
		stream.Write (m_wallHealthLevel);
		
		stream.Write (m_selectedElemental);
		
		stream.Write (m_iceSlowDurationLevel);
		stream.Write (m_iceFreezeChanceLevel);
		
		stream.Write (m_earthNumOfBouldersLevel);
		stream.Write (m_earthDurationLevel);
		
		stream.Write (m_fireTrapDurationLevel);
		stream.Write (m_fireBurnDurationLevel);
		
		stream.Write (m_manaSizeLevel);
		stream.Write (m_manaRechargeLevel);
	}
	
	/// <summary>
	/// Sets all 19 upgrade levels to 0; the selected elemental starts at 1 instead.
	/// </summary>
	public static void ResetPermanentUpgrades ()
	{
		m_luckLevel = 0;
		m_scavengeLevel = 0;
		
		m_pickupHealthLevel = 0;
		m_pickupShieldLevel = 0;
		m_pickupGoldLevel = 0;
		m_pickupManaLevel = 0;
		
		m_ballistaArrowSpeedLevel = 0;
		m_ballistaArrowRadiusLevel = 0;
		m_ballistaCriticalLevel = 0;
		m_ballistaRateOfFireLevel = 0;
		
		m_wallHealthLevel = 0;
		
		m_selectedElemental = 1;
		
		m_iceSlowDurationLevel = 0;
		m_iceFreezeChanceLevel = 0;
		
		m_earthNumOfBouldersLevel = 0;
		m_earthDurationLevel = 0;
		
		m_fireTrapDurationLevel = 0;
		m_fireBurnDurationLevel = 0;
		
		m_manaSizeLevel = 0;
		m_manaRechargeLevel = 0;
	}
	
	/// <summary>
	/// In debug builds only, overwrites level, xp, current battle, gold and most upgrade levels
	/// from the resource GroupA/Save, using each attribute's default when it is absent.
	/// </summary>
	public static void LoadFromXML ()
	{
		if(GameManager.DEBUG_ENABLED)
		{
			// string.Format yields "GroupA/Save", the file SaveToXML writes as
			// Resources/GroupA/Save.xml under Application.dataPath.
			XDocument doc = XMLHelper.LoadResource(string.Format("Group{0}/{1}", "A", "Save"));
			
			XElement save_game = XMLHelper.GetElement("save", doc);
			
			XElement player_level = XMLHelper.GetElement("player_level",save_game);
			
			m_playerLevel = XMLHelper.GetAttributeInt(player_level, "level", 1);
			
			XElement player_xp = XMLHelper.GetElement("player_xp",save_game);
			
			m_playerTotalXp = XMLHelper.GetAttributeInt(player_xp, "xp", 0);
			
			XElement current_battle = XMLHelper.GetElement("current_battle",save_game);
			
			m_currentBattle = XMLHelper.GetAttributeInt(current_battle, "index", 1);
			
			XElement crystals = XMLHelper.GetElement("crystals",save_game);
			
			XElement gold = XMLHelper.GetElement("gold",save_game);
			
			// 金币数量
			m_currencyGold = XMLHelper.GetAttributeInt(gold, "sum", 0);
			
			XElement permanent_upgrades = XMLHelper.GetElement("permanent_upgrades", save_game);
			
			// 技能 - 冰冻术
			m_iceSlowDurationLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "ice_slow_duration", 0);
			m_iceFreezeChanceLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "ice_freeze_chance", 0);
			
			// 技能 - 火焰地
			m_fireTrapDurationLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "fire_trap_duration", 0);
			m_fireBurnDurationLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "fire_burn_duration", 0);
			
			// 技能 - 大地术
			m_earthDurationLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "earth_duration", 0);
			m_earthNumOfBouldersLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "earth_boulders", 0);
			
			// 魔法值
			m_manaSizeLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "mana_size", 0);
			m_manaRechargeLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "mana_recharge", 0);
			
			// 运气
			m_luckLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "luck", 0);
			
			// 掠夺经验
			m_pickupHealthLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "pickup_health", 0);
			m_pickupShieldLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "pickup_shield", 0);
			m_pickupGoldLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "pickup_gold", 0);
			m_pickupManaLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "pickup_mana", 0);

			// 弩车
			m_ballistaArrowSpeedLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "ballista_arrow_speed", 0);
			m_ballistaArrowRadiusLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "ballista_arrow_radius", 0);
			m_ballistaCriticalLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "ballista_critical", 0);
			m_ballistaRateOfFireLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "ballista_rate_of_fire", 0);

            //血量
            m_wallHealthLevel = XMLHelper.GetAttributeInt(permanent_upgrades, "wall", 0);
        }
	}

	/// <summary>
	/// In debug builds only, writes level, xp, current battle, gold and the upgrade levels as
	/// attributes under a save element, for LoadFromXML to read back.
	/// </summary>
	public static void SaveToXML()
	{
		if(GameManager.DEBUG_ENABLED)
		{
			XDocument doc = new XDocument();
			
			// Main save node
			XElement save_game = new XElement("save");
			
			doc.Add(save_game);
			
			/* PLAYER LEVEL AND XP */
			
			XElement player_level = new XElement("player_level");
			
			XAttribute player_l = new XAttribute("level", m_playerLevel.ToString());
			
			player_level.Add (player_l);
			
			save_game.Add (player_level);
			
			XElement player_xp = new XElement("player_xp");
			
			XAttribute player_x = new XAttribute("xp", m_playerTotalXp.ToString());
			
			player_xp.Add (player_x);
			
			save_game.Add (player_xp);
			
			//当前存档
			/* CURRENT BATTLE */
			
			XElement current_battle = new XElement("current_battle");
			
			XAttribute battle = new XAttribute("index", m_currentBattle.ToString());
			
			current_battle.Add (battle);
			
			save_game.Add (current_battle);

			/* CRYSTALS */

			//钻石
			XElement crystals = new XElement("crystals");
			
			crystals.Add (battle);
			
			save_game.Add (crystals);

			/* GOLD */
			
			XElement gold = new XElement("gold");
			
			XAttribute gol = new XAttribute("sum", m_currencyGold.ToString());
			
			gold.Add (gol);
			
			save_game.Add (gold);
			
			/* PERMANENT UPGRADE LEVELS */
			XElement permanent_upgrades = new XElement("permanent_upgrades");
			
			// 技能 - 冰冻术
			XAttribute ice_slow_duration = new XAttribute("ice_slow_duration", m_iceSlowDurationLevel.ToString());
			permanent_upgrades.Add(ice_slow_duration);
			
			XAttribute ice_freeze_chance = new XAttribute("ice_freeze_chance", m_iceFreezeChanceLevel.ToString());
			permanent_upgrades.Add(ice_freeze_chance);
			
			// 技能 - 火焰地
			XAttribute fire_trap_duration = new XAttribute("fire_trap_duration", m_fireTrapDurationLevel.ToString());
			permanent_upgrades.Add(fire_trap_duration);
			
			XAttribute fire_burn_duration = new XAttribute("fire_burn_duration", m_fireBurnDurationLevel.ToString());
			permanent_upgrades.Add(fire_burn_duration);
			
			// 技能 - 大地术
			XAttribute earth_duration = new XAttribute("earth_duration", m_earthDurationLevel.ToString());
			permanent_upgrades.Add(earth_duration);
			
			XAttribute earth_boulders = new XAttribute("earth_boulders", m_earthNumOfBouldersLevel.ToString());
			permanent_upgrades.Add(earth_boulders);
			
			// 魔法值
			XAttribute mana_size = new XAttribute("mana_size", m_manaSizeLevel.ToString());
			permanent_upgrades.Add(mana_size);
			
			XAttribute mana_recharge = new XAttribute("mana_recharge", m_manaRechargeLevel.ToString());
			permanent_upgrades.Add(mana_recharge);
			
			// 运气
			XAttribute luck = new XAttribute("luck", m_luckLevel.ToString());
			permanent_upgrades.Add(luck);
			
			// 掠夺经验
			XAttribute pickup_health = new XAttribute("pickup_health", m_pickupHealthLevel.ToString());
			permanent_upgrades.Add(pickup_health);
			
			XAttribute pickup_shield = new XAttribute("pickup_shield", m_pickupShieldLevel.ToString());
			permanent_upgrades.Add(pickup_shield);
			
			XAttribute pickup_gold = new XAttribute("pickup_gold", m_pickupGoldLevel.ToString());
			permanent_upgrades.Add(pickup_gold);
			
			XAttribute pickup_mana = new XAttribute("pickup_mana", m_pickupManaLevel.ToString());
			permanent_upgrades.Add(pickup_mana);
			
			// 弩车
			XAttribute ballista_arrow_speed = new XAttribute("ballista_arrow_speed", m_ballistaArrowSpeedLevel.ToString());
			permanent_upgrades.Add(ballista_arrow_speed);
			
			XAttribute ballista_arrow_radius = new XAttribute("ballista_arrow_radius", m_ballistaArrowRadiusLevel.ToString());
			permanent_upgrades.Add(ballista_arrow_radius);
			
			XAttribute ballista_critical = new XAttribute("ballista_critical", m_ballistaCriticalLevel.ToString());
			permanent_upgrades.Add(ballista_critical);
			
			XAttribute ballista_rate_of_fire = new XAttribute("ballista_rate_of_fire", m_ballistaRateOfFireLevel.ToString());
			permanent_upgrades.Add(ballista_rate_of_fire);
			
			// 城墙
			XAttribute wall = new XAttribute("wall", m_wallHealthLevel.ToString());
			permanent_upgrades.Add(wall);
			
			save_game.Add(permanent_upgrades);
			
			doc.Save(Application.dataPath + "/Resources/GroupA/Save.xml");
		}
	}
}
