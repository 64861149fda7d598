// Stand-in for the game's ranking server (not rebuilt): listens on 127.0.0.1 (port from the first argument,
// default 8765), takes NetworkManager's POST (uid, nickname, country, score, and rows or toprows+downrows),
// keeps each uid's best score and answers {"rank":n,"ranklist":[{"rank","nickname","score","country"}...]},
// the list always holding the poster's own row.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public class RankServer
{
	class Player { public string Uid, NickName, Country; public int Score; }

	readonly List<Player> players = new List<Player>();
	readonly HttpListener listener = new HttpListener();

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
		new RankServer().Start(port);
		Console.WriteLine("Rank server on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start(int port)
	{
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Stop(); }

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); }
			catch (Exception) { return; }
			string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
			var form = body.Split('&').Where(p => p.Contains('=')).Select(p => p.Split('=', 2))
				.ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p[1]));
			byte[] answer;
			int status = 200;
			try { answer = Encoding.UTF8.GetBytes(Answer(form)); }
			catch (Exception e) { status = 400; answer = Encoding.UTF8.GetBytes(e.Message); }
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json";
			ctx.Response.OutputStream.Write(answer, 0, answer.Length);
			ctx.Response.Close();
		}
	}

	string Answer(Dictionary<string, string> form)
	{
		lock (players)
		{
			Player me = players.Find(p => p.Uid == form["uid"]);
			if (me == null) players.Add(me = new Player { Uid = form["uid"], Score = int.MinValue });
			me.NickName = form["nickname"];
			me.Country = form["country"];
			me.Score = Math.Max(me.Score, int.Parse(form["score"]));
			List<Player> order = players.OrderByDescending(p => p.Score).ToList();
			int mine = order.IndexOf(me);
			IEnumerable<int> rows;
			if (form.ContainsKey("rows"))
				rows = Enumerable.Range(0, Math.Min(order.Count, int.Parse(form["rows"]))).Union(new[] { mine });
			else
			{
				int from = Math.Max(0, mine - int.Parse(form["toprows"]));
				int to = Math.Min(order.Count - 1, mine + int.Parse(form["downrows"]));
				rows = Enumerable.Range(from, to - from + 1);
			}
			var list = rows.OrderBy(i => i).Select(i => new Dictionary<string, object> {
				{ "rank", i + 1 }, { "nickname", order[i].NickName }, { "score", order[i].Score }, { "country", order[i].Country } });
			return JsonSerializer.Serialize(new Dictionary<string, object> { { "rank", mine + 1 }, { "ranklist", list } });
		}
	}
}
