/*
 * Writes Zusi test files into fresh temporary folders; the assembly attribute runs tests one at a
 * time, since they share static state such as ZusiDataPath and ExtendedCheck.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zusi.Tests
{
    /// <summary>
    /// Zusi files written by the tests into a folder of their own.
    /// </summary>
    static class TestFiles
    {
        /// <summary>
        /// Uhr wraps round from +pi to -pi, Tacho falls twice a little, Manometer ascends.
        /// </summary>
        public const string Cab = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Zusi>
  <Info DateiTyp=""Fuehrerstand"" Version=""A.1""><AutorEintrag AutorID=""7"" AutorName=""Erbauer"" /></Info>
  <Fuehrerstand Bild=""cab.png"">
    <Anzeigen>
      <Zeigerinstrument Name=""Uhr"" Farbe=""FF000000""><Datei Dateiname=""uhr.ls3"" /><Bogen Winkel=""2"" /><Bogen Wert=""30"" Winkel=""3"" /><Bogen Wert=""45"" Winkel=""-3"" /><Bogen Wert=""60"" Winkel=""-2"" /></Zeigerinstrument>
      <Zeigerinstrument Name=""Tacho""><Bogen Winkel=""0.5"" /><Bogen Wert=""10"" Winkel=""0.4"" /><Bogen Wert=""20"" Winkel=""0.6"" /><Bogen Wert=""30"" Winkel=""0.3"" /></Zeigerinstrument>
      <Zeigerinstrument Name=""Manometer""><Bogen /><Bogen Wert=""10"" Winkel=""1.25"" /></Zeigerinstrument>
    </Anzeigen>
    <Sound Loop=""1""><Datei Dateiname=""tick.wav"" /></Sound>
  </Fuehrerstand>
</Zusi>";

        /// <summary>
        /// A new GUID per call gives each test its own folder, so saved files and .org backups
        /// never meet.
        /// </summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "zusi-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Write(string folder, string name, string content)
        {
            var path = Path.Combine(folder, name);
            // Creates the subfolders a relative name like RollingStock/Deutschland/101/broken.ftd
            // needs before writing; the full path is returned.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Content is written as given, so tests can compare a backup with the constant text.
            File.WriteAllText(path, content);
            return path;
        }
    }
}
