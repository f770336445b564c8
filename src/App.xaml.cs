/*
 * Forces Russian UI culture and, at startup, takes a named system mutex so a second running copy
 * shuts down.
 */
using Microsoft.Toolkit.Uwp.Notifications;
using System.Threading;
using System.Windows;

namespace SC2_Lobby_Notificator {
    public partial class App : Application {

        App() {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ru");
        }
        Mutex myMutex;

        private void Application_Startup(object sender, StartupEventArgs e) {
            bool ok;

            // ok is false when another process already created this mutex name, so an instance is
            // running.
            myMutex = new System.Threading.Mutex(true, "SC2_Lobby_Notificator", out ok);
            if (!ok) {
                Application.Current.Shutdown();
            }
        }
    }
}
