/*
 * Wraps the game's HTTP backend and a texture loader behind static methods that all run their
 * coroutines on one lazily created, scene-persistent MonoBehaviour. Feature methods fill a
 * NameValueCollection of arguments. JsonGet sends them as a query string and JsonPost sends them
 * as a form, each inside a coroutine that decodes the reply with MiniJSON and hands a JsonNode to
 * a success callback or calls an error callback. Scores, users, notifications, ads and profiles
 * are then turned into game types. Textures are requested per component, kept per URL in a static
 * dictionary, queued, and fetched by at most two concurrent load coroutines, optionally saved to
 * disk as PNG.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Security.Cryptography;

public class Server : MonoBehaviour
{
	/// <summary>
	/// Default host for the JsonNode overloads of JsonGet and JsonPost; relative paths such as
	/// "scores/get" are resolved against it.
	/// </summary>
	public const string baseUrl = "https://api-tx3.game-backend.example";
	/// <summary>
	/// Upper bound on texture downloads running at once; further items wait in the queue until a
	/// running load() finishes.
	/// </summary>
	private const int maxLoadingCount = 2;
	
	/// <summary>
	/// Set by the static constructor and combined by GetWebScenePath; both are public and writable,
	/// so callers can repoint them before paths are built.
	/// </summary>
	public static string WebUrl;
	public static string WebScenesFolder;
	
	// server script
	private static Server instance;
	// PROPERTIES
	public static Server Instance
	{
		// Creates the GameObject on first use and marks it DontDestroyOnLoad, so coroutines
		// started through it survive scene changes; the check uses Unity's overloaded bool, so a
		// destroyed instance also counts as missing and is recreated.
		get
		{
			// if the singleton hasn't been initialized yet
			if( !instance )
			{
				GameObject obj = new GameObject( "Server" );
				instance = obj.AddComponent<Server>();
				DontDestroyOnLoad( obj );
			}
			
			return instance;
		}
	}
	
	static Server()
	{
		WebUrl = "http://scenes-host.example";
		WebScenesFolder = "UnityScenes";
	}
	/// <summary>
	/// Joins host, folder and scene with slashes and normalizes through Uri, so a space in the
	/// scene name comes back as %20 in AbsoluteUri.
	/// </summary>
	public static string GetWebScenePath( string scene )
	{
		return new System.Uri( string.Format( "{0}/{1}/{2}", WebUrl, WebScenesFolder, scene ) ).AbsoluteUri;
	}

	// json
	public static void JsonGet( string path, NameValueCollection args, Action<JsonNode> completed )
	{
		JsonGet<JsonNode>( baseUrl, path, args, completed );
	}
	public static void JsonGet( string path, NameValueCollection args, Action<JsonNode> completed, Action error )
	{
		JsonGet<JsonNode>( baseUrl, path, args, completed, error );
	}
	/// <summary>
	/// Both generic overloads start jsonGet on the singleton and return at once; results arrive
	/// later on the main thread through the callbacks, and the overload without error passes null,
	/// so failures are only logged.
	/// </summary>
	public static void JsonGet<T>( string server, string path, NameValueCollection args, Action<T> completed )
	{
		Instance.StartCoroutine( jsonGet<T>( server, path, args, completed, null ) );
	}
	public static void JsonGet<T>( string server, string path, NameValueCollection args, Action<T> completed, Action error )
	{
		Instance.StartCoroutine( jsonGet( server, path, args, completed, error ) );
	}
	/// <summary>
	/// Resolves path relative to server with Uri, appends args as a query string, waits for the WWW
	/// request, then decodes the body according to T.
	/// </summary>
	private static IEnumerator jsonGet<T>( string server, string path, NameValueCollection args, Action<T> completed, Action error )
	{
		var uri = new System.Uri( server );
		var builder = new StringBuilder( new System.Uri( uri, path ).AbsoluteUri, 255 );
		if ( args != null )
		{
			// The first key gets "?" and later ones "&": args {id=5, x="a b"} end the URL with
			// ?id=5&x=a%20b; only values are escaped, keys go in as written, and null args add no
			// query string.
			var delimiter = "?";
			foreach ( var key in args.AllKeys )
			{
				builder.AppendFormat( "{0}{1}={2}", delimiter, key, System.Uri.EscapeUriString( System.Convert.ToString( args[key] ) ) );
				delimiter = "&";
			}
		}
		
		var www = new WWW( builder.ToString() );
		yield return www;
		// Any error text from WWW skips decoding entirely and goes to the error callback if one
		// was given.
		if ( !string.IsNullOrEmpty( www.error ) )
		{
			Debug.LogWarning ( www.error );
			if ( error != null )
			{
				error();
			}
		}
		else if ( completed != null )
		{
			object obj = null;
			// For JsonNode a top-level JSON object is wrapped in a JsonNode, while an array or
			// scalar stays as decoded and fails the type test below; for any other T the raw body
			// text is used, so T=string receives it unchanged.
			if( typeof( T ) == typeof(JsonNode) )
			{
				obj = MiniJSON.jsonDecode( www.text );
				if ( obj is Hashtable ) obj = new JsonNode( (Hashtable)obj );
			}
			else obj = www.text;
			
			// A type mismatch calls error, or nothing when error is null, so completed only ever
			// receives a value of type T.
			if ( obj is T )
			{
				completed( (T)obj );
			}
			else if ( error != null )
			{
				error();
			}
		}
	}
	
	// json post
	public static void JsonPost( string path, NameValueCollection args, Action<JsonNode> completed, Action error = null )
	{
		// Default-host shortcut; error defaults to null, so failures are only logged.
		JsonPost<JsonNode>( baseUrl, path, args, completed, error );
	}
	/// <summary>
	/// Posts args as form fields, then decodes like jsonGet except that MiniJSON always runs
	/// whatever T is, so T must be JsonNode or the type of a decoded value to reach completed.
	/// </summary>
	private static IEnumerator jsonPost<T>( string server, string path, NameValueCollection args, Action<T> completed, Action error )
	{
		var uri = new System.Uri( Path.Combine( server, path ) );
		var form = new WWWForm();
		if (args != null)
		{
			foreach (string key in args.AllKeys)
			{
				form.AddField( key, args[key] );
			}
		}

		// Passing a WWWForm makes WWW send a POST instead of a GET.
		var www = new WWW( uri.AbsoluteUri, form);
		yield return www;
		if (!string.IsNullOrEmpty( www.error ))
		{
			Debug.LogWarning( www.error );
			if ( error != null )
			{
				error();
			}
		}
		else if ( completed != null )
		{
			// The raw reply of every successful post is logged before decoding.
			Debug.Log( www.text );
			var obj = MiniJSON.jsonDecode( www.text );
			if ( obj is Hashtable ) obj = new JsonNode( (Hashtable)obj );
			if ( obj is T )
			{
				completed( (T)obj );
			}
			else if ( error != null )
			{
				error();
			}
		}
	}
	/// <summary>
	/// Starts jsonPost on the singleton and returns before the request completes.
	/// </summary>
	public static void JsonPost<T>( string server, string path, NameValueCollection args, Action<T> completed, Action error = null )
	{
		Instance.StartCoroutine( jsonPost<T>( server, path, args, completed, error ) );
	}
	
	/// <summary>
	/// Fetches the score record by id and copies shadow, character and bike into the existing info
	/// before calling completed; the fields are only copied when completed is non-null, and on
	/// request failure nothing is called since no error callback is passed.
	/// </summary>
	public static void LoadShadow(ScoreInfo info, Action completed)
	{
		var args = new NameValueCollection();
		args["id"] = info.id.ToString ();
		JsonGet( "scores/get", args, (node) => 
                {
					if (completed != null)
					{
						var result = node.GetNode("result");
						info.shadow = result.GetString("shadow");
						info.character = result.GetString("character");
						info.bike = result.GetString("bike");
						completed();
					}
                } );
	}
	
	/// <summary>
	/// Asks for a random stored run on the level named by level.scene; completed gets a new
	/// ScoreInfo, or null when the reply has no result node.
	/// </summary>
	public static void LoadRandomShadow(LevelInfo level, Action<ScoreInfo> completed)
	{
		var args = new NameValueCollection();
		args["level_id"] = level.scene;
		JsonGet( "scores/random_shadow", args, (node) => 
		{
			if (completed != null)
			{
				var result = node.GetNode("result");
				// if there is no result - means that there is no shadow for this level
				if (result != null)
				{
					completed(new ScoreInfo(node.GetNode("result")));
				}
				// no shadows
				else
				{
					completed(null);
				}
			}
		} );
	}
	
	/// <summary>
	/// Same request as the ScoreInfo overload, but builds a new ScoreInfo from the result node
	/// instead of filling an existing one.
	/// </summary>
	public static void LoadShadow(string scoreID, Action<ScoreInfo> completed)
	{
		var args = new NameValueCollection();
		args["id"] = scoreID;
		JsonGet( "scores/get", args, (node) => 
		{
			if (completed != null)
			{
				completed(new ScoreInfo(node.GetNode("result")));	
			}
		} );
	}
	
	/// <summary>
	/// Sends the optional friend ids as one comma-joined string plus the current user id. Each
	/// returned user's position is its index in the reply (0, 1, 2…), and complete also gets the
	/// top-level position field. When the device reports no network, onError runs at once without a
	/// request.
	/// </summary>
	public static void GetUsers(string[] friends, Action<UserInfo[], int> complete, Action onError = null)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			var args = new NameValueCollection();
			if (friends != null)
			{
				args["friends"] = string.Join(",", friends);
			}
			args["user_id"] = GetUserId();
		
			JsonGet("scores/users", args, (node) =>
			{
				var list = new List<UserInfo>();
				int i = 0;
				foreach (var item in node.GetList("result"))
				{
					var user = new UserInfo(item);
					user.position = i ++;
					list.Add(user);
				}
				complete(list.ToArray(), node.GetInt("position"));
			}, onError);
		}
		else
		{
			if (onError != null)
			{ onError(); }
		}
	}

	/// <summary>
	/// Each branch ends in a call to complete: an empty array when offline, when no user is logged
	/// in (GetUserId returns empty), or when the request fails, otherwise one Notification per
	/// result item.
	/// </summary>
	public static void GetNotifications(Action<Notification[]> complete)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (GetUserId() == string.Empty) 
			{
				complete(new Notification[0]);
			}
			else
			{
				string url = "notifications/list";
				var args = new NameValueCollection();
				args["user_id"] = GetUserId();
			
				JsonGet(url, args, (node) =>
				{
					var list = new List<Notification>();
					foreach (var item in node.GetList("result"))
					{
	                	list.Add(new Notification(item));
					}
					complete(list.ToArray());
				}, () =>
				{
					complete (new Notification[0]);
				});
			}
		}
		else
		{
			complete(new Notification[0]);
		}
	}
	
	/// <summary>
	/// Posts the ids joined by ArrayUtils.JoinString with a comma; null or empty ids send nothing
	/// and complete is not called, otherwise complete gets the integer result field.
	/// </summary>
	public static void ConfirmNotifications(int[] ids, Action<int> complete = null)
	{
		if (ids != null && ids.Length > 0)
		{
			string url = "notifications/confirm";
			var args = new NameValueCollection();
			args["ids"] = ArrayUtils.JoinString(ids, ",");
		
			JsonPost(url, args, (result) =>
			         {
				int count = result.GetInt("result");
				if (complete != null)
				{
					complete(count);
				}
			});
		}
	}
	
	/// <summary>
	/// Sends the country code and the runtime platform name and returns each result item's integer
	/// id as text; offline or on request failure complete gets an empty array, so callers need no
	/// separate error path.
	/// </summary>
	public static void GetAdsIds(string countryCode, Action<string[]> complete)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			string url = "ads/ids";
			var args = new NameValueCollection();
			args["country"] = countryCode;
			args["platform"] = Application.platform.ToString();
		
			JsonGet(url, args, (node) =>
			{
				var list = new List<string>();
				foreach (var item in node.GetList("result"))
				{
                	list.Add(item.GetInt("id").ToString());
				}
				complete(list.ToArray());
			}, () =>
			{
				complete (new string[0]);
			});
		}
		else
		{
			complete (new string[0]);
		}
	}
	
	/// <summary>
	/// Fills a LevelScoreContainer from the level leaderboard, optionally limited to friends; each
	/// score's position is its index in the reply, and the container's Position is the top-level
	/// position field. Offline, onError runs if given and nothing is sent.
	/// </summary>
	public static void GetScores(string level, string[] friends, Action<LevelScoreContainer> complete, Action onError = null)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			string url = "scores/level";
			var args = new NameValueCollection();
			if (friends != null)
			{
				args["friends"] = string.Join(",", friends);
			}
			args["level_id"] = level;
			args["user_id"] = GetUserId();
		
			JsonGet( url, args, ( node ) => 
			{
				var container = new LevelScoreContainer();
				var i = 0;
				foreach( var item in node.GetList("result" ) )
				{
					var score = new ScoreInfo( item );
					score.position = i ++;
					container.Scores.Add( score );
				}
				container.Position = node.GetInt("position");
				complete( container );
			}, onError );
		}
		else if (onError != null)
		{
			onError ();
		}
	}
	
	/// <summary>
	/// Same parsing as GetScores against a different endpoint, sending only level and user id with
	/// no friend list.
	/// </summary>
	public static void GetNearScores(string level, Action<LevelScoreContainer> complete, Action onError = null)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			string url = "scores/level_fb";
			var args = new NameValueCollection();
			args["level_id"] = level;
			args["user_id"] = GetUserId();
		
			JsonGet( url, args, ( node ) => 
			{
				var container = new LevelScoreContainer();
				var i = 0;
				foreach( var item in node.GetList("result" ) )
				{
					var score = new ScoreInfo( item );
					score.position = i ++;
					container.Scores.Add( score );
				}
				container.Position = node.GetInt("position");
				complete( container );
			}, onError );
		}
		else if (onError != null)
		{
			onError ();
		}
	}
	
	/// <summary>
	/// Returns the MD5 of a fixed prefix followed by the named arg values in the given order, with
	/// no separators, as 32 lowercase hex characters; the order of names is part of the result, and
	/// an absent key writes nothing.
	/// </summary>
	private static string calculateHash( NameValueCollection args, params string[] names )
	{
		MD5 hash = new MD5CryptoServiceProvider();
		
		MemoryStream stm = new MemoryStream();
		StreamWriter wr = new StreamWriter( stm );
		wr.Write( "HASH_SALT_PLACEHOLDER" );
		foreach( var name in names )
		{
			wr.Write( System.Convert.ToString( args[name] ) );
		}
		// Flush moves the writer's buffered UTF-8 bytes into the MemoryStream; without it ToArray
		// could miss text.
		wr.Flush();
		
		byte[] hashedBytes = hash.ComputeHash( stm.ToArray() );

		StringBuilder sb = new StringBuilder();
		// {0:x2} pads each byte to two lowercase hex digits, so 10 becomes 0a.
		foreach (byte b in hashedBytes)
	        sb.AppendFormat("{0:x2}", b);
		
		return sb.ToString();
	}
	
	private static void reportScore( ScoreInfo info, ScoreInfo opponentScore, Action<int> completed )
	{
		var args = new NameValueCollection();
		args["user_id"] = info.userId;
		args["user_name"] = info.userName;
		args["level_id"] = info.level;
		// Time is clamped and sent in hundredths as an integer: a clamped 12.345 becomes 1234,
		// because the cast truncates.
		args["time"] = ((int)( Clamper.RaceTime(info.time)*100f)).ToString();
		args["points"] = Clamper.Scores(info.points).ToString();
		args["shadow"] = info.shadow;
		args["bike"] = info.bike;
		args["character"] = info.character;
		args["device_token"] = PushNotifications.DeviceToken;

		// opponent_id is only sent when an opponent score is given.
		if (opponentScore != null)
		{
			args["opponent_id"] = opponentScore.id.ToString();
		}

		
		// Computed after all hashed fields are set; only user_id, level_id, time, points and
		// character go into the hash.
		args["hash"] = calculateHash( args, "user_id", "level_id", "time", "points", "character" );

		var url = "scores/put";
		
		JsonPost( url, args, ( data ) => 
		{
			if ( completed != null )
			{
				// The integer result is passed on as the id of the stored score.
				int scoreId = data.GetInt("result");
				completed( scoreId );
			}
		} );
	}
	
	/// <summary>
	/// Always posts the aggregate score to Social first. The run is then uploaded under the Social
	/// account if online, or else under the game account, which has no network check. With a Social
	/// login but no network, or with no login at all, nothing is uploaded and completed is never
	/// called.
	/// </summary>
	public static void ReportScore( ScoreInfo info, ScoreInfo opponentScore, Action<int> completed )
	{
		var scores = ProductInfo.Instance.CalculateScores();
		Social.PostScores(scores);
		if (Social.IsLoggedIn)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				info.userId = Social.UserInfo.Id;
				info.userName = Social.UserInfo.Name;
				reportScore( info, opponentScore, completed );
			}
		}
		else if (Social.IsGameLoggedIn)
		{
			info.userId = Social.GameUserInfo.Id;
			info.userName = Social.GameUserInfo.Name;
			reportScore( info, opponentScore, completed );
		}
	}
	
	/// <summary>
	/// Prefers the Social login over the game login and returns an empty string when neither
	/// applies or the matching user info is null; GetNotifications relies on that empty string to
	/// skip its request.
	/// </summary>
	private static string GetUserId()
	{
		if (Social.IsLoggedIn)
		{
			return Social.UserInfo == null ? string.Empty : Social.UserInfo.Id;
		}
		else if (Social.IsGameLoggedIn)
		{
			return Social.GameUserInfo == null ? string.Empty : Social.GameUserInfo.Id;
		}
		
		return string.Empty;
	}
	
	class TextureItem
	{
		public readonly string url;
		public readonly bool cache;
		UnityEngine.Texture _texture;
		public string loadingUrl;
		public List<Component> components = new List<Component>();
		
		public TextureItem(string url, bool cache)
		{
			this.url = url;
			this.cache = cache;
		}
		
		public Texture texture
		{
			get
			{
				return _texture;
			}
			// Applies the new texture to every waiting component that still exists, then empties
			// the list so each waiter is served once; later requesters are handled directly by
			// GetMaterial.
			set
			{
				_texture = value;
				foreach( var comp in components )
				{
					if ( comp )
					{
						ProcessComponent( comp );
					}
				}
				components.Clear();
			}
		}
		
		/// <summary>
		/// False once a texture is present; otherwise true only if some waiting component still
		/// exists and is active in the hierarchy, which lets load() skip downloads nothing can
		/// show.
		/// </summary>
		public bool needLoading
		{
			get
			{
				if ( _texture )
					return false;
				
				foreach( var comp in components )
				{
					if ( comp && comp.gameObject.activeInHierarchy )
					{
						return true;
					}
				}
				
				return false;
			}
		}
		
		/// <summary>
		/// Clones the material before setting mainTexture, so only this component changes and
		/// materials shared with other objects keep their texture; components that are neither
		/// UITexture nor Renderer are ignored.
		/// </summary>
		public void ProcessComponent( Component comp )
		{
			if ( comp )
			{
				if (comp is UITexture)
				{
					var ui = comp as UITexture;
					var newMat = ui.material.Clone();
					newMat.mainTexture = _texture;
					ui.material = newMat;
				}
				else if ( comp is Renderer )
				{
					var r = comp as Renderer;
					var newMat = r.material.Clone();
					newMat.mainTexture = _texture;
					r.material = newMat;
				}
			}
		}
	}
	
	/// <summary>
	/// loadingCount counts running downloads, queue holds items waiting for one, and materials maps
	/// each URL to its TextureItem so a loaded texture is reused by later requests.
	/// </summary>
	static int loadingCount = 0;
	static Queue<TextureItem> queue = new Queue<TextureItem>();
	static Dictionary<string, TextureItem> materials = new Dictionary<string, TextureItem>();
	/// <summary>
	/// A URL that already has a texture updates the component at once. Otherwise the component
	/// joins the item's waiters, the source is chosen, the item is queued unless it already is, and
	/// a load coroutine is started; load() itself enforces the concurrency limit.
	/// </summary>
	public static void GetMaterial( Component comp, string url, bool cached )
	{
		TextureItem item = null;
		if( !materials.TryGetValue( url, out item ) )
		{
			item = new TextureItem( url, cached );
			materials[url] = item;
		}
		
		if ( item.texture )
		{
			item.ProcessComponent( comp );
			return;
		}
		item.components.Add( comp );
		
		// The source is chosen again on every request, so a file saved by an earlier download is
		// picked up.
		loadCached( item );
		
		if(!queue.Contains(item))
			queue.Enqueue(item);
		
		Instance.StartCoroutine( load() );
	}
	
	static string getTexturesPath()
	{
		return Path.Combine( Application.persistentDataPath, "textures" );
	}
	
	static void loadCached( TextureItem item )
	{
		if ( item.cache )
		{
			// check on cache
			var imagePath =  getFilePath( item.url );
			
			if ( File.Exists( imagePath ) )
			{
				// get from cache
				item.loadingUrl = "file://" + imagePath;
				return;
			}
		}
		
		// load from web
		item.loadingUrl = item.url;
	}
	
	/// <summary>
	/// Creates the textures folder if needed and names the file from the first four bytes of the
	/// URL's MD5 read as a signed Int32, so a name can be negative, for example -12345.png.
	/// </summary>
	static string getFilePath( string url )
	{
		var folder = getTexturesPath();
		
		Directory.CreateDirectory( folder );
		var filename = BitConverter.ToInt32( MD5.Create().ComputeHash( Encoding.UTF8.GetBytes( url ) ), 0 ).ToString() + ".png"; // the same name in every launch, as Mono's string hash gives
		var imagePath = Path.Combine( folder, filename );
		return imagePath;
	}
	
	/// <summary>
	/// Encodes the loaded texture as PNG and overwrites the file at the URL's cache path;
	/// web.texture is a Texture2D, so the cast holds for textures set by load().
	/// </summary>
	static void saveCachedTexture( TextureItem item )
	{
		var imagePath =  getFilePath( item.url );
		File.WriteAllBytes( imagePath, ((Texture2D)item.texture).EncodeToPNG() );
	}
	
	/// <summary>
	/// Each call handles at most one queued item, and only while fewer than maxLoadingCount
	/// downloads run; otherwise it ends at once. Items with no active waiter are dropped without a
	/// request. A failed download is logged and leaves no texture, so a later GetMaterial tries
	/// again. After each item a new load() is started so the queue keeps draining.
	/// </summary>
	static IEnumerator load()
	{
		if( loadingCount < maxLoadingCount && queue.Count > 0 )
		{
			loadingCount ++;
			var task = queue.Dequeue();
			if ( task.needLoading )
			{
				WWW web = new WWW( task.loadingUrl );
				yield return web;
				if( string.IsNullOrEmpty( web.error ) )
				{	
					// Assigning the texture applies it to the waiting components before the PNG is
					// written to disk.
					task.texture = web.texture;
					if ( task.cache )
					{
						saveCachedTexture( task );
					}
				}
				else
				{
					Debug.LogError( "Error with loading " + task.url + " " + web.error );
				}
			}
			else
			{
				task.components.Clear();
			}
			loadingCount --;
			Instance.StartCoroutine( load() );
		}
	}
	
	/// <summary>
	/// On a true status, builds a UserProfile from the fields of the data node; otherwise onError
	/// gets the server's error message, and a failed or undecodable request reports "Request
	/// error".
	/// </summary>
	public static void GetUserProfile( string userId, string accessToken, Action<UserProfile> onComplete, Action<string> onError )
	{
		var args = new NameValueCollection();
		args["user_id"] = userId;
		args["access_token"] = accessToken;
		JsonGet( "users/profile_get", args, (node) => 
		        {
					if ( node.GetBool( "status" ) )
					{
						var data = node.GetNode("data");
		                var profile = new UserProfile(data.GetString("access_token"),
							data.GetInt("coins"),
							data.GetInt("races"),
							data.GetInt("duels"),
							data.GetInt("duels_won"),
							data.GetInt("playing_time"),
							data.GetString("bike_current"),
							data.GetString("items"),
							data.GetString("items_current"),
							data.GetString("purchases"),
							data.GetString("levels"),
							data.GetString("packages"));
						onComplete(profile);
					}
					else
					{
						if ( onError != null )
						{
							onError( node.GetNode( "error" ).GetString( "msg" ) );
						}
					}
		                }, () =>
		                {
							if (onError != null)
							{
								onError("Request error");
							}
						} );
	}
	
	/// <summary>
	/// Sends the access token plus only the fields flagged in profile.Changes, so unflagged values
	/// are not sent. Changes are cleared only after the server reports success, so a failed save
	/// leaves them flagged for the next call.
	/// </summary>
	public static void SetUserProfile( UserProfile profile, Action onComplete, Action<string> onError )
	{
		var args = new NameValueCollection();
		Debug.Log ("Saving: " + profile.Changes);
		Debug.Log(profile.GetLevelsString());
		args["access_token"] = profile.UserAccessToken;
		if (profile.Changes.IsSet(UserProfile.ChangesFlags.Coins))
		{
			args["coins"] = profile.Coins.ToString();
		}
		if (profile.Changes.IsSet(UserProfile.ChangesFlags.Races))
		{
			args["races"] = profile.Races.ToString();
		}
		if (profile.Changes.IsSet(UserProfile.ChangesFlags.Duels))
		{
			args["duels"] = profile.Duels.ToString();
		}
		if (profile.Changes.IsSet(UserProfile.ChangesFlags.DuelsWon))
		{
			args["duels_won"] = profile.DuelsWon.ToString();
		}
		if (profile.Changes.IsSet(UserProfile.ChangesFlags.PlayingTime))
		{
			args["playing_time"] = profile.PlayingTime.ToString();
		}
		if (profile.Changes.IsSet(UserProfile.ChangesFlags.CurrentBike))
		{
			args["bike_current"] = profile.CurrentBike.ToString();
		}
		if (profile.Changes.IsSet(UserProfile.ChangesFlags.Items))
		{
			args["items"] = profile.GetItemsString();	
		}
		if (profile.Changes.IsSet(UserProfile.ChangesFlags.CurrentItems))
		{
			args["items_current"] = profile.GetCurrentItemsString();	
		}
		if (profile.Changes.IsSet(UserProfile.ChangesFlags.Purchases))
		{
			args["purchases"] = profile.GetPurchasesString();	
		}
		if (profile.Changes.IsSet(UserProfile.ChangesFlags.Levels))
		{
			args["levels"] = profile.GetLevelsString();	
		}
		if (profile.Changes.IsSet(UserProfile.ChangesFlags.Packages))
		{
			args["packages"] = profile.GetPackagesString();	
		}
		
		JsonPost( "users/profile_set", args, (node) => 
		{
			if ( node.GetBool( "status" ) )
			{
				profile.ClearChanges();
				if ( onComplete != null )
				{
					onComplete();
				}
			}
			else
			{
				if ( onError != null )
				{
					onError( node.GetNode( "error" ).GetString( "msg" ) );
				}
			}
		}, () =>
		{
			if ( onError != null )
			{
				onError( "Request error" );
			}
		} );
	}

	/// <summary>
	/// Asks the server to refresh purchases for the token and passes back the purchases string from
	/// the data node; a false status or a failed request calls onError.
	/// </summary>
	public static void UpdateUserProfilePurchases(string accessToken, Action<string> onComplete, Action onError)
	{
		var args = new NameValueCollection();
		args["access_token"] = accessToken;

		JsonPost("users/profile_update_purchases", args, (node) =>
				{
				if (node.GetBool("status"))
				{
				    var data = node.GetNode("data");
					string purchases = data.GetString("purchases");
					if (onComplete != null)
					{
						onComplete(purchases);
					}
				}
				else
				{
					if (onError != null)
					{
						onError();
					}
				}

				}, onError);
	}
}

/// <summary>
/// Leaderboard row built from one result item of the users reply; position is not read from the
/// JSON and is set by GetUsers from the item's index.
/// </summary>
public class UserInfo
{
	public int id;
	public int position;
	public string facebookId;
	public string userName;
	public int points;
	public int victories;
	public int defeats;
	public int rate;

	public UserInfo()
	{
	}

	public UserInfo(JsonNode hash)
	{
        id = hash.GetInt("id");
		facebookId = hash.GetString("facebook_id");
		userName = hash.GetString("user_name");
		points = hash.GetInt("points");
		victories = hash.GetInt("victories");
		defeats = hash.GetInt("defeats");
		rate = hash.GetInt("rate");
	}
}
