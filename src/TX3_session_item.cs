/*
 * Keeps a session's analytics values in PlayerPrefs under keys prefixed "parse_", so they survive
 * restarts and are read fresh on every access. At session end they are uploaded as one
 * "TX3_Session" Parse object, and then the per-session counters are reset. checkIfNewSession
 * decides when a session ends. If no out-of-focus time is stored, it stamps a start time. If more
 * than five minutes have passed since that time, finishSession records the end, sends, clears,
 * bumps session_id and starts the next session.
 */
using UnityEngine;
using System;
using System.Linq;
using Parse;

public class TX3_session_item : MonoBehaviour {

	//startsession - end session

	public string session_start;
	public string session_end;
	
	public static string unique_user_id {
		get {return  PlayerPrefs.GetString("parse_unique_user_id","unknown");}
		set {PlayerPrefs.SetString("parse_unique_user_id",value);}
	}

	
	public static string platform {
		get {return  PlayerPrefs.GetString("parse_platform","unknown");}
		set {PlayerPrefs.SetString("parse_platform",value);}
	}

	
	public static string country {
		get {return  PlayerPrefs.GetString("parse_country","unknown");}
		set {PlayerPrefs.SetString("parse_country",value);}
	}

	
	public static bool is_connected_to_fb {
		get {return  PlayerPrefs.GetInt("parse_is_connected_to_fb",0)==1;}
		set {PlayerPrefs.SetInt("parse_is_connected_to_fb",value?1:0);}
	}

	
	public static bool is_first_launch {
		get {return  PlayerPrefs.GetInt("parse_is_first_launch",0)==1;}
		set {PlayerPrefs.SetInt("parse_is_first_launch",value?1:0);}
	}

	
	public static bool is_connected_to_gameCenter {
		get {return  PlayerPrefs.GetInt("parse_is_connected_to_gameCenter",0)==1;}
		set {PlayerPrefs.SetInt("parse_is_connected_to_gameCenter",value?1:0);}
	}

	
	public static int number_of_races_started {
		get {return  PlayerPrefs.GetInt("parse_number_of_races_started",0);}
		set {PlayerPrefs.SetInt("parse_number_of_races_started",value);}
	}

	
	public static int number_of_races_completed {
		get {return  PlayerPrefs.GetInt("parse_number_of_races_completed",0);}
		set {PlayerPrefs.SetInt("parse_number_of_races_completed",value);}
	}

	
	public static int number_of_races_not_completed {
		get {return  PlayerPrefs.GetInt("parse_number_of_races_not_completed",0);}
		set {PlayerPrefs.SetInt("parse_number_of_races_not_completed",value);}
	}

	
	public static int coins_earned {
		get {return  PlayerPrefs.GetInt("parse_coins_earned",0);}
		set {PlayerPrefs.SetInt("parse_coins_earned",value);}
	}

	
	/// <summary>
	/// The setter also passes the new running total, not the amount just spent, to
	/// GALocal.CoinsSpentByUser. clearAll's reset to 0 therefore reports 0 as well.
	/// </summary>
	public static int coins_spent_customazation {
		get {return  PlayerPrefs.GetInt("parse_coins_spent_customazation",0);}
		set {PlayerPrefs.SetInt("parse_coins_spent_customazation",value);
			
			GALocal.CoinsSpentByUser(value);
		}
	}

	
	public static int coins_spent_bike {
		get {return  PlayerPrefs.GetInt("parse_coins_spent_bike",0);}
		set {PlayerPrefs.SetInt("parse_coins_spent_bike",value);
			
			GALocal.CoinsSpentByUser(value);
		}
	}

	
	public static int number_iap_made {
		get {return  PlayerPrefs.GetInt("parse_number_iap_made",0);}
		set {PlayerPrefs.SetInt("parse_number_iap_made",value);}
	}

	
	public static float total_sum_iap_coins {
		get {return  PlayerPrefs.GetFloat("parse_total_sum_iap_coins",0);}
		set {PlayerPrefs.SetFloat("parse_total_sum_iap_coins",value);}
	}

	
	public static float total_sum_iap_worlds {
		get {return  PlayerPrefs.GetFloat("parse_total_sum_iap_worlds",0);}
		set {PlayerPrefs.SetFloat("parse_total_sum_iap_worlds",value);}
	}

	
	public static string iap_items {
		get {return  PlayerPrefs.GetString("parse_iap_items",string.Empty);}
		set {PlayerPrefs.SetString("parse_iap_items",value);}
	}	
	
	/// <summary>
	/// Defaults to 1, so the first session is numbered 1 until finishSession increments it.
	/// </summary>
	public static int session_id {
		get {return  PlayerPrefs.GetInt("parse_session_id",1);}
		set {PlayerPrefs.SetInt("parse_session_id",value);}
	}
	
	public static string FB_id {
		get {return  PlayerPrefs.GetString("parse_FB_id","unknown");}
		set {PlayerPrefs.SetString("parse_FB_id",value);}
	}

	
	public static string GC_id {
		get {return  PlayerPrefs.GetString("parse_GC_id","unknown");}
		set {PlayerPrefs.SetString("parse_GC_id",value);}
	}

	
	public static string game_version {
		get {return  PlayerPrefs.GetString("parse_game_version","6.6");}
		set {PlayerPrefs.SetString("parse_game_version",value);}
	}

	
	public static string platform_version {
		get {return  PlayerPrefs.GetString("parse_platform_version","unknown");}
		set {PlayerPrefs.SetString("parse_platform_version",value);}
	}

	
	/// <summary>
	/// Stored as the string form of DateTime.ToBinary. An empty key yields DateTime.FromBinary(0),
	/// which checkIfNewSession treats as "never set". A non-numeric stored string would make
	/// Convert.ToInt64 throw.
	/// </summary>
	public static DateTime start_session {
		get {
			
			string stored = PlayerPrefs.GetString("parse_start_session",string.Empty);
			if (stored.Equals(string.Empty))
				return DateTime.FromBinary(0);
			return System.DateTime.FromBinary(System.Convert.ToInt64(stored));}
		set {PlayerPrefs.SetString("parse_start_session",value.ToBinary().ToString());}
	}
	
	public static DateTime end_session {
		get {
			
			string stored = PlayerPrefs.GetString("parse_end_session",string.Empty);
			if (stored.Equals(string.Empty))
				return DateTime.FromBinary(0);
			return System.DateTime.FromBinary(System.Convert.ToInt64(stored));}
		set {PlayerPrefs.SetString("parse_end_session",value.ToBinary().ToString());}
	}


	/// <summary>
	/// Read by checkIfNewSession and finishSession but never written in this class; its value is
	/// the reference point for the five-minute gap.
	/// </summary>
	public static DateTime session_out_of_focus {
		get {
			string stored = PlayerPrefs.GetString("parse_session_out_of_focus",string.Empty);
			if (stored.Equals(string.Empty))
				return DateTime.FromBinary(0);
			return System.DateTime.FromBinary(System.Convert.ToInt64(stored));}
		set {PlayerPrefs.SetString("parse_session_out_of_focus",value.ToBinary().ToString());}
	}


	/// <summary>
	/// The setter writes the stored value only when nothing is stored yet or when the new value is
	/// empty. So the first non-empty level sticks, and an empty string clears it. Every set also
	/// overwrites last_level. Example: setting "A" then "B" leaves first_level "A" and last_level
	/// "B".
	/// </summary>
	public static string first_level {
		get {return  PlayerPrefs.GetString("parse_first_level",string.Empty);}
		set {string stored = PlayerPrefs.GetString("parse_first_level",string.Empty);
			if (stored.Equals(string.Empty) || value.Equals(string.Empty))
			{
				PlayerPrefs.SetString("parse_first_level",value);
			}
			last_level = value;
		}
	}
	
	public static string last_level {
		get {return  PlayerPrefs.GetString("parse_last_level",string.Empty);}
		set {PlayerPrefs.SetString("parse_last_level",value);}
	}

	public static void send()
	{
		// When Parse is off nothing is uploaded, yet finishSession still goes on to clear the
		// counters and advance session_id.
		if (!GSApp.IsParseOn)
			return;
		
		// The uploaded country comes from the "CountryCode" key (default "XX"), not from the
		// country property that clearAll resets.
		string countryCode = PlayerPrefs.GetString("CountryCode", "XX");
		
		
		ParseObject session_obj = new ParseObject("TX3_Session");
		session_obj["unique_user_id"] = TX3_session_item.unique_user_id;
		
		session_obj["session_id"] = TX3_session_item.session_id;
		// Both times are those stored for the ending session. finishSession sets end_session just
		// before calling send.
		session_obj["session_start"] = TX3_session_item.start_session;
		session_obj["session_end"] = TX3_session_item.end_session;
		
		session_obj["first_launch"] = TX3_session_item.is_first_launch;
		session_obj["fb_id"] = TX3_session_item.FB_id;
		session_obj["gc_id"] = TX3_session_item.GC_id;
		
		session_obj["platform"] = TX3_session_item.platform;
		session_obj["platform_version"] = TX3_session_item.platform_version;
		
		session_obj["game_version"] = TX3_session_item.game_version;
		
		session_obj["country"] = countryCode;
		
		session_obj["connected_to_fb"] = TX3_session_item.is_connected_to_fb;
		session_obj["connected_to_gc"] = TX3_session_item.is_connected_to_gameCenter;
		
		session_obj["number_of_races_started"] = TX3_session_item.number_of_races_started;
		session_obj["number_of_races_completed"] = TX3_session_item.number_of_races_completed;
		session_obj["number_of_races_not_completed"] = TX3_session_item.number_of_races_not_completed;
		
		
		session_obj["first_level_played"] = TX3_session_item.first_level;
		session_obj["last_level_played"] = TX3_session_item.last_level;
		
		session_obj["coins_earned"] = TX3_session_item.coins_earned;
		session_obj["coins_spent_bike_store"] = TX3_session_item.coins_spent_bike;
		session_obj["coins_spent_customization_store"] = TX3_session_item.coins_spent_customazation;
		
		session_obj["number_of_iap"] = TX3_session_item.number_iap_made;
		session_obj["sum_iap_coins"] = TX3_session_item.total_sum_iap_coins;
		session_obj["sum_iap_worlds"] = TX3_session_item.total_sum_iap_worlds;
		session_obj["IAP_Items"] = TX3_session_item.iap_items;

		// The save is started but not awaited, and its outcome is not checked. The property values
		// were already read into the object's fields above, so the reset that follows in
		// finishSession does not change what this row holds.
		session_obj.SaveAsync();
	}
	
	/// <summary>
	/// Resets only per-session counters and flags. Identifiers, platform and version strings,
	/// session_id and the timestamps are left as they are. Setting first_level to empty also
	/// empties last_level through its setter.
	/// </summary>
	public static void clearAll()
	{
		country = string.Empty;
		
		is_connected_to_fb = false;
		is_first_launch = false;
		is_connected_to_gameCenter = false;
		
		number_of_races_started = 0;
		number_of_races_completed = 0;
		number_of_races_not_completed = 0;
		
		coins_earned = 0;
		coins_spent_customazation = 0;
		coins_spent_bike = 0;
		
		number_iap_made = 0;
		iap_items = string.Empty;
		total_sum_iap_coins = 0;
		total_sum_iap_worlds = 0;
		
		first_level = string.Empty;
	}
	
	/// <summary>
	/// The order matters. end_session must be set before send so the row carries it. send must run
	/// before clearAll or zeroed counters would be uploaded. session_id rises only after the
	/// upload, so the row keeps the ending session's id.
	/// </summary>
	public static void finishSession()
	{
		end_session = session_out_of_focus;
		send ();
		clearAll();
		session_id++;
		start_session = DateTime.Now;
	}

	public static void checkIfNewSession()
	{
		DateTime todaysDate=System.DateTime.Now;
		DateTime endSession = TX3_session_item.session_out_of_focus;
		// FromBinary(0) is the value the getter returns for an empty key, so this branch means no
		// out-of-focus time was ever recorded. The app only marks a start time and keeps the
		// current session open.
		if (endSession == System.DateTime.FromBinary(0))
		{
			start_session = System.DateTime.Now;
			return;
		}
		
		double minutesOutOfFocus = todaysDate.Subtract(endSession).TotalMinutes;
		print ("^^^^^^^^^^^^ minutes from last focus is "+minutesOutOfFocus);
		
		// Example: last out of focus at 10:00 and now 10:07 gives 7 minutes, so the session is
		// finished and a new one starts. At 10:04 the gap is 4 and the current session continues.
		// A clock set backwards gives a negative gap, which never ends the session.
		if (minutesOutOfFocus>5)
		{
			finishSession ();
		}
	}
}
