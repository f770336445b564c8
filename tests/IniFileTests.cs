/*
 * Checks IniFile against a fresh temporary file per test. Each test writes map settings with
 * WriteINI, then reads them back with ReadINI and checks GetAllSectionsNames, pinning down
 * overwrite, section order, deletion and the empty string returned for anything absent.
 */
using System;
using System.IO;
using Xunit;

namespace SC2_Lobby_Notificator.Tests
{
    // IniFile as MainWindow uses it: an empty config.ini first, then a section per map
    public class IniFileTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file, and xUnit builds a new instance for each test, so
        /// no test sees another's sections.
        /// </summary>
        private string path = Path.GetTempFileName();
        private IniFile initFile;

        public IniFileTests()
        {
            initFile = new IniFile(path);
        }

        /// <summary>
        /// Runs after each test, so temp files do not pile up.
        /// </summary>
        public void Dispose() => File.Delete(path);

        [Fact]
        public void MapSettingsComeBackAsWrittenAndAWriteReplacesAValue()
        {
            initFile.WriteINI("Aiur Chef", "SearchEU", "True");
            initFile.WriteINI("Aiur Chef", "LinkEU", "https://sc2arcade.com/map/2/208271");
            initFile.WriteINI("Aiur Chef", "SearchUS", "False");
            initFile.WriteINI("Aiur Chef", "LinkUS", "NONE");
            // This second write to SearchEU replaces the earlier "True", so the read below expects
            // "False".
            initFile.WriteINI("Aiur Chef", "SearchEU", "False");

            // Five writes to one section still list its name once.
            Assert.Equal(new[] { "Aiur Chef" }, initFile.GetAllSectionsNames());
            Assert.Equal("False", initFile.ReadINI("Aiur Chef", "SearchEU"));
            Assert.Equal("https://sc2arcade.com/map/2/208271", initFile.ReadINI("Aiur Chef", "LinkEU"));
            Assert.Equal("False", initFile.ReadINI("Aiur Chef", "SearchUS"));
            Assert.Equal("NONE", initFile.ReadINI("Aiur Chef", "LinkUS"));
        }

        [Fact]
        public void NamesWithBracketsAndCyrillicComeBackWhole()
        {
            initFile.WriteINI("Tower [TD]", "SearchEU", "True");
            initFile.WriteINI("[RU] Выживание", "SearchEU", "True");
            initFile.WriteINI("Tower [TD]", "SearchUS", "False");

            // Sections come back in the order they were first written, and the later write to
            // "Tower [TD]" does not move it.
            Assert.Equal(new[] { "Tower [TD]", "[RU] Выживание" }, initFile.GetAllSectionsNames());
            Assert.Equal("False", initFile.ReadINI("Tower [TD]", "SearchUS"));
            Assert.Equal("True", initFile.ReadINI("[RU] Выживание", "SearchEU"));
        }

        [Fact]
        public void DeleteSectionRemovesOnlyThatMap()
        {
            initFile.WriteINI("Aiur Chef", "SearchEU", "True");
            initFile.WriteINI("Direct Strike", "SearchEU", "True");
            initFile.WriteINI("Left 2 Die", "SearchUS", "True");

            initFile.DeleteSection("Direct Strike");

            Assert.Equal(new[] { "Aiur Chef", "Left 2 Die" }, initFile.GetAllSectionsNames());
            // A deleted section reads like one never written.
            Assert.Equal("", initFile.ReadINI("Direct Strike", "SearchEU"));
            Assert.Equal("True", initFile.ReadINI("Left 2 Die", "SearchUS"));
        }

        [Fact]
        public void MissingMapOrKeyReadsEmpty()
        {
            initFile.WriteINI("Aiur Chef", "SearchEU", "True");

            Assert.Equal("", initFile.ReadINI("Direct Strike", "SearchEU"));
            Assert.Equal("", initFile.ReadINI("Aiur Chef", "LinkEU"));
        }
    }
}
