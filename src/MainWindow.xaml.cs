/*
 * Main window of a tray app that polls the sc2arcade lobby API every five seconds for two regions
 * and hands each new lobby of a watched map to Lobby.ShowLobbyAsNotification. The watch list lives
 * in an INI file in the user's documents folder, one section per map holding SearchEU/SearchUS
 * flags and map links, and is mirrored into MapsList. The background scan reads MapsList back
 * through Dispatcher.Invoke. Adding a map first queries the map search API for both regions and
 * only writes a section when a name matches exactly. Log text gathered in newMapText and
 * messageFromLobby is written out only at the end of each scan, newest at the top.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using Microsoft.Toolkit.Uwp.Notifications;
using System.Windows.Forms;
using System.Drawing;
using Application = System.Windows.Application;
using Brushes = System.Windows.Media.Brushes;

namespace SC2_Lobby_Notificator
{
    public partial class MainWindow : Window
    {
        // JSON with active lobbies
        private string[] Responses = new string[]
        {
            "https://api.sc2arcade.com/lobbies/active?regionId=2&includeMapInfo=true&includeSlots=false" +
                "&includeSlotsProfile=false&includeSlotsJoinInfo=false&includeJoinHistory=false&recentlyClosedThreshold=0",
            "https://api.sc2arcade.com/lobbies/active?regionId=1&includeMapInfo=true&includeSlots=false" +
                "&includeSlotsProfile=false&includeSlotsJoinInfo=false&includeJoinHistory=false&recentlyClosedThreshold=0"
        };

        // Global variables
        public static string DataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\SC2 Lobby Notification\\";
        /// <summary>
        /// Each map is one section of this file: AddMapToINIFile writes it, AddMapToList reads it,
        /// the toggle handlers update SearchEU/SearchUS and DeleteMaps_Click removes the section.
        /// </summary>
        private IniFile initFile = new IniFile(DataDirectory + "config.ini");
        /// <summary>
        /// Static because the static GetResponseAsJson sets it: true after all 100 attempts of the
        /// latest request failed, false after any request succeeds; ScanNewLobbies reads it after
        /// each scan.
        /// </summary>
        private static bool ConnectionIsLost = false;
        /// <summary>
        /// Remembers whether the lost-connection line is currently shown, so the lost and restored
        /// messages are each logged once per change instead of every five seconds.
        /// </summary>
        private bool ConnectionIsLostMessageWasSended = false;
        /// <summary>
        /// Set for the whole of a scan so a timer tick that arrives while the previous scan is
        /// still awaiting the network returns at once instead of running a second scan alongside
        /// it.
        /// </summary>
        private bool isScaning = false;
        /// <summary>
        /// Lobbies already handed to a notification; CanBeProcessed rejects any lobby whose id is
        /// in here, and the close handler uses the ids to remove their toasts.
        /// </summary>
        public static List<Lobby> AnalyzedLobbies = new List<Lobby>();
        /// <summary>
        /// Each entry is read as at least four strings, with index 2 holding the lobby status
        /// (STARTED, ABANDONED, OPENED or other); ScanNewLobbies prints and empties it after every
        /// scan.
        /// </summary>
        public static List<string[]> messageFromLobby = new List<string[]>();
        /// <summary>
        /// Feedback from AddItem_Click waits here until the end of the next scan prints it; the
        /// colour is that of the last message added, so several queued lines share one colour.
        /// </summary>
        private SolidColorBrush newMapTextColor = Brushes.Red;
        private string newMapText = "";
        /// <summary>
        /// Ticks on the UI thread, so ScanNewLobbies starts there and only its network work moves
        /// to a worker task.
        /// </summary>
        private DispatcherTimer LobbiesScaner = new DispatcherTimer();
        private NotifyIcon TrayIcon = new NotifyIcon();
        /// <summary>
        /// Toggled from the tray menu; while false, ScanNewLobbies returns at once, so neither
        /// lobbies nor queued log text are processed.
        /// </summary>
        private bool SearchEnabled = true;

        public MainWindow()
        {
            // Data directory creation
            Directory.CreateDirectory(DataDirectory);

            // Init file creation
            if (!File.Exists(initFile.path))
            {
                // An empty file is written first so the three default maps below are added as
                // fresh sections; each call queries the map API for both regions before the window
                // exists, and a map not found is left out without a message.
                File.WriteAllText(initFile.path, string.Empty);

                AddMapToINIFile("Aiur Chef");
                AddMapToINIFile("Direct Strike");
                AddMapToINIFile("Left 2 Die");
            }

            // Main window initiation
            InitializeComponent();

            // Configuration from ini file
            foreach (var section in initFile.GetAllSectionsNames())
                AddMapToList(section);

            // Scanning timer creation
            LobbiesScaner.Tick += new EventHandler(ScanNewLobbies);
            // Five-second poll interval; the direct call at the end of the constructor makes the
            // first scan run without waiting for the first tick.
            LobbiesScaner.Interval = new TimeSpan(0, 0, 5);
            LobbiesScaner.Start();

            // Tray icon initiation
            TrayIcon.Text = "SC2 Lobby Notificator";
            TrayIcon.Visible = true;

            // Tray icon file creation
            using (Stream stream = Application.GetResourceStream(new Uri("pack://application:,,,/Prog.ico")).Stream)
                TrayIcon.Icon = new Icon(stream);

            // Tray icon events and methods
            TrayIcon.DoubleClick += new EventHandler(TrayIcon_DoubleClick);
            // Menu items are addressed by position elsewhere: index 0 is the restore item, hidden
            // until the window is minimized to the tray, and index 1 is the search toggle whose
            // text DisableSearch rewrites.
            TrayIcon.ContextMenuStrip = new ContextMenuStrip();
            TrayIcon.ContextMenuStrip.Items.Add("Show main window", null, new EventHandler(TrayIcon_DoubleClick));
            TrayIcon.ContextMenuStrip.Items[0].Visible = false;
            TrayIcon.ContextMenuStrip.Items.Add("Disable search", null, new EventHandler(DisableSearch));
            TrayIcon.ContextMenuStrip.Items.Add("Exit", null, new EventHandler(CloseApplication));

            // Ctrl + D for deleting
            RoutedCommand deleteMaps = new RoutedCommand();
            // Ctrl+D removes every selected map from the list and the INI file.
            deleteMaps.InputGestures.Add(new KeyGesture(Key.D, ModifierKeys.Control));
            CommandBindings.Add(new CommandBinding(deleteMaps, DeleteMaps_Click));

            // Start scanning
            ScanNewLobbies(null, null);
        }

        /// <summary>
        /// Downloads the given URL as UTF-8, retrying up to 100 times back to back with no delay.
        /// The first success returns the body and clears ConnectionIsLost; if every attempt throws,
        /// it sets ConnectionIsLost and returns an empty string, which all callers treat as an
        /// error.
        /// </summary>
        public static string GetResponseAsJson(string response)
        {
            string json;

            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using var webClient = new WebClient() { Encoding = Encoding.UTF8 };
                    json = webClient.DownloadString(response);
                    ConnectionIsLost = false;
                }
                catch { continue; }
                // Reached only when the download did not throw, since the catch skips to the next
                // attempt.
                return json;
            }
            ConnectionIsLost = true;

            return "";
        }

        /// <summary>
        /// Opens the URL with the shell's default handler; any exception from the launch is
        /// ignored.
        /// </summary>
        public static void OpenLink(string url)
        {
            try { Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); }
            catch { }
        }

        /// <summary>
        /// Inserts at the start of the document rather than the end, so the newest text is on top
        /// and callers write the parts of one line in reverse order. Empty text is skipped, which
        /// lets ScanNewLobbies pass newMapText on every scan.
        /// </summary>
        private void AppendText(string text, SolidColorBrush brush)
        {
            if (text == "") return;

            TextRange tr = new TextRange(LogTextBox.Document.ContentStart, LogTextBox.Document.ContentStart);
            tr.Text = text;
            tr.ApplyPropertyValue(TextElement.ForegroundProperty, brush);
        }

        /// <summary>
        /// Linear search by lobby id with exact string comparison.
        /// </summary>
        public static bool LobbyIsProcessed(string bnetRecordId)
        {
            foreach (Lobby al in AnalyzedLobbies)
                if (al.LobbyID == bnetRecordId) return true;
            return false;
        }

        // EU = TRUE, US = FALSE
        public bool CanBeProcessed(bool isCreatedOnEU, string bnetRecordId, string mapName)
        {
            // Get the map row
            var rowMapNum = -1;
            // Finds the row by exact, case-sensitive name; maps not in the table never notify.
            // Reads MapsList, so it must run on the UI thread, which is why ScanNewLobbies calls
            // it through Dispatcher.Invoke.
            for (int i = 0; i < MapsList.Items.Count; i++)
                if ((MapsList.Items[i] as Map).Name == mapName)
                {
                    rowMapNum = i;
                    break;
                }
            if (rowMapNum == -1) return false;

            // Get the map info
            var isAvaiableOnEU = (MapsList.Items[rowMapNum] as Map).AvaiableOnEU;
            // Example: a row with EU checked and US unchecked, and a lobby from regionId 2, gives
            // isCreatedOnEU true and so returns true if the lobby id is not yet analysed; the same
            // lobby from regionId 1 returns false.
            var isAvaiableOnUS = (MapsList.Items[rowMapNum] as Map).AvaiableOnUS;

            // Return True if should do notification
            return ((isAvaiableOnEU && isCreatedOnEU) || (isAvaiableOnUS && !isCreatedOnEU)) && !LobbyIsProcessed(bnetRecordId);
        }

        /// <summary>
        /// Builds a table row from the INI section of the given map. A missing Search key reads as
        /// false; a link stored as NONE, meaning the map was not found in that region, becomes an
        /// empty link and hides and disables that region's cell.
        /// </summary>
        private void AddMapToList(string mapName)
        {
            var mapLinkEU = initFile.ReadINI(mapName, "LinkEU");
            var mapLinkUS = initFile.ReadINI(mapName, "LinkUS");
            var searchEU = initFile.ReadINI(mapName, "SearchEU") == "True";
            var searchUS = initFile.ReadINI(mapName, "SearchUS") == "True";
            var cellVisibleEU = Visibility.Visible;
            var cellVisibleUS = Visibility.Visible;

            if (mapLinkEU == "NONE")
            {
                mapLinkEU = "";
                cellVisibleEU = Visibility.Hidden;
            }
            if (mapLinkUS == "NONE")
            {
                mapLinkUS = "";
                cellVisibleUS = Visibility.Hidden;
            }

            // Add map to list
            MapsList.Items.Add(new Map()
            {
                Name = mapName,
                AvaiableOnEU = searchEU,
                AvaiableOnUS = searchUS,
                MapLinkEU = mapLinkEU,
                MapLinkUS = mapLinkUS,
                IsCellEnabledEU = cellVisibleEU == Visibility.Visible,
                IsCellEnabledUS = cellVisibleUS == Visibility.Visible,
                CellVisibleEU = cellVisibleEU,
                CellVisibleUS = cellVisibleUS
            });
        }

        /// <summary>
        /// Looks up the exact map name in both regions' map search results and, if at least one
        /// region has it, writes the section with SearchX True plus the map page link, or False and
        /// NONE for a region without it. Returns false without writing when a request fails or
        /// neither region matches.
        /// </summary>
        private bool AddMapToINIFile(string newMap)
        {
            // Map search requests for EU & US
            string[] recordsCatchers = {
                "https://api.sc2arcade.com/maps?regionId=2&type=arcade_map&name=" + Uri.EscapeDataString(newMap) + "&limit=5000",
                "https://api.sc2arcade.com/maps?regionId=1&type=arcade_map&name=" + Uri.EscapeDataString(newMap) + "&limit=5000"
            };

            // Map links on EU & US
            string mapLinkEU = "";
            string mapLinkUS = "";

            // Check EU & US
            for (int j = 0; j < 2; j++)
            {
                // Get results for EU & US
                var rawJson = GetResponseAsJson(recordsCatchers[j]);

                // Error catcher
                if (rawJson == "") return false;

                // This exact text is a results page with no entries, so that region is skipped.
                if (rawJson == "{\"page\":{\"prev\":null,\"next\":null},\"results\":[]}") continue;

                // Cheap substring check before parsing; the exact name comparison below decides
                // the match.
                if (rawJson.IndexOf(newMap) != -1)
                {
                    // Extract the results array
                    var records = rawJson.Remove(rawJson.Length - 3);
                    // Cuts the JSON by hand: the three trailing characters are dropped, and the 11
                    // characters from results cover the word, quote, colon, bracket and first
                    // brace, so records holds the objects' contents joined by },{. Each piece gets
                    // its braces back before parsing.
                    records = records.Substring(records.IndexOf("results") + 11);
                    var recordsArr = records.Split(new[] { "},{" }, StringSplitOptions.None);

                    foreach (var rec in recordsArr)
                    {
                        dynamic mapJson = JObject.Parse("{" + rec + "}");

                        // Searching for map
                        if (mapJson.name == newMap)
                        {
                            // regionId is compared as a string; 2 gives the EU link, any other
                            // region the US one, and a later match in the same region overwrites
                            // an earlier one.
                            if (mapJson.regionId == "2")
                                mapLinkEU = String.Format("https://sc2arcade.com/map/{0}/{1}", mapJson.regionId, mapJson.bnetId);
                            else
                                mapLinkUS = String.Format("https://sc2arcade.com/map/{0}/{1}", mapJson.regionId, mapJson.bnetId);
                        }
                    }
                }
            }
            if (mapLinkEU == "" && mapLinkUS == "")
                return false;

            // Writing data to ini
            if (mapLinkEU != "")
            {
                // AddMapToList reads these exact key names and treats the NONE marker as a missing
                // region.
                initFile.WriteINI(newMap, "SearchEU", "True");
                initFile.WriteINI(newMap, "LinkEU", mapLinkEU);
            }
            else
            {
                initFile.WriteINI(newMap, "SearchEU", "False");
                initFile.WriteINI(newMap, "LinkEU", "NONE");
            }

            if (mapLinkUS != "")
            {
                initFile.WriteINI(newMap, "SearchUS", "True");
                initFile.WriteINI(newMap, "LinkUS", mapLinkUS);
            }
            else
            {
                initFile.WriteINI(newMap, "SearchUS", "False");
                initFile.WriteINI(newMap, "LinkUS", "NONE");
            }

            return true;
        }

        /// <summary>
        /// Timer handler and startup scan. Fetches active lobbies for both regions on a worker task
        /// and hands each unseen lobby of a watched map and region to Lobby. Back on the UI thread
        /// after the await, it writes connection status, add-map feedback and queued lobby messages
        /// to the log.
        /// </summary>
        private async void ScanNewLobbies(object sender, EventArgs e)
        {
            // Returns without scanning while a scan is running or search is off.
            if (isScaning || !SearchEnabled) return;

            isScaning = true;

            // Working with lobbies in thread
            await Task.Factory.StartNew(() =>
            {
                // Processing every region: EU and US
                foreach (var response in Responses)
                {
                    // Get all active lobbies from region
                    var records = GetResponseAsJson(response);

                    // Error catcher, and a region with no active lobbies
                    if (records == "" || records == "[]") continue;

                    // Delete brackets [...], rubbish at the end and the begining
                    records = records.Remove(records.Length - 2).Remove(0, 2);

                    // Create array with lobbies
                    var recordsArr = records.Split(new[] { "},{" }, StringSplitOptions.None);

                    // Process all found lobbies
                    foreach (var record in recordsArr)
                    {
                        // The lobby array is split the same way as in AddMapToINIFile: the two
                        // characters at each end were cut off, the body split on },{, and the
                        // braces are restored here before parsing.
                        dynamic lobbyJson = JObject.Parse("{" + record + "}");

                        // Empty lobby
                        if (lobbyJson.map == null) continue;

                        string lobbyId = lobbyJson.bnetRecordId;
                        string mapName = lobbyJson.map.name;
                        // The region id is compared as a string; 2 counts as EU and anything else
                        // as US, matching CanBeProcessed's flag.
                        bool isCreatedOnEU = (string)lobbyJson.regionId == "2";

                        // CanBeProcessed reads MapsList, so it is marshalled to the UI thread and
                        // this worker waits for its answer.
                        if (Dispatcher.Invoke(() => CanBeProcessed(isCreatedOnEU, lobbyId, mapName)))
                        {
                            // Current lobby is not going to be processed anymore
                            Lobby newLob = new Lobby(lobbyJson);

                            // Added before showing the notification so every later scan rejects
                            // the lobby even while it stays active.
                            AnalyzedLobbies.Add(newLob);

                            // New lobby notification
                            newLob.ShowLobbyAsNotification();

                        }
                    }
                }
                return;
            });

            // Internet connection status update
            if (ConnectionIsLost && !ConnectionIsLostMessageWasSended)
            {
                // Only the first scan after the connection drops logs this;
                // ConnectionIsLostMessageWasSended holds the state until a request succeeds again.
                AppendText("Can't get data. Please check internet connection.\n", Brushes.Red);
                ConnectionIsLostMessageWasSended = true;
            }
            else if (!ConnectionIsLost && ConnectionIsLostMessageWasSended)
            {
                AppendText("Connection restored.\n", Brushes.Green);
                ConnectionIsLostMessageWasSended = false;
            }

            // New map message
            AppendText(newMapText, newMapTextColor);
            // Cleared after printing so each add-map message appears once.
            newMapText = "";

            // Processed lobby messages
            var messagesList = messageFromLobby.Clone();
            messageFromLobby.Clear();

            // Each message is written as its four parts in reverse, index 3 first and index 0
            // last, because AppendText inserts at the top; the result reads index 0, 1, 2, 3 from
            // left to right.
            foreach (var mes in messagesList)
            {
                // Adding log to textbox
                AppendText(mes[3], Brushes.Blue);

                // Status colour: green for STARTED, red for ABANDONED, yellow for OPENED, gray for
                // any other value.
                SolidColorBrush statusBrush = Brushes.Gray;
                switch (mes[2])
                {
                    case "STARTED":
                        statusBrush = Brushes.Green;
                        break;
                    case "ABANDONED":
                        statusBrush = Brushes.Red;
                        break;
                    case "OPENED":
                        statusBrush = Brushes.Yellow;
                        break;
                }
                AppendText(mes[2], statusBrush);

                AppendText(mes[1], Brushes.White);
                AppendText(mes[0], Brushes.Coral);
            }

            isScaning = false;
        }

        /// <summary>
        /// Rejects an empty name or one already in the table, then calls AddMapToINIFile, which
        /// blocks the UI thread on network requests, and adds the row on success. Feedback goes to
        /// newMapText and appears only when the next scan finishes, so nothing shows while search
        /// is disabled.
        /// </summary>
        private void AddItem_Click(object sender, EventArgs e)
        {
            // Get name of map
            var newMap = NewMapName.Text;
            // The box is cleared before validation, so the name is gone even if it is rejected.
            NewMapName.Text = "";

            if (newMap == "")
            {
                newMapText += "You must first enter name of the game.\n";
                newMapTextColor = Brushes.Red;
                return;
            }

            // Check maps existance in list
            for (int i = 0; i < MapsList.Items.Count; i++)
                if ((MapsList.Items[i] as Map).Name == newMap)
                {
                    newMapText += "Map \"" + newMap + "\" is already exists on the table.\n";
                    newMapTextColor = Brushes.Coral;
                    return;
                } 

            // Map existance check
            if (!AddMapToINIFile(newMap))
            {
                newMapText += "Map \"" + newMap + "\" doesn't exist in StarCraft 2.\n";
                newMapTextColor = Brushes.Red;
                return;
            }
            AddMapToList(newMap);

            // Update info text
            newMapText += "Map \"" + newMap + "\" successfully added to the table.\n";
            newMapTextColor = Brushes.Green;
        }

        private void CloseButton_Pressed(object sender, MouseButtonEventArgs e) => Close();
        private void CloseApplication(object sender, EventArgs e) => Close();
        /// <summary>
        /// On close, removes each analysed lobby's toast from notification history using the lobby
        /// id as tag, and disposes the tray icon.
        /// </summary>
        private void ApplicationCloseEvent(object sender, EventArgs e)
        {
            foreach (var lob in AnalyzedLobbies)
                ToastNotificationManagerCompat.History.Remove(lob.LobbyID);

            TrayIcon.Dispose();
        }

        /// <summary>
        /// Flips SearchEnabled and renames tray menu item 1 to the action the next click would
        /// take.
        /// </summary>
        private void DisableSearch(object sender, EventArgs e)
        {
            SearchEnabled = !SearchEnabled;

            if (SearchEnabled)
            {
                AppendText("Search enabled.\n", Brushes.Green);
                TrayIcon.ContextMenuStrip.Items[1].Text = "Disable search";
            }
            else
            {
                AppendText("Search disabled.\n", Brushes.Red);
                TrayIcon.ContextMenuStrip.Items[1].Text = "Enable search";
            }
        }

        private void MinimizeButton_Pressed(object sender, MouseButtonEventArgs e) => WindowState = WindowState.Minimized;
        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left) DragMove();
        }
        private void TrayIcon_DoubleClick(object sender, EventArgs e)
        {
            Show();
            WindowState = WindowState.Normal;
        }
        /// <summary>
        /// Minimizing hides the window to the tray and reveals the restore item;
        /// TrayIcon_DoubleClick shows it again.
        /// </summary>
        private void OnStateChanged(object sender, EventArgs args)
        {
            if (WindowState == WindowState.Minimized)
            {
                TrayIcon.ContextMenuStrip.Items[0].Visible = true;
                Hide();
            }
        }
        /// <summary>
        /// A checkbox click is forwarded with the checkbox, whose row's map is the one toggled, as
        /// the row menu's items act on the map of the row they were opened on.
        /// </summary>
        private void CheckBoxCheckedEU(object sender, EventArgs args) => SearchOnEUStatus_Click(sender, null);
        private void CheckBoxCheckedUS(object sender, EventArgs args) => SearchOnUSStatus_Click(sender, null);

        private void OpenMapInfoEU_Click(object sender, RoutedEventArgs e) => OpenLink(((sender as FrameworkElement).DataContext as Map).MapLinkEU);
        private void OpenMapInfoUS_Click(object sender, RoutedEventArgs e) => OpenLink(((sender as FrameworkElement).DataContext as Map).MapLinkUS);

        /// <summary>
        /// Replaces the matching row with a new Map whose EU flag is flipped, so the list shows the
        /// change, and marks the EU cell enabled. The INI value is computed from the old flag, so a
        /// stored True becomes False and vice versa, matching the new row.
        /// </summary>
        private void SearchOnEUStatus_Click(object sender, RoutedEventArgs e)
        {
            var selectedMap = (Map)(sender as FrameworkElement).DataContext;
            if (selectedMap == null) return;
            for (int i = 0; i < MapsList.Items.Count; i++)
            {
                if ((MapsList.Items[i] as Map).Name == selectedMap.Name)
                {
                    MapsList.Items[i] = new Map()
                    {
                        Name = selectedMap.Name,
                        AvaiableOnEU = !selectedMap.AvaiableOnEU,
                        AvaiableOnUS = selectedMap.AvaiableOnUS,
                        MapLinkEU = selectedMap.MapLinkEU,
                        MapLinkUS = selectedMap.MapLinkUS,
                        IsCellEnabledEU = true,
                        IsCellEnabledUS = selectedMap.IsCellEnabledUS,
                        CellVisibleEU = selectedMap.CellVisibleEU,
                        CellVisibleUS = selectedMap.CellVisibleUS
                    };
                }
            }
            initFile.WriteINI(selectedMap.Name, "SearchEU", selectedMap.AvaiableOnEU ? "False" : "True");
        }

        /// <summary>
        /// Same as SearchOnEUStatus_Click for the US flag, the US cell and the SearchUS key.
        /// </summary>
        private void SearchOnUSStatus_Click(object sender, RoutedEventArgs e)
        {
            var selectedMap = (Map)(sender as FrameworkElement).DataContext;
            if (selectedMap == null) return;
            for (int i = 0; i < MapsList.Items.Count; i++)
            {
                if ((MapsList.Items[i] as Map).Name == selectedMap.Name)
                {
                    MapsList.Items[i] = new Map()
                    {
                        Name = selectedMap.Name,
                        AvaiableOnEU = selectedMap.AvaiableOnEU,
                        AvaiableOnUS = !selectedMap.AvaiableOnUS,
                        MapLinkEU = selectedMap.MapLinkEU,
                        MapLinkUS = selectedMap.MapLinkUS,
                        IsCellEnabledEU = selectedMap.IsCellEnabledEU,
                        IsCellEnabledUS = true,
                        CellVisibleEU = selectedMap.CellVisibleEU,
                        CellVisibleUS = selectedMap.CellVisibleUS
                    };
                }
            }
            initFile.WriteINI(selectedMap.Name, "SearchUS", selectedMap.AvaiableOnUS ? "False" : "True");
        }

        /// <summary>
        /// Removes each selected row and its INI section; removing a row drops it from the
        /// selection, so the loop ends once the selection is empty.
        /// </summary>
        private void DeleteMaps_Click(object sender, EventArgs e)
        {
            while (MapsList.SelectedItems.Count >= 1)
            {
                // SelectedItem is the first selected row; its name is used to find its index.
                string mapName = (MapsList.SelectedItem as Map).Name;
                for (int i = 0; i < MapsList.Items.Count; i++)
                {
                    if ((MapsList.Items[i] as Map).Name == mapName)
                    {
                        initFile.DeleteSection(mapName);
                        MapsList.Items.RemoveAt(i);
                    }
                }
            }
        }
    }
}
