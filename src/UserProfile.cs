/*
 * Holds one player's profile in memory. Counters and the current bike sit behind setters, and each
 * setter sets a bit in a change mask. Item, equipped-item, purchase, level and package lists are
 * exposed read-only. LoadLocal runs a one-time migration from older per-item PlayerPrefs keys and
 * then builds the profile from the current keys. Save writes every field back, joining lists with
 * '|' and storing level and package records as small JSON arrays. Merge folds a server profile
 * into this one, keeping larger counters and the union of owned entries, and then marks every
 * field as changed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System;

public class UserProfile {
    /// <summary>
    /// One bit per profile field. All (2047) is the eleven bits 1 through 1024 OR-ed together, so a
    /// new field needs the next power of two and a larger All.
    /// </summary>
    [Flags]
    public enum ChangesFlags {
        None = 0,
        Coins = 1,
        Races = 2,
        Duels = 4,
        DuelsWon = 8,
        PlayingTime = 16,
        CurrentBike = 32,
        Items = 64,
        CurrentItems = 128,
        Purchases = 256,
        Levels = 512,
        Packages = 1024,
        All = 2047
    }

    /// <summary>
    /// Used both to join stored lists and to split them again, so list entries must not contain
    /// '|'.
    /// </summary>
    public const char DELIMITER = '|';
    /// <summary>
    /// Assigned by UserProfileWorker.Start, and null before that runs.
    /// </summary>
    public static UserProfileWorker Worker;

    /// <summary>
    /// Bits for fields modified since the last ClearChanges. Only the setters, the list-changing
    /// methods and Merge set them.
    /// </summary>
    ChangesFlags changes;
    public string UserAccessToken;
    private int coins,
                races,
                duels,
                duelsWon,
                playingTime;
    private string currentBike;
    private List<string> items;
    private List<string> currentItems;
    private List<string> purchases;
    private List<LevelResults> levels;
    private List<PackageResults> packages;

    /// <summary>
    /// Takes the list fields in the stored form that Save writes: '|'-joined names and '|'-joined
    /// JSON records. A null or empty string leaves that list empty. Fields are assigned directly,
    /// so a new profile starts with no change bits.
    /// </summary>
    public UserProfile(string userAccessToken,
                        int coins,
                        int races,
                        int duels,
                        int duelsWon,
                        int playingTime,
                        string currentBike,
                        string items,
                        string currentItems,
                        string purchases,
                        string levels,
                        string packages) {
        UserAccessToken = userAccessToken;
        this.coins = coins;
        this.races = races;
        this.duels = duels;
        this.duelsWon = duelsWon;
        this.playingTime = playingTime;
        this.currentBike = currentBike;
        this.items = new List<string>();
        this.currentItems = new List<string>();
        this.purchases = new List<string>();
        this.levels = new List<LevelResults>();
        this.packages = new List<PackageResults>();

        // FillList only clears and refills the list it is given, so the empty lists created above
        // must exist first.
        FillList(items, DELIMITER, ref this.items);
        FillList(currentItems, DELIMITER, ref this.currentItems);
        FillList(purchases, DELIMITER, ref this.purchases);
        FillList(levels, DELIMITER, ref this.levels);
        FillList(packages, DELIMITER, ref this.packages);
    }

    public ChangesFlags Changes {
        get { return changes; }
    }

    public static bool WasMigrated {
        // GetInt returns 0 for a missing key, so a device with no record counts as not migrated.
        get { return PlayerPrefs.GetInt("UserProfile_Migration") == 1; }
        set { PlayerPrefs.SetInt("UserProfile_Migration", value ? 1 : 0); }
    }

    /// <summary>
    /// The scalar setters only record the change. Unlike the list methods they do not call Save, so
    /// the caller must save.
    /// </summary>
    public int Coins {
        get { return coins; }
        set {
            coins = value;
            changes |= ChangesFlags.Coins;
        }
    }

    public int Races {
        get { return races; }
        set {
            races = value;
            changes |= ChangesFlags.Races;
        }
    }

    public int Duels {
        get { return duels; }
        set {
            duels = value;
            changes |= ChangesFlags.Duels;
        }
    }

    public int DuelsWon {
        get { return duelsWon; }
        set {
            duelsWon = value;
            changes |= ChangesFlags.DuelsWon;
        }
    }

    public int PlayingTime {
        get { return playingTime; }
        set {
            playingTime = value;
            changes |= ChangesFlags.PlayingTime;
        }
    }

    public string CurrentBike {
        get { return currentBike; }
        set {
            currentBike = value;
            changes |= ChangesFlags.CurrentBike;
        }
    }

    /// <summary>
    /// These return read-only views over the live lists. Callers see later changes but must use the
    /// methods below to modify them.
    /// </summary>
    public System.Collections.ObjectModel.ReadOnlyCollection<string> Items {
        get { return items.AsReadOnly(); }
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<string> CurrentItems {
        get { return currentItems.AsReadOnly(); }
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<string> Purchases {
        get { return purchases.AsReadOnly(); }
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<LevelResults> Levels {
        get { return levels.AsReadOnly(); }
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<PackageResults> Packages {
        get { return packages.AsReadOnly(); }
    }

    public void AddItem(string newItem) {
        // A duplicate item is ignored and triggers no save.
        if (!items.Contains(newItem)) {
            items.Add(newItem);
            changes |= ChangesFlags.Items;
            Save();
        }
    }

    /// <summary>
    /// Returns the stored record or, if none exists, a new record that is not added to the list.
    /// Edits to such a new record are kept only once it is passed to AddLevel.
    /// </summary>
    public LevelResults GetLevel(string name) {
        var results = levels.Find(x => x.SceneName == name);
        if (results == null) {
            results = new LevelResults() { SceneName = name };
        }
        return results;
    }

    public bool FindLevel(string name) {
        return levels.Find(x => x.SceneName == name) != null;
    }

    /// <summary>
    /// Does not check for an existing record with the same scene. GetLevel and Merge use Find,
    /// which returns the first match.
    /// </summary>
    public void AddLevel(LevelResults levelResult) {
        changes |= ChangesFlags.Levels;
        levels.Add(levelResult);
        Save();
    }

    /// <summary>
    /// Edits made in place on records from GetLevel set no bit, so this marks levels as changed and
    /// saves after such edits.
    /// </summary>
    public void ForceLevelChange() {
        changes |= ChangesFlags.Levels;
        Save();
    }

    /// <summary>
    /// Unlike GetLevel, a missing package record is added and saved at once, although the Packages
    /// bit is not set here.
    /// </summary>
    public PackageResults GetPackage(string name) {
        var results = packages.Find(x => x.PackageName == name);
        if (results == null) {
            results = new PackageResults() { PackageName = name };
            packages.Add(results);
            Save();
        }
        return results;
    }

    public void ForcePackageChange() {
        changes |= ChangesFlags.Packages;
        Save();
    }

    public string GetItemsString() {
        return ArrayUtils.JoinString(items.ToArray(), DELIMITER);
    }

    public string GetCurrentItemsString() {
        return ArrayUtils.JoinString(currentItems.ToArray(), DELIMITER);
    }

    public void SetCurrentItems(string items) {
        // Cleared first because FillList leaves the list untouched on an empty string, so an empty
        // argument empties the equipped items.
        currentItems.Clear();
        FillList(items, DELIMITER, ref currentItems);
        changes |= ChangesFlags.CurrentItems;
        Save();
    }

    public void AddPurchase(string newPurchase) {
        if (!purchases.Contains(newPurchase)) {
            purchases.Add(newPurchase);
            changes |= ChangesFlags.Purchases;
            Save();
        }
    }

    public string GetPurchasesString() {
        return ArrayUtils.JoinString(Purchases.ToArray(), DELIMITER);
    }

    /// <summary>
    /// Records with an empty scene name are skipped. Each record is followed by '|', and the
    /// trailing one is trimmed, so two records give "[...]|[...]".
    /// </summary>
    public string GetLevelsString() {
        StringBuilder sb = new StringBuilder();
        levels.ForEach(delegate (LevelResults levelResult) {
            if (!string.IsNullOrEmpty(levelResult.SceneName)) {
                sb.AppendFormat("{0}{1}", levelResult.ToJson(), DELIMITER);
            }
        });
        return sb.ToString().TrimEnd(DELIMITER);
    }

    public string GetPackagesString() {
        StringBuilder sb = new StringBuilder();
        packages.ForEach(delegate (PackageResults packageResult) {
            if (!string.IsNullOrEmpty(packageResult.PackageName)) {
                sb.AppendFormat("{0}{1}", packageResult.ToJson(), DELIMITER);
            }
        });
        return sb.ToString().TrimEnd(DELIMITER);
    }

    /// <summary>
    /// Writes every field whatever the change mask holds, and leaves the mask as it is. Key names
    /// such as "moneys" for coins and "Character" for equipped items must match the ones LoadLocal
    /// reads.
    /// </summary>
    public void Save() {
        PlayerPrefs.SetInt("moneys", Coins);
        PlayerPrefs.SetInt("TotalRaces", Races);
        PlayerPrefs.SetInt("Duels", Duels);
        PlayerPrefs.SetInt("DuelsWon", DuelsWon);
        PlayerPrefs.SetInt("PlayingTime", PlayingTime);
        PlayerPrefs.SetString("Bike", CurrentBike);
        PlayerPrefs.SetString("UP_Items", GetItemsString());
        PlayerPrefs.SetString("Character", GetCurrentItemsString());
        PlayerPrefs.SetString("UP_Purchases", GetPurchasesString());
        PlayerPrefs.SetString("UP_Levels", GetLevelsString());
        PlayerPrefs.SetString("UP_Packages", GetPackagesString());
        PlayerPrefs.Save();
    }

    public void PushToServer() {
    }

    /// <summary>
    /// Save never resets the mask, so this is the only call that clears it.
    /// </summary>
    public void ClearChanges() {
        changes = ChangesFlags.None;
    }

    /// <summary>
    /// Missing keys read as 0 or an empty string, so a new install gets an all-zero profile. The
    /// access token stays empty until Merge copies the server's token.
    /// </summary>
    public static UserProfile LoadLocal() {
        if (!WasMigrated) {
            Migrate();
        }
        return new UserProfile(string.Empty,
                                PlayerPrefs.GetInt("moneys"),
                                PlayerPrefs.GetInt("TotalRaces"),
                                PlayerPrefs.GetInt("Duels"),
                                PlayerPrefs.GetInt("DuelsWon"),
                                PlayerPrefs.GetInt("PlayingTime"),
                                PlayerPrefs.GetString("Bike"),
                                PlayerPrefs.GetString("UP_Items"),
                                PlayerPrefs.GetString("Character"),
                                PlayerPrefs.GetString("UP_Purchases"),
                                PlayerPrefs.GetString("UP_Levels"),
                                PlayerPrefs.GetString("UP_Packages"));
    }

    /// <summary>
    /// Builds the newer keys from the older layout, overwriting UP_Items, UP_Levels, UP_Packages
    /// and UP_Purchases outright. LoadLocal calls it only while WasMigrated is false.
    /// </summary>
    static void Migrate() {
        Debug.Log("Migrate started");
        //Parts
        var parts = new List<string>();
        var groups = Enum.GetValues(typeof(GSRiderPart.Group));
        foreach (GSRiderPart.Group group in groups) {
            foreach (GSRiderPart p in GSRiderPart.LoadParts(group)) {
                // For parts and paints, only the presence of the key counts, not its value.
                if (PlayerPrefs.HasKey("IsBought" + p.gameObject.name)) {
                  parts.Add(p.gameObject.name);
                }
            }
        }

        //Paints
        var bikeTypes = Enum.GetValues(typeof(GSBike.BikeTypes));
        foreach (GSBike.BikeTypes type in bikeTypes) {
            foreach (GSBikePaint p in GSBikePaint.LoadPaints(type)) {
                if (PlayerPrefs.HasKey("IsBought" + p.gameObject.name)) {
                    parts.Add(p.gameObject.name);
                }
            }
        }
        // Bikes 1 to 3 are recorded as items named Bike1 to Bike3.
        for (int i = 1; i < 4; i++) {
            if (PlayerPrefs.HasKey("BikePurchasedBike" + i)) {
                parts.Add("Bike" + i);
            }
        }
        PlayerPrefs.SetString("UP_Items", ArrayUtils.JoinString(parts.ToArray(), DELIMITER));

        //Levels
        var levels = new List<LevelResults>();
        foreach (PackageInfo package in ProductInfo.Instance.packages) {
            foreach (LevelInfo level in package.levels) {
                Debug.Log("Level " + level.scene);
                // A level gets a record if either key exists. Only passed levels carry time,
                // points, stars and the clear flag, and the others keep default values.
                if (PlayerPrefs.HasKey(level.scene + "Unlocked")
                    || PlayerPrefs.HasKey(level.scene + "Passed")) {
                    Debug.Log("Level " + level.scene + " unlocked");
                    var results = new LevelResults();
                    results.SceneName = level.scene;
                    if (PlayerPrefs.HasKey(level.scene + "Passed")) {
                        Debug.Log("Level " + level.scene + " passed");
                        results.IsPassed = true;
                        results.Time = PlayerPrefs.GetFloat(level.scene + "BestTime");
                        results.Points = PlayerPrefs.GetInt(level.scene + "BestPoints");
                        results.Stars = (GSBonusPositions)PlayerPrefs.GetInt(level.scene + "Stars");
                        results.IsClear = PlayerPrefs.GetInt(level.scene + "IsClearVictory") == 1;
                    }
                    levels.Add(results);
                }
            }
        }
        // Same encoding as GetLevelsString, so the constructor can read the result back.
        StringBuilder sb = new StringBuilder();
        levels.ForEach(delegate(LevelResults levelResult) {
            if (!string.IsNullOrEmpty(levelResult.SceneName)) {
                sb.AppendFormat("{0}{1}", levelResult.ToJson(), DELIMITER);
            }
        });
        PlayerPrefs.SetString("UP_Levels", sb.ToString().TrimEnd(DELIMITER));

        //Packages
        var packages = new List<PackageResults>();
        foreach (PackageInfo package in ProductInfo.Instance.packages) {
            int lastPassedLevel = PlayerPrefs.GetInt(package.packageID + "PassedLevel");
            // A package with no passed level, whether 0 or a missing key, gets no record.
            if (lastPassedLevel > 0) {
                PackageResults packageResult = new PackageResults();
                packageResult.PackageName = package.packageID;
                packageResult.PassedLevel = PlayerPrefs.GetInt(package.packageID + "PassedLevel");
                packages.Add(packageResult);
            }
        }       
        sb = new StringBuilder();
        packages.ForEach(delegate (PackageResults packageResult) {
            if (!string.IsNullOrEmpty(packageResult.PackageName)) {
               sb.AppendFormat("{0}{1}", packageResult.ToJson(), DELIMITER);
            }
        });
        PlayerPrefs.SetString("UP_Packages", sb.ToString().TrimEnd(DELIMITER));

        //Purchases
        var purchases = new List<string>();
        foreach (GSInappItem item in ProductInfo.Instance.inappItems) {
            // Here the flag must equal 1 and the suffix follows the object name. The purchase is
            // stored under its iosID.
            if (PlayerPrefs.GetInt(item.gameObject.name + "IsBought", 0) == 1) {
                purchases.Add(item.iosID);
            }
        }
        foreach (PackageInfo package in ProductInfo.Instance.packages) {
            if (package.unlock != null && PlayerPrefs.GetInt(package.unlock.gameObject.name + "IsBought", 0) == 1) {
                purchases.Add(package.unlock.iosID);
            }
        }
        if (PlayerPrefs.GetInt(ProductInfo.Instance.unlockAllPacks.gameObject.name + "IsBought", 0) == 1) {
            purchases.Add(ProductInfo.Instance.unlockAllPacks.iosID);
        }

        PlayerPrefs.SetString("UP_Purchases", ArrayUtils.JoinString(purchases.ToArray(), DELIMITER));

        // Set before the single PlayerPrefs.Save, so the flag and the rebuilt keys are written
        // together.
        WasMigrated = true;
        PlayerPrefs.Save();
        Debug.Log("Migrate complete");
    }

    /// <summary>
    /// Counters keep the larger of the two values, so 500 local coins and 800 server coins give
    /// 800. The setters set change bits, and the mask becomes All at the end anyway. Merge itself
    /// does not call Save.
    /// </summary>
    public void Merge(UserProfile up, Action onComplete) {
        UserAccessToken = up.UserAccessToken;
        Coins = Mathf.Max(Coins, up.Coins);
        Races = Mathf.Max(Races, up.Races);
        Duels = Mathf.Max(Duels, up.Duels);
        DuelsWon = Mathf.Max(DuelsWon, up.DuelsWon);
        PlayingTime = Mathf.Max(PlayingTime, up.PlayingTime);
        // The server's bike or equipped set replaces the local one only when it is non-empty and
        // not the default, so a fresh server profile does not undo a local choice.
        if (!string.IsNullOrEmpty(up.CurrentBike) && up.CurrentBike != GSApp.DefaultBike) {
            CurrentBike = up.CurrentBike;
        }
        if (!string.IsNullOrEmpty(up.GetCurrentItemsString()) && up.GetCurrentItemsString() != GSApp._defaultCharacterSet) {
            currentItems = new List<string>(up.CurrentItems.ToList());
        }
        // Items and purchases end up as the union of both sides, with duplicates skipped.
        up.items.ForEach(delegate(string item) {
            if (!items.Contains(item)) {
                items.Add(item);
            }
        });
        // A level on both sides is combined: it is cleared or passed if either side is, keeps the
        // higher points and the lower time above 0 (0 is no time), and ORs the stars. Levels found
        // only on the server are added as the same objects, not copies.
        up.levels.ForEach(delegate(LevelResults level) {
            if (levels.Find(x => x.SceneName == level.SceneName) == null) {
                levels.Add(level);
            } else {
                var myLevel = levels.Find(x => x.SceneName == level.SceneName);
                myLevel.IsClear |= level.IsClear;
                myLevel.IsPassed |= level.IsPassed;
                myLevel.Points = Mathf.Max(myLevel.Points, level.Points);
                myLevel.Stars |= level.Stars;
                myLevel.Time = myLevel.Time > 0f && level.Time > 0f ? Mathf.Min(myLevel.Time, level.Time) : Mathf.Max(myLevel.Time, level.Time);
            }
        });
        // A package on both sides keeps the higher PassedLevel.
        up.packages.ForEach(delegate(PackageResults package) {
            if (packages.Find(x => x.PackageName == package.PackageName) == null) {
                packages.Add(package);
            } else {
                var myPackage = packages.Find(x => x.PackageName == package.PackageName);
                myPackage.PassedLevel = Mathf.Max(myPackage.PassedLevel, package.PassedLevel);
            }
        });
        up.purchases.ForEach(delegate(string purchase) {
            if (!purchases.Contains(purchase)) {
                purchases.Add(purchase);
            }
        });

        changes = ChangesFlags.All;
        onComplete();
    }

    /// <summary>
    /// Coroutine that waits one frame and then requests the server profile. The success callback
    /// merges it into GSApp.UserProfile, and Merge then calls onComplete. onError is handed to the
    /// request unchanged.
    /// </summary>
    public static IEnumerator LoadFacebook(string userId, string userAccessToken, Action onComplete, Action<string> onError) {
        yield return null;
        Server.GetUserProfile(userId, userAccessToken, delegate(UserProfile server_userProfile) {
            GSApp.UserProfile.Merge(server_userProfile, onComplete);
        }, onError);
    }

    /// <summary>
    /// Waits one frame, then sends the current GSApp.UserProfile to the server with the given
    /// callbacks.
    /// </summary>
    public static IEnumerator SaveFacebook(Action onComplete, Action<string> onError) {
        yield return null;
        Server.SetUserProfile(GSApp.UserProfile, onComplete, onError);
    }

    /// <summary>
    /// A null or empty source leaves the list as it was. Otherwise the list is replaced by the
    /// split parts, so "a|b" gives a and b, and "a||b" also yields an empty entry.
    /// </summary>
    static void FillList(string sourceString, char delimiter, ref List<string> list) {
        if (!string.IsNullOrEmpty(sourceString)) {
            list.Clear();
            string[] items = sourceString.Split(delimiter);
            foreach (string item in items) {
                list.Add(item);
            }
        }
    }

    /// <summary>
    /// Each part is decoded as one LevelResults record.
    /// </summary>
    static void FillList(string sourceString, char delimiter, ref List<LevelResults> list) {
        if (!string.IsNullOrEmpty(sourceString)) {
            list.Clear();
            string[] items = sourceString.Split(delimiter);
            foreach (string item in items) {
                list.Add(new LevelResults(item));
            }
        }
    }

    static void FillList(string sourceString, char delimiter, ref List<PackageResults> list) {
        if (!string.IsNullOrEmpty(sourceString)) {
            list.Clear();
            string[] items = sourceString.Split(delimiter);
            foreach (string item in items) {
                list.Add(new PackageResults(item));
            }
        }
    }

    public class LevelResults {
        public string SceneName;
        public bool IsPassed;
        public float Time;
        public int Points;
        public GSBonusPositions Stars;
        public bool IsClear;

        public LevelResults() {
        }

        /// <summary>
        /// Expects [scene, passed] or, for a passed level, [scene, passed, time in hundredths,
        /// points, stars, clear]. If decoding fails or gives no array, all fields keep their
        /// defaults. Numbers are parsed through ToString, so any numeric type the decoder returns
        /// is accepted.
        /// </summary>
        public LevelResults(string json) {
            ArrayList items = MiniJSON.jsonDecode(json) as ArrayList;
            if (MiniJSON.lastDecodeSuccessful() && items != null) {
                SceneName = items[0] as string;
                IsPassed = (bool)items[1];
                if (IsPassed) {
                    // Time is stored in hundredths of a second, so 1234 becomes 12.34.
                    Time = float.Parse(items[2].ToString()) / 100f;
                    Points = int.Parse(items[3].ToString());
                    Stars = (GSBonusPositions)int.Parse(items[4].ToString());
                    IsClear = (bool)items[5];
                }
            }
        }

        public string ToJson() {
            ArrayList items = new ArrayList();
            items.Add(SceneName);
            items.Add(IsPassed);
            if (IsPassed) {
                // Time is clamped to 0–300 seconds and truncated to hundredths. For example,
                // 12.345 is written as 1234 and reads back as 12.34, and 450 is written as 30000.
                items.Add((int)(Clamper.RaceTime(Time) * 100f));
                items.Add(Points);
                items.Add((int)Stars);
                items.Add(IsClear);
            }
            return MiniJSON.jsonEncode(items);
        }
    }

    /// <summary>
    /// One package's progress, stored as the JSON array [name, passed level].
    /// </summary>
    public class PackageResults {
        public string PackageName;
        public int PassedLevel;
        
        public PackageResults() {
        }

        public PackageResults(string json) {
            ArrayList items = MiniJSON.jsonDecode(json) as ArrayList;
            if (MiniJSON.lastDecodeSuccessful() && items != null) {
                PackageName = items[0] as string;
                PassedLevel = int.Parse(items[1].ToString());
            }
        }

        public string ToJson() {
            ArrayList items = new ArrayList();
            items.Add(PackageName);
            items.Add(PassedLevel);
            return MiniJSON.jsonEncode(items);
        }
    }
}
