// Stand-in for the studio's Killerdata web API (the game's server), which cannot be had here.
// A plain HttpListener program on localhost: it keeps the battles posted to it (in memory) and
// answers a game mode's highscore list from them.
//   POST {base}api/battles                    body: JSON BattleDataAggregate      -> 201
//   GET  {base}api/highscores/{gameModeName}  -> JSON HighscoreAggregate with one Online list:
//        the best three highscores (score above 0, as the game lists them) of the finished battles posted for that mode.
// Port: first command-line argument, else appSetting "Port" in KillerdataApi.exe.config, else 5080.

using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using Killerdata.Domain.Constants;
using Killerdata.Domain.Entities;

namespace KillerdataApi
{
    public static class Program
    {
        private const int DefaultPort = 5080;
        private const int HighscoreListLength = 3;

        private static readonly List<BattleDataAggregate> battles = new List<BattleDataAggregate>();

        public static int Main(string[] args)
        {
            int port;
            if (!int.TryParse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"], out port))
            {
                port = DefaultPort;
            }

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Console.WriteLine("Killerdata API stand-in listening on http://localhost:" + port + "/");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    context.Response.StatusCode = 400;
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string[] segments = request.Url.AbsolutePath.Trim('/').Split('/');

            if (request.HttpMethod == "POST" && segments.Length == 2 && segments[0] == "api" && segments[1] == "battles")
            {
                BattleDataAggregate battle = (BattleDataAggregate)new DataContractJsonSerializer(typeof(BattleDataAggregate)).ReadObject(request.InputStream);
                battles.Add(battle);
                Console.WriteLine("battle posted: " + battle.GameMode + ", finished " + battle.Finished + ", kills " + (battle.Kills != null ? battle.Kills.Count : 0));
                context.Response.StatusCode = 201;
            }
            else if (request.HttpMethod == "GET" && segments.Length == 3 && segments[0] == "api" && segments[1] == "highscores")
            {
                string gameModeName = Uri.UnescapeDataString(segments[2]);

                HighscoreAggregate.HighscoreList list = new HighscoreAggregate.HighscoreList();
                list.HighscoreListType = HighscoreListTypes.Online;
                list.Highscores = battles
                    .Where(b => b.Finished && b.Highscore != null && b.Highscore.Score > 0 && string.Equals(b.GameMode, gameModeName, StringComparison.OrdinalIgnoreCase))
                    .Select(b => b.Highscore)
                    .OrderByDescending(h => h.Score)
                    .Take(HighscoreListLength)
                    .ToList();

                HighscoreAggregate highscores = new HighscoreAggregate();
                highscores.UpdateList(list);

                context.Response.StatusCode = 200;
                context.Response.ContentType = "application/json";
                using (MemoryStream body = new MemoryStream())
                {
                    new DataContractJsonSerializer(typeof(HighscoreAggregate)).WriteObject(body, highscores);
                    context.Response.ContentLength64 = body.Length;
                    body.WriteTo(context.Response.OutputStream);
                }
            }
            else
            {
                context.Response.StatusCode = 404;
            }
        }
    }
}
