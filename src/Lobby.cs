using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json.Linq;
using Microsoft.Toolkit.Uwp.Notifications;

namespace SC2_Lobby_Notificator
{
    public class Lobby
    {
        // Lobby info from the active lobbies answer
        public string LobbyID;
        private string regionId;
        private string bnetBucketId;
        private string mapName;
        private string lobbyTitle;
        private string hostName;

        public Lobby(dynamic lobbyJson)
        {
            LobbyID = lobbyJson.bnetRecordId;
            regionId = lobbyJson.regionId;
            bnetBucketId = lobbyJson.bnetBucketId;
            mapName = lobbyJson.map.name;
            lobbyTitle = lobbyJson.lobbyTitle;
            hostName = lobbyJson.hostName;
        }

        // regionId 2 is EU and anything else is US, as in MainWindow
        private string Region => regionId == "2" ? "EU" : "US";

        public void ShowLobbyAsNotification()
        {
            // The tag lets ApplicationCloseEvent remove this toast from the history
            new ToastContentBuilder()
                .AddText(mapName + " on " + Region)
                .AddText(lobbyTitle)
                .AddText("Host: " + hostName)
                .Show(toast => toast.Tag = LobbyID);

            AddMessage("OPENED");

            // Follow the lobby in the background until it is no longer open
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    // Same period as the lobbies scan
                    Thread.Sleep(5000);

                    var rawJson = MainWindow.GetResponseAsJson(String.Format("https://api.sc2arcade.com/lobbies/{0}/{1}/{2}", regionId, bnetBucketId, LobbyID));

                    // No connection, wait for the next try
                    if (rawJson == "") continue;

                    dynamic lobbyJson = JObject.Parse(rawJson);
                    string status = lobbyJson.status;

                    if (status != "open")
                    {
                        AddMessage(status.ToUpper());
                        return;
                    }
                }
            }, TaskCreationOptions.LongRunning);
        }

        // One log line for MainWindow, printed after the next scan: time, map, status, region.
        // Added on the UI thread, which copies and clears the list.
        private void AddMessage(string status)
        {
            Application.Current.Dispatcher.Invoke(() => MainWindow.messageFromLobby.Add(new string[] { DateTime.Now.ToString("[HH:mm:ss] "), mapName + " ", status, " on " + Region + "\n" }));
        }
    }
}
