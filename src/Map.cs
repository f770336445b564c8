using System.Windows;

namespace SC2_Lobby_Notificator
{
    // Row of MapsList; no change notification, so a row is replaced to refresh it
    public class Map
    {
        public string Name { get; set; }
        public string MapLinkEU { get; set; }
        public string MapLinkUS { get; set; }
        public bool AvaiableOnEU { get; set; }
        public bool AvaiableOnUS { get; set; }
        public bool IsCellEnabledEU { get; set; }
        public bool IsCellEnabledUS { get; set; }
        public Visibility CellVisibleEU { get; set; }
        public Visibility CellVisibleUS { get; set; }
    }
}
