/*
 * Reads the shared test cab and checks which gauges count as broken under each check, what preview
 * and repair do to angles and dirty state, and that saving writes the repair and keeps all other
 * content.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using ZusiKlassenLib.Cab;

namespace Zusi.Tests
{
    public class CabFileTests
    {
        const float Turn = (float)(2 * Math.PI);

        static DriversCabFile Read(string path) => new DriversCabFile(path, XDocument.Load(path).Root);

        /// <summary>
        /// Each call writes the cab into a fresh folder, so a test that saves never changes the
        /// file another test reads.
        /// </summary>
        static DriversCabFile Read() => Read(TestFiles.Write(TestFiles.NewFolder(), "cab.ftd", TestFiles.Cab));

        [Fact]
        public void BrokenGaugesFollowTheExtendedCheck()
        {
            // Default check: Uhr falls from 3 to -3 and Tacho from 0.5 to 0.4; Manometer goes 0 to
            // 1.25.
            Assert.Equal(new[] { "Uhr", "Tacho" }, Read().BrokenInstruments.Select(z => z.InstrumentName));
            Zeigerinstrument.ExtendedCheck = true;
            try
            {
                var cab = Read();
                // Uhr falls by 6, more than pi, while Tacho's falls of 0.1 and 0.3 are too small.
                Assert.Equal(new[] { "Uhr" }, cab.BrokenInstruments.Select(z => z.InstrumentName));
                Assert.Equal("cab.ftd", cab.Name);
            }
            finally
            {
                // ExtendedCheck is static, so the finally resets it even when an assertion fails.
                Zeigerinstrument.ExtendedCheck = false;
            }
        }

        [Fact]
        public void PreviewLeavesTheAnglesAndRepairAddsATurnFromEachFallOn()
        {
            var tacho = Read().BrokenInstruments[1];
            // Falls are judged on the unrepaired angles: 0.4 follows 0.5 (one turn), 0.6 after 0.4
            // is no fall, 0.3 after 0.6 adds a second turn.
            var repaired = new[] { 0.5f, 0.4f + Turn, 0.6f + Turn, 0.3f + 2 * Turn };

            tacho.RepairArcSequence(true);
            Assert.Equal(new[] { 0.5f, 0.4f, 0.6f, 0.3f }, tacho.Arcs.Select(b => b.Winkel));
            Assert.Equal(repaired, tacho.Arcs.Select(b => b.PreviewWinkel));
            Assert.False(tacho.IsDirty);

            tacho.RepairArcSequence(false);
            Assert.Equal(repaired, tacho.Arcs.Select(b => b.Winkel));
            Assert.True(tacho.IsDirty);
            Assert.False(tacho.IsAscendingArcSequenceBroken);
        }

        [Fact]
        public void SaveWritesTheRepairKeepsTheRestAndAddsTheAuthorOnce()
        {
            var cab = Read();
            cab.BrokenInstruments[0].RepairArcSequence(false);
            Assert.True(cab.IsDirty);
            cab.AddMyAuthorEntry();
            cab.Save(cab.Path);
            Assert.False(cab.IsDirty);
            cab.AddMyAuthorEntry();
            cab.Save(cab.Path);

            var saved = XDocument.Load(cab.Path).Root;
            Assert.Equal(new[] { "Info", "Fuehrerstand" }, saved.Elements().Select(e => e.Name.LocalName));
            var authors = saved.Element("Info").Elements("AutorEintrag").ToList();
            Assert.Equal(2, authors.Count);
            Assert.Equal("7", (string)authors[0].Attribute("AutorID"));
            Assert.False(string.IsNullOrEmpty((string)authors[1].Attribute("AutorName")));

            var gauges = saved.Descendants("Zeigerinstrument").ToList();
            // Uhr's last two arcs got one turn each, -3 and -2 plus 2π; the comparer allows for
            // float rounding in the written text.
            Assert.Equal(new[] { 2f, 3f, Turn - 3f, Turn - 2f }, gauges[0].Elements("Bogen").Select(b => (float)b.Attribute("Winkel")), new FloatComparer());
            Assert.Equal(new[] { "0", "30", "45", "60" }, gauges[0].Elements("Bogen").Select(b => (string)b.Attribute("Wert") ?? "0"));
            Assert.Equal("uhr.ls3", (string)gauges[0].Element("Datei").Attribute("Dateiname"));
            Assert.Equal("FF000000", (string)gauges[0].Attribute("Farbe"));
            Assert.Equal(new[] { "0.5", "0.4", "0.6", "0.3" }, gauges[1].Elements("Bogen").Select(b => (string)b.Attribute("Winkel")));
            // The bare arc stays bare, its angle being 0 with no Winkel read, and Winkel now
            // precedes Wert because known attributes are written first.
            Assert.Equal("<Zeigerinstrument Name=\"Manometer\"><Bogen /><Bogen Winkel=\"1.25\" Wert=\"10\" /></Zeigerinstrument>", gauges[2].ToString(SaveOptions.DisableFormatting));
            Assert.Equal("cab.png", (string)saved.Element("Fuehrerstand").Attribute("Bild"));
            Assert.Equal("tick.wav", (string)saved.Descendants("Sound").Single().Element("Datei").Attribute("Dateiname"));
        }

        class FloatComparer : System.Collections.Generic.IEqualityComparer<float>
        {
            public bool Equals(float a, float b) => Math.Abs(a - b) < 1e-5;
            public int GetHashCode(float f) => 0;
        }
    }
}
