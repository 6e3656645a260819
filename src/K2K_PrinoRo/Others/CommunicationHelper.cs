using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Threading;
using Killerdata.Domain.Entities;

namespace K2K_PrinoRo.Others
{
    /// <summary>
    /// Talks to the Killerdata web API (address: appSetting "KillerdataApiAddress" in the game's config file).
    /// Requests run in the background; answers are handed to the game's thread by <see cref="Update"/>.
    /// Without a server every request fails quietly.
    /// </summary>
    public static class CommunicationHelper
    {
        #region Fields

        private const string ApiAddressSettingKey = "KillerdataApiAddress";
        private const int RequestTimeout = 5000;

        private static readonly ConcurrentQueue<Action> pendingCallbacks = new ConcurrentQueue<Action>();

        #endregion //Fields

        #region Public Methods

        /// <summary>
        /// Fetches the server's highscore lists of the game mode without holding up the game;
        /// the callback gets them on the game's thread (see <see cref="Update"/>).
        /// </summary>
        public static void RetrieveHighscores(string gameModeName, Action<HighscoreAggregate> callback)
        {
            string url = GetApiAddress() + "api/highscores/" + Uri.EscapeDataString(gameModeName);

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Timeout = RequestTimeout;

                    HighscoreAggregate model;
                    using (WebResponse response = request.GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    {
                        model = (HighscoreAggregate)new DataContractJsonSerializer(typeof(HighscoreAggregate)).ReadObject(stream);
                    }

                    pendingCallbacks.Enqueue(() => callback(model));
                }
                catch (Exception)
                {
                    // No server: the game goes on with its local list.
                }
            });
        }

        /// <summary>
        /// Posts the battle's data to the server without holding up the game.
        /// </summary>
        public static void SendBattleDataToApi(BattleDataAggregate battle)
        {
            // Serialize now, on the game's thread: the game may go on changing its objects.
            byte[] body;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(BattleDataAggregate)).WriteObject(memoryStream, battle);
                body = memoryStream.ToArray();
            }

            string url = GetApiAddress() + "api/battles";

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "POST";
                    request.ContentType = "application/json";
                    request.Timeout = RequestTimeout;
                    request.ContentLength = body.Length;

                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }

                    using (request.GetResponse())
                    {
                    }
                }
                catch (Exception)
                {
                    // No server: the battle data is dropped.
                }
            });
        }

        /// <summary>
        /// Runs the callbacks of finished requests. Called from the game's Update, on the game's thread.
        /// </summary>
        public static void Update()
        {
            Action callback;
            while (pendingCallbacks.TryDequeue(out callback))
            {
                callback();
            }
        }

        #endregion //Public Methods

        #region Private Methods

        private static string GetApiAddress()
        {
            return ConfigurationManager.AppSettings[ApiAddressSettingKey];
        }

        #endregion //Private Methods
    }
}
