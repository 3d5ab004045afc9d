/*
 * Writes small vehicle XML files into new test folders, parses them with FahrzeugDatei and checks
 * the resulting model. The checks cover name and country, the kind flags, the variants with their
 * parent links, and what the Parse flag changes. They also check that a cab file or an unknown
 * vehicle type makes Parse throw, and that a variant's series name decides the UIC wagon number
 * type code.
 */
using System.IO;
using System.Linq;
using UICWagennummerLib;
using Xunit;
using ZusiKlassenLib.Vehicle;

namespace Zusi.Tests
{
    public class VehicleFileTests
    {
        /// <summary>
        /// The other tests derive their files from this text with string Replace, so the substrings
        /// "Lok, Elektrolok", BR="BR 101" and BR="101" must stay exactly as written.
        /// </summary>
        const string Vehicle = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Zusi>
  <Info DateiTyp=""Fahrzeug"" />
  <Fahrzeug Name=""Baureihe 101"" Land=""Deutschland"" Fahrzeugtyp=""Lok, Elektrolok"">
    <FahrzeugVariante BR=""BR 101"" Beschreibung=""101 042 Werbelok""><Grunddaten vMax=""61.111"" /></FahrzeugVariante>
    <FahrzeugVariante BR=""101"" Beschreibung=""101 109"" />
  </Fahrzeug>
</Zusi>";

        [Fact]
        public void ReadsTheVehicleWithItsVariants()
        {
            var file = new FahrzeugDatei(TestFiles.Write(TestFiles.NewFolder(), "101.fzg", Vehicle));
            file.Parse(true);
            var vehicle = file.Root;

            Assert.Equal("Baureihe 101", vehicle.Name);
            Assert.Equal("Deutschland", vehicle.Country);
            // Kind is a flags value; "Lok, Elektrolok" becomes two flags, and masking with
            // MASK_Lokomotive leaves only the locomotive part for the comparison.
            Assert.Equal(VehicleKind.Lok, vehicle.Kind & VehicleKind.MASK_Lokomotive);
            Assert.True(vehicle.Kind.HasFlag(VehicleKind.Elektrolok));
            Assert.False(vehicle.Kind.HasFlag(VehicleKind.Diesellok));
            Assert.Equal(new[] { "BR 101", "101" }, vehicle.Varianten.Select(v => v.BR));
            Assert.Equal(new[] { "101 042 Werbelok", "101 109" }, vehicle.Varianten.Select(v => v.Beschreibung));
            Assert.Equal(61.111f, vehicle.Varianten[0].Grunddaten.MaxSpeed);
            // The second variant has no Grunddaten element, so the property stays null rather than
            // holding default values.
            Assert.Null(vehicle.Varianten[1].Grunddaten);
            Assert.All(vehicle.Varianten, v => Assert.Same(vehicle, v.Parent));

            // Parsing the same file again with false leaves Varianten empty, so the flag decides
            // whether variants are read at all.
            file.Parse(false);
            Assert.Empty(file.Root.Varianten);
        }

        [Fact]
        public void ParseThrowsForAFileThatIsNoVehicleFile()
        {
            var folder = TestFiles.NewFolder();
            var cab = new FahrzeugDatei(TestFiles.Write(folder, "cab.ftd", TestFiles.Cab));
            Assert.Throws<InvalidDataException>(() => cab.Parse(true));
            var unknownKind = new FahrzeugDatei(TestFiles.Write(folder, "x.fzg", Vehicle.Replace("Lok, Elektrolok", "Rakete")));
            // An unknown vehicle type such as "Rakete" may surface as ArgumentException or any
            // subclass, hence ThrowsAny.
            Assert.ThrowsAny<System.ArgumentException>(() => unknownKind.Parse(true));
        }

        [Fact]
        public void ACoachWithALeadingDIsADroegerzug()
        {
            var file = new FahrzeugDatei(TestFiles.Write(TestFiles.NewFolder(), "coach.fzg", Vehicle
                .Replace("Lok, Elektrolok", "Personenwagen").Replace("BR=\"BR 101\"", "BR=\"DBx\"").Replace("BR=\"101\"", "BR=\"KBx\"")));
            file.Parse(true);

            // The variant named DBx yields type code 2600 and the one named KBx yields 2200, so
            // only the leading letter separates the two results.
            Assert.Equal(2600u, new UICWagennummer(file.Root.Varianten[0]).TypeCode);
            Assert.Equal(2200u, new UICWagennummer(file.Root.Varianten[1]).TypeCode);
        }
    }
}
