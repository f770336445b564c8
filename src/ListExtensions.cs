using System.Collections.Generic;

namespace SC2_Lobby_Notificator
{
    public static class ListExtensions
    {
        // Copy of the list, so that the original can be cleared while the copy is read
        public static List<string[]> Clone(this List<string[]> list)
        {
            return new List<string[]>(list);
        }
    }
}
