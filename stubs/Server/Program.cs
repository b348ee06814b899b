// Stand-in for the game's remote hosts: the game API (scores, ghosts, users, profiles, notifications,
// house ads), the social graph, the geo-IP lookup and the remote-config files (both served from
// files/<host>/<path>, or the text last PUT at that path, as the studio uploads a config), and the
// time service, which always refuses. The engine stand-in's WWW sends every request here as
// /<original host>/<path>?<query>; what is posted is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

class Score { public int Id, Time, Points; public string UserId, UserName, Level, Shadow, Bike, Character; }
class Player { public int Id, Victories, Defeats; public string SocialId, Name; }
class Note { public int Id, ScoreId; public string Owner, OpponentId, OpponentName, Level; public bool Confirmed; }
class Reply { public int Status = 200; public string Type = "application/json"; public byte[] Body; }

static class Program
{
	const int NoteBeaten = 1; // notification kind: an opponent beat the owner's score
	static readonly object gate = new object();
	static readonly List<Score> scores = new List<Score>();
	static readonly Dictionary<string, Player> players = new Dictionary<string, Player>(); // by social id
	static readonly List<Note> notes = new List<Note>();
	static readonly Dictionary<string, Dictionary<string, string>> profiles = new Dictionary<string, Dictionary<string, string>>();
	static readonly Dictionary<string, string> profileTokens = new Dictionary<string, string>(); // token -> user id
	static readonly Dictionary<string, string[]> graphUsers = new Dictionary<string, string[]>(); // token -> id, name
	static readonly int[] houseAds = { 1, 2, 3 };
	static readonly string[] profileInts = { "coins", "races", "duels", "duels_won", "playing_time" };
	static readonly string[] profileTexts = { "bike_current", "items", "items_current", "purchases", "levels", "packages" };
	static readonly string fileRoot = Path.Combine(AppContext.BaseDirectory, "files");
	static readonly Dictionary<string, byte[]> uploads = new Dictionary<string, byte[]>(); // path -> text PUT there
	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8095;
		var builder = WebApplication.CreateBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.UseUrls("http://127.0.0.1:" + port);
		var app = builder.Build();
		app.Run(Handle);
		Console.WriteLine("Stand-in server listening on http://127.0.0.1:" + port);
		app.Run();
	}

	static async Task Handle(HttpContext ctx)
	{
		var req = ctx.Request;
		if (HttpMethods.IsPut(req.Method))
		{
			var body = new MemoryStream();
			await req.Body.CopyToAsync(body);
			lock (gate) uploads[req.Path.Value] = body.ToArray();
			return;
		}
		var form = req.HasFormContentType ? await req.ReadFormAsync() : null;
		Func<string, string> arg = k => form != null && form.ContainsKey(k) ? form[k].ToString()
			: req.Query.ContainsKey(k) ? req.Query[k].ToString() : null;
		var parts = req.Path.Value.Trim('/').Split('/');
		var seg = parts.Skip(1).ToList();
		if (seg.Count > 0 && Regex.IsMatch(seg[0], @"^v\d+(\.\d+)?$"))
		{
			seg.RemoveAt(0); // social graph API version
		}
		Reply reply;
		lock (gate)
		{
			reply = Route(seg.ToArray(), arg) ?? FromFile(parts[0], string.Join("/", parts.Skip(1)));
		}
		Console.WriteLine("{0} {1} {2}", req.Method, req.Path, reply.Status);
		ctx.Response.StatusCode = reply.Status;
		ctx.Response.ContentType = reply.Type;
		await ctx.Response.Body.WriteAsync(reply.Body);
	}

	static Reply Route(string[] seg, Func<string, string> arg)
	{
		switch (string.Join("/", seg))
		{
			case "scores/put": return PutScore(arg);
			case "scores/get":
			{
				var s = FindScore(arg("id"));
				return s == null ? Json(new { error = "no such score" }, 404) : Json(new { result = ScoreJson(s, true) });
			}
			case "scores/random_shadow":
			{
				var ghosts = scores.Where(s => s.Level == arg("level_id") && s.Shadow != "").ToList();
				return Json(new { result = ghosts.Count == 0 ? null : ScoreJson(ghosts[Random.Shared.Next(ghosts.Count)], true) });
			}
			case "scores/level":
			case "scores/level_fb":
			{
				var board = Board(arg("level_id"), Set(arg("friends")));
				int rank = board.FindIndex(s => s.UserId == arg("user_id"));
				var list = seg[1] == "level" ? board.Take(50)
					: rank < 0 ? board.Skip(board.Count - 10) : board.Skip(rank - 5).Take(11);
				return Json(new { result = list.Select(s => ScoreJson(s, false)), position = rank < 0 ? -1 : rank + 1 });
			}
			case "scores/users": return Users(Set(arg("friends")), arg("user_id"));
			case "scores/date_time": return Text(403, "403 Forbidden: the time service refuses this build");
			case "notifications/list":
				return Json(new { result = notes.Where(n => n.Owner == arg("user_id") && !n.Confirmed).Select(n => new
				{
					id = n.Id, opponent_id = n.OpponentId, opponent_name = n.OpponentName, level_id = n.Level,
					score_id = n.ScoreId, kind = NoteBeaten, text = n.OpponentName + " beat your time"
				}) });
			case "notifications/confirm":
			{
				var ids = (arg("ids") ?? "").Split(',');
				var confirmed = notes.Where(n => !n.Confirmed && ids.Contains(n.Id.ToString())).ToList();
				confirmed.ForEach(n => n.Confirmed = true);
				return Json(new { result = confirmed.Count });
			}
			case "ads/ids": return Json(new { result = houseAds.Select(id => new { id }) });
			case "users/profile_get": return GetProfile(arg("user_id"), arg("access_token"));
			case "users/profile_set":
			{
				string user;
				if (!profileTokens.TryGetValue(arg("access_token") ?? "", out user))
				{
					return Json(new { status = false, error = new { msg = "unknown access token" } });
				}
				var p = profiles[user];
				foreach (var k in profileInts.Concat(profileTexts).Where(k => arg(k) != null))
				{
					p[k] = arg(k);
				}
				return Json(new { status = true });
			}
			case "me": return GraphMe(arg("access_token"));
		}
		int ad;
		if (seg.Length == 3 && seg[0] == "ads" && seg[1] == "get_image")
		{
			return int.TryParse(seg[2], out ad) && houseAds.Contains(ad) ? Png((uint)(ad * 0x3F5A91)) : null;
		}
		if (seg.Length == 2 && seg[1] == "picture")
		{
			return Png((uint)seg[0].Aggregate(7, (h, c) => h * 31 + c));
		}
		if (seg.Length == 2 && seg[1] == "friends")
		{
			if (string.IsNullOrEmpty(arg("access_token"))) return GraphError();
			return Json(new { data = graphUsers.Values.Where(u => u[0] != seg[0]).Select(u => new { id = u[0], installed = true }) });
		}
		return null;
	}

	static Reply PutScore(Func<string, string> arg)
	{
		string user = arg("user_id"), level = arg("level_id");
		int time;
		if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(level) || !int.TryParse(arg("time"), out time))
		{
			return Json(new { error = "user_id, level_id and time are required" }, 400);
		}
		Player me;
		if (!players.TryGetValue(user, out me))
		{
			players[user] = me = new Player { Id = players.Count + 1, SocialId = user };
		}
		me.Name = string.IsNullOrEmpty(arg("user_name")) ? me.Name ?? user : arg("user_name");
		var score = new Score
		{
			Id = scores.Count + 1, UserId = user, UserName = me.Name, Level = level, Time = time, Points = Int(arg("points")),
			Shadow = arg("shadow") ?? "", Bike = arg("bike") ?? "", Character = arg("character") ?? ""
		};
		scores.Add(score);
		var opponent = FindScore(arg("opponent_id"));
		if (opponent != null && opponent.UserId != user)
		{
			var them = players[opponent.UserId];
			if (time < opponent.Time)
			{
				me.Victories++;
				them.Defeats++;
				notes.Add(new Note { Id = notes.Count + 1, Owner = them.SocialId, OpponentId = user, OpponentName = me.Name, Level = level, ScoreId = score.Id });
			}
			else
			{
				me.Defeats++;
				them.Victories++;
			}
		}
		// The reply is the rank this run takes on the level's board.
		return Json(new { result = 1 + Board(level, null).Count(s => s.UserId != user && s.Time < time) });
	}

	// Each user's best (lowest time) score on a level, fastest first; only the given users if a set is given.
	static List<Score> Board(string level, HashSet<string> only)
	{
		return scores.Where(s => s.Level == level && (only == null || only.Contains(s.UserId)))
			.GroupBy(s => s.UserId).Select(g => g.OrderBy(s => s.Time).First())
			.OrderBy(s => s.Time).ThenBy(s => s.Id).ToList();
	}

	static Reply Users(HashSet<string> only, string user)
	{
		var list = players.Values.Where(p => only == null || only.Contains(p.SocialId))
			.Select(p => new { p, points = scores.Where(s => s.UserId == p.SocialId).GroupBy(s => s.Level).Sum(g => g.Max(s => s.Points)) })
			.OrderByDescending(x => x.points).ThenBy(x => x.p.Id).ToList();
		int rank = list.FindIndex(x => x.p.SocialId == user);
		return Json(new
		{
			result = list.Take(50).Select(x => new
			{
				id = x.p.Id, facebook_id = x.p.SocialId, user_name = x.p.Name, points = x.points,
				victories = x.p.Victories, defeats = x.p.Defeats, rate = Rate(x.p)
			}),
			position = rank < 0 ? -1 : rank + 1
		});
	}

	static Dictionary<string, object> ScoreJson(Score s, bool withShadow)
	{
		var p = players[s.UserId];
		var d = new Dictionary<string, object>
		{
			["id"] = s.Id, ["user_id"] = s.UserId, ["user_name"] = s.UserName, ["level_id"] = s.Level, ["time"] = s.Time,
			["points"] = s.Points, ["character"] = s.Character, ["bike"] = s.Bike,
			["victories"] = p.Victories, ["defeats"] = p.Defeats, ["rate"] = Rate(p)
		};
		if (withShadow)
		{
			d["shadow"] = s.Shadow;
		}
		return d;
	}

	static Reply GetProfile(string user, string token)
	{
		string[] owner;
		if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(token))
		{
			return Json(new { status = false, error = new { msg = "user_id and access_token are required" } });
		}
		if (graphUsers.TryGetValue(token, out owner) && owner[0] != user)
		{
			return Json(new { status = false, error = new { msg = "access token belongs to another user" } });
		}
		profileTokens[token] = user;
		if (!profiles.ContainsKey(user))
		{
			profiles[user] = new Dictionary<string, string>();
		}
		var p = profiles[user];
		var data = new Dictionary<string, object> { ["access_token"] = token };
		foreach (var k in profileInts) data[k] = Int(p.GetValueOrDefault(k));
		foreach (var k in profileTexts) data[k] = p.GetValueOrDefault(k) ?? "";
		return Json(new { status = true, data });
	}

	// The social graph's own user: one per access token, made on first sight.
	static Reply GraphMe(string token)
	{
		string[] u;
		if (string.IsNullOrEmpty(token)) return GraphError();
		if (!graphUsers.TryGetValue(token, out u))
		{
			int n = graphUsers.Count + 1;
			graphUsers[token] = u = new[] { (100000000000000L + n).ToString(), "Player " + n };
		}
		return Json(new { id = u[0], name = u[1] });
	}

	static Reply GraphError()
	{
		return Json(new { error = new { message = "An active access token must be used", type = "OAuthException", code = 2500 } }, 400);
	}

	static Reply FromFile(string host, string path)
	{
		if (uploads.TryGetValue("/" + host + "/" + path, out byte[] uploaded))
		{
			return new Reply { Type = "text/plain; charset=utf-8", Body = uploaded };
		}
		var full = Path.GetFullPath(Path.Combine(fileRoot, host, path));
		if (full.StartsWith(fileRoot + Path.DirectorySeparatorChar) && File.Exists(full))
		{
			return new Reply { Type = "text/plain; charset=utf-8", Body = File.ReadAllBytes(full) };
		}
		return Text(404, "404 Not Found");
	}

	static Score FindScore(string id)
	{
		return scores.FirstOrDefault(s => s.Id.ToString() == id);
	}

	static HashSet<string> Set(string csv)
	{
		return csv == null ? null : new HashSet<string>(csv.Split(',')); // "" (no friends) is the empty set
	}

	static int Rate(Player p)
	{
		return p.Victories + p.Defeats == 0 ? 0 : p.Victories * 100 / (p.Victories + p.Defeats);
	}

	static int Int(string s)
	{
		int v;
		return int.TryParse(s, out v) ? v : 0;
	}

	static Reply Json(object o, int status = 200)
	{
		return new Reply { Status = status, Body = JsonSerializer.SerializeToUtf8Bytes(o, jsonOptions) };
	}

	static Reply Text(int status, string text)
	{
		return new Reply { Status = status, Type = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
	}

	// A 16x16 PNG of one colour (0xRRGGBB), for house-ad images and avatars.
	static Reply Png(uint rgb)
	{
		const int n = 16;
		var raw = new byte[n * (1 + n * 3)];
		for (int i = 0; i < raw.Length; i++)
		{
			int x = i % (1 + n * 3);
			raw[i] = x == 0 ? (byte)0 : (byte)(rgb >> (16 - (x - 1) % 3 * 8));
		}
		var z = new MemoryStream();
		using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
		{
			zs.Write(raw);
		}
		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		Chunk(png, "IHDR", new byte[] { 0, 0, 0, n, 0, 0, 0, n, 8, 2, 0, 0, 0 });
		Chunk(png, "IDAT", z.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return new Reply { Type = "image/png", Body = png.ToArray() };
	}

	static void Chunk(Stream s, string type, byte[] data)
	{
		var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
		uint crc = 0xFFFFFFFF;
		foreach (var b in body)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		crc = ~crc;
		s.Write(new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
		s.Write(body);
		s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
	}
}
