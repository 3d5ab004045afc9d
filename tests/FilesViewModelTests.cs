/*
 * Builds the tree over a temporary data folder and checks that only cabs with broken gauges
 * appear, that repairs mark the tree dirty, and that saving writes them, keeps one backup of the
 * first text and leaves a failed save dirty.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AnalogUhrStellen.ViewModel;
using Xunit;
using ZusiKlassenLib.Cab;

namespace Zusi.Tests
{
    public class FilesViewModelTests
    {
        /// <summary>
        /// Reads the angles of the gauge at that index straight from the file on disk, so asserts
        /// check what was written, not the objects.
        /// </summary>
        static float[] Angles(string path, int gauge) =>
            XDocument.Load(path).Descendants("Zeigerinstrument").ElementAt(gauge).Elements("Bogen").Select(b => (float)b.Attribute("Winkel")).ToArray();

        static void Repair(FilesViewModel gauge)
        {
            // as the window's repair command does
            ((Zeigerinstrument)gauge.Object).RepairArcSequence(false);
            gauge.CheckDirty();
        }

        [Fact]
        public void ListsTheBrokenCabsAndSavesTheRepairsWithOneBackup()
        {
            var folder = TestFiles.NewFolder();
            var broken = TestFiles.Write(folder, "RollingStock/Deutschland/101/broken.ftd", TestFiles.Cab);
            TestFiles.Write(folder, "RollingStock/Deutschland/103/fine.ftd",
                "<Zusi><Info /><Fuehrerstand><Zeigerinstrument Name=\"M\"><Bogen /><Bogen Winkel=\"1\" /></Zeigerinstrument></Fuehrerstand></Zusi>");
            // The setter replaces the registry lookup, and its static value stays for later tests.
            ZusiKlassenLib.Zusi.ZusiDataPath = folder;

            var root = FilesViewModel.Create();
            Assert.Equal("Führerstände", root.DisplayName);
            var cab = Assert.Single(root.Children);
            Assert.Equal("broken.ftd", cab.DisplayName);
            Assert.Equal(new[] { "Uhr", "Tacho" }, cab.Children.Select(g => g.DisplayName));
            Assert.False(root.IsDirty);

            Repair(cab.Children[0]);
            Assert.True(root.IsDirty);
            cab.Children[0].SaveObject();
            Assert.False(root.IsDirty);
            // Uhr's third arc was -3 and becomes about 3.28 after one added turn.
            Assert.True(Angles(broken, 0)[2] > 3);
            Assert.Equal(TestFiles.Cab, File.ReadAllText(broken + ".org"));

            Repair(cab.Children[1]);
            root.SaveAll();
            Assert.False(root.IsDirty);
            // Tacho's last arc, 0.3 plus two turns, is about 12.87.
            Assert.True(Angles(broken, 1)[3] > 6);
            // The second save leaves the backup as the first text, and the author entry is added
            // only once.
            Assert.Equal(TestFiles.Cab, File.ReadAllText(broken + ".org"));
            Assert.Single(XDocument.Load(broken).Descendants("AutorEintrag"), a => (string)a.Attribute("AutorName") != "Erbauer");
        }

        [Fact]
        public void ASaveThatFailsKeepsTheRepairUnsaved()
        {
            var folder = TestFiles.NewFolder();
            var broken = TestFiles.Write(folder, "RollingStock/broken.ftd", TestFiles.Cab);
            ZusiKlassenLib.Zusi.ZusiDataPath = folder;
            var root = FilesViewModel.Create();
            var gauge = root.Children[0].Children[0];
            Repair(gauge);

            // another program holds the cab file open for reading only
            using (new FileStream(broken, FileMode.Open, FileAccess.Read, FileShare.Read))
                gauge.SaveObject();
            // The write fails while the file is held, yet SaveObject returns, and the repair stays
            // unsaved.
            Assert.True(root.IsDirty);

            gauge.SaveObject();
            Assert.False(root.IsDirty);
            Assert.True(Angles(broken, 0)[2] > 3);
        }
    }
}
