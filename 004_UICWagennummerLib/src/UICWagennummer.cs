/*
 * Builds and formats a UIC wagon number from four WPF dependency properties: a two-digit exchange
 * code, a country code, a four-digit type code and a three-digit ordinal number. Coercion
 * callbacks wrap the three numeric values into their field widths, and any changed value among the
 * four triggers CalcCheckDigit, which recomputes the check digit and refreshes the read-only Text
 * in the current TextFormat. The vehicle-variant constructor fills these properties from a
 * Fahrzeug's country and kind, deriving coach type codes from the letters of the variant's BR
 * string via GattungsLeser.
 */
using System;
using System.Diagnostics;
using System.Windows;
using log4net;
using BrileLia.Utilities;
using UICWagennummerLib.InternalUtils;
using ZusiKlassenLib.Vehicle;
using static System.FormattableString;

namespace UICWagennummerLib
{
   public class UICWagennummer : DependencyObject
   {
      /// <summary>
      /// Only CalcCheckDigit writes this; it always holds 0 to 9.
      /// </summary>
      private int _checkDigit;
      private static readonly ILog _log = LogManager.GetLogger(typeof(UICWagennummer));
      /// <summary>
      /// Property-changed callbacks fire only when a value differs from its current one, so the
      /// check digit and Text are computed here explicitly for the defaults 00, 00, 0000, 001.
      /// </summary>
      public UICWagennummer()
      {
         CalcCheckDigit();
      }

      /// <summary>
      /// Checks that the variant has a non-empty BR and belongs to a Fahrzeug before reading that
      /// parent's country and kind; each later property assignment re-runs CalcCheckDigit when it
      /// changes a value.
      /// </summary>
      public UICWagennummer(FahrzeugVariante variante)
      {
         if (variante == null) throw new ArgumentNullException("variante");
         if (!(variante.Parent is Fahrzeug))
            throw new InvalidOperationException("Die Fahrzeugvariante muss ein Element eines Fahrzeugs sein.");
         if (string.IsNullOrEmpty(variante.BR))
            throw new InvalidOperationException(Invariant($"Die Baureihenbezeichnung '{variante.BR}' ist ungültig."));
         var fahrzeug = (Fahrzeug) variante.Parent;
         CountryCode = UICWagennummer.Parse(fahrzeug.Country);
         // Masking keeps only the four category flags, so a case matches only when exactly one is
         // set; none, or a combination such as Locomotive with Railcar, falls to the freight
         // branch.
         switch (fahrzeug.Kind & (VehicleKind.Freight | VehicleKind.Coach | VehicleKind.Locomotive | VehicleKind.Railcar))
         {
            case VehicleKind.Locomotive:
               ConstructLocomotiveNumber(variante);
               OrdinalNumber = (uint)(Randomizer.Next(99) + 1);
               break;
            case VehicleKind.Railcar:
               ConstructRailcarNumber(variante);
               OrdinalNumber = (uint)(Randomizer.Next(199) + 1);
               break;
            case VehicleKind.Coach:
               ConstructCoachNumber(variante);
               OrdinalNumber = (uint)(Randomizer.Next(199) + 1);
               break;
            default:
               ConstructFreightCarNumber(variante);
               OrdinalNumber = (uint)(Randomizer.Next(100, 399) + 1);
               break;
         }
      }

      public static readonly DependencyProperty CountryCodeProperty =
         DependencyProperty.Register(
            "CountryCode", typeof(UICCountryCode), typeof(UICWagennummer),
            new PropertyMetadata(UICCountryCode.Unbekannt, (d, e) => (d as UICWagennummer)?.CalcCheckDigit()));

      /// <summary>
      /// CoerceExchangeCode runs before the change callback, so a value like 150 is stored as 50.
      /// </summary>
      public static readonly DependencyProperty ExchangeCodeProperty =
         DependencyProperty.Register(
            "ExchangeCode", typeof(uint), typeof(UICWagennummer),
            new PropertyMetadata(0u, (d, e) => (d as UICWagennummer)?.CalcCheckDigit(), CoerceExchangeCode));

      public static readonly DependencyProperty OrdinalNumberProperty =
         DependencyProperty.Register(
            "OrdinalNumber", typeof(uint), typeof(UICWagennummer),
            new PropertyMetadata(1u, (d, e) => (d as UICWagennummer)?.CalcCheckDigit(), CoerceOrdinalNumber));

      /// <summary>
      /// Text is read-only to callers; only this class sets it through the private key, from
      /// CalcCheckDigit or a TextFormat change.
      /// </summary>
      private static readonly DependencyPropertyKey _textKey =
         DependencyProperty.RegisterReadOnly("Text", typeof(string), typeof(UICWagennummer), new PropertyMetadata(null));

      public static readonly DependencyProperty TextProperty = _textKey.DependencyProperty;

      public static readonly DependencyProperty TextFormatProperty =
         DependencyProperty.Register("TextFormat", typeof(string), typeof(UICWagennummer),
            new PropertyMetadata(null, OnTextFormatChanged));

      public static readonly DependencyProperty TypeCodeProperty =
         DependencyProperty.Register(
            "TypeCode", typeof(uint), typeof(UICWagennummer), new PropertyMetadata(0u, (d, e) => (d as UICWagennummer)?.CalcCheckDigit(), CoerceTypeCode));

      public UICCountryCode CountryCode
      {
         get { return (UICCountryCode)GetValue(CountryCodeProperty); }
         set { SetValue(CountryCodeProperty, value); }
      }

      public int CheckDigit => _checkDigit;

      public uint ExchangeCode
      {
         get { return (uint)GetValue(ExchangeCodeProperty); }
         set { SetValue(ExchangeCodeProperty, value); }
      }

      public uint OrdinalNumber
      {
         get { return (uint)GetValue(OrdinalNumberProperty); }
         set { SetValue(OrdinalNumberProperty, value); }
      }

      public string Text
      {
         get { return (string)GetValue(TextProperty); }
         private set { SetValue(_textKey, value); }
      }

      public string TextFormat
      {
         get { return (string)GetValue(TextFormatProperty); }
         set { SetValue(TextFormatProperty, value); }
      }

      public uint TypeCode
      {
         get { return (uint)GetValue(TypeCodeProperty); }
         set { SetValue(TypeCodeProperty, value); }
      }

      /// <summary>
      /// Matches only these exact, case-sensitive names; any other input, including null, logs a
      /// warning and yields Unbekannt, printed as 00.
      /// </summary>
      public static UICCountryCode Parse(string country)
      {
         if (country == "Danmark") return UICCountryCode.Daenemark;
         if (country == "Deutschland") return UICCountryCode.Deutschland;
         if (country == "Oesterreich") return UICCountryCode.Oesterreich;
         if (country == "Schweiz") return UICCountryCode.Schweiz;

         _log.Warn("Unbekanntes Herkunftsland '" + country + "'");
         return UICCountryCode.Unbekannt;
      }

      /// <summary>
      /// Sets exchange code 50 and derives TypeCode from BR: the leading letters choose a base
      /// code, then codes below 6000 get a further addition.
      /// </summary>
      private void ConstructCoachNumber(FahrzeugVariante variante)
      {
         ExchangeCode = 50;

         var type = -1;
         var droegerzug = false;

         var bauart = variante.BR;
         // A leading D or K is stripped only when more letters follow, and only D sets droegerzug;
         // e.g. 'DBpmz' is read as 'Bpmz' with droegerzug true.
         if (bauart.Length > 1 && (bauart[0] == 'D' || bauart[0] == 'K'))
         {
            bauart = variante.BR.Substring(1);
            droegerzug = variante.BR[0] == 'D';
         }

         var leser = new GattungsLeser(bauart);
         var ch = leser.Next();
         switch (ch)
         {
            case 'A': // 1. Klasse
               // The letter tests search the whole string including the first letter,
               // case-sensitively, and run in this order, so 'ABc' gives 4000 rather than 3000.
               if (leser.HatKennbuchstabe('c')) type = 4000;
               else if (leser.HatGattung('D')) type = 8100;
               else if (leser.HatGattung('R')) type = 8400;
               else type = leser.HatGattung('B') ? 3000 : 1000;
               break;
            case 'B': // 2. Klasse
               if (leser.HatKennbuchstabe('c')) type = 5000;
               else if (leser.HatGattung('D')) type = 8200;
               else if (leser.HatGattung('P')) type = 8700;
               else if (leser.HatGattung('R')) type = 8500;
               else type = 2000;
               break;
            case 'D': // Gepäckwagen
               type = 9000;
               break;
            case 'P': // Postwagen
               type = 0;
               break;
            case 'S': // Schlafwagen
               type = 8900;
               break;
            // W prefixes are read with further Next calls; e.g. 'WLAB' gives 6200, 'WLA' 6100
            // because Next then returns '\0', 'WLB' 7300, and any unmatched letter leaves type at
            // -1.
            case 'W':
               ch = leser.Next();
               switch (ch)
               {
                  case 'G': // Schlafwagen
                     type = 8900;
                     break;
                  case 'L': // Liegewagen
                     ch = leser.Next();
                     switch (ch)
                     {
                        case 'A':
                           type = leser.Next() == 'B' ? 6200 : 6100;
                           break;
                        case 'B':
                           type = 7300;
                           break;
                     }
                     break;
                  case 'R': // Restaurantwagen
                     type = 8800;
                     break;
               }
               break;
            case 'Z': // Steuerwagen
               type = 9600;
               break;
         }

         // Unknown designations are logged and then handled like base code 0, so they still
         // receive the addition below.
         if (type == -1)
         {
            _log.Debug("Unbekannte Bauart '" + variante.BR + "'");
            type = 0;
         }

         // Only base codes below 6000 are extended: by 600 with droegerzug, otherwise by 200 plus
         // a speed step when Grunddaten exists; e.g. 'Bimz' with MaxSpeed 200/3.6 gives 2000 + 200
         // + 90 = 2290.
         if (type < 6000)
         {
            if (droegerzug) type += 600;
            else
            {
               type += 200;
               var grunddaten = variante.Grunddaten;
               if (grunddaten != null)
               {
                  // Limits are 120, 140 and 160 divided by 3.6; a value exactly on a limit takes
                  // the lower step.
                  if (grunddaten.MaxSpeed <= 120 / 3.6) type += 0;
                  else if (grunddaten.MaxSpeed <= 140 / 3.6) type += 30;
                  else if (grunddaten.MaxSpeed <= 160 / 3.6) type += 70;
                  else type += 90;
               }
            }
         }
         TypeCode = (uint)type;
      }

      private void ConstructFreightCarNumber(FahrzeugVariante variante)
      {
      }

      private void ConstructLocomotiveNumber(FahrzeugVariante variante)
      {
         ExchangeCode = 90;
      }

      private void ConstructRailcarNumber(FahrzeugVariante variante)
      {
      }

      public override string ToString()
      {
         return ToString(null);
      }

      /// <summary>
      /// Null, empty and 'L' give the compact form, e.g. '50 80 2270 123-1'; 'F' splits off the
      /// last type digit as '50 80 227 0 123-1', 'C' splits the type into pairs as '50 80 22-70
      /// 123-1', and any other format gives an empty string.
      /// </summary>
      public string ToString(string format)
      {
         if (string.IsNullOrEmpty(format) || format == "L")
            return Invariant(
               $"{ExchangeCode:D2} {(short)CountryCode:D2} {TypeCode:D4} {OrdinalNumber:D3}-{_checkDigit}");
         if (format == "F")
            return Invariant(
               $"{ExchangeCode:D2} {(short)CountryCode:D2} {TypeCode/10:D3} {TypeCode%10} {OrdinalNumber:D3}-{_checkDigit}");
         if (format == "C")
            return Invariant(
               $"{ExchangeCode:D2} {(short)CountryCode:D2} {TypeCode / 100:D2}-{TypeCode % 100:D2} {OrdinalNumber:D3}-{_checkDigit}");
         return string.Empty;
      }

      /// <summary>
      /// The coercions and two-digit country values keep the digit string at exactly 11 characters;
      /// digits at even positions are doubled, each product's digit sum is added, and the check
      /// digit is the distance to the next multiple of ten. For 50 80 2270 123 the sum is 29,
      /// rounded up to 30, so the check digit is 1.
      /// </summary>
      private void CalcCheckDigit()
      {
         var digits = Invariant($"{ExchangeCode:D2}{(short)CountryCode:D2}{TypeCode:D4}{OrdinalNumber:D3}");
         var sum = 0;
         for (var i = 0; i < 11; i++)
         {
            var n = digits[i] - '0';
            if ((i & 1) == 0)
            {
               n *= 2;
               // A doubled digit is at most 18, so adding 1 and keeping n % 10 gives its digit
               // sum; e.g. 8 doubled is 16, counted as 1 + 6.
               if (n >= 10) {
                  sum++;
                  n %= 10;
               }
            }
            sum += n;
         }
         // Integer division rounds up to a multiple of ten; a sum already divisible by ten gives
         // check digit 0.
         var roundedSum = (sum + 9) / 10 * 10;
         _checkDigit = roundedSum - sum;

         // Text is refreshed here because every change to the four number fields passes through
         // this method.
         Text = ToString(TextFormat);
      }

      private static object CoerceExchangeCode(DependencyObject d, object baseValue)
      {
         return (d as UICWagennummer)?.CoerceExchangeCode((uint)baseValue);
      }

      private uint CoerceExchangeCode(uint value)
      {
         // Keeps at most two digits, matching the D2 exchange field.
         return value % 100;
      }

      private static object CoerceOrdinalNumber(DependencyObject d, object baseValue)
      {
         return (d as UICWagennummer)?.CoerceOrdinalNumber((uint)baseValue);
      }

      /// <summary>
      /// Keeps the last three digits for the D3 field, e.g. 1234 becomes 234.
      /// </summary>
      private uint CoerceOrdinalNumber(uint value)
      {
         return value % 1000;
      }

      private static object CoerceTypeCode(DependencyObject d, object baseValue)
      {
         return (d as UICWagennummer)?.CoerceTypeCode((uint)baseValue);
      }

      private uint CoerceTypeCode(uint value)
      {
         // Keeps four digits so the D4 type field never widens.
         return value % 10_000;
      }

      private static void OnTextFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         (d as UICWagennummer)?.OnTextFormatChanged((string)e.NewValue);
      }

      /// <summary>
      /// A format change leaves the check digit untouched, so only Text is re-rendered.
      /// </summary>
      private void OnTextFormatChanged(string value)
      {
         Text = ToString(value);
      }
   }

   /// <summary>
   /// Values are printed with D2 and feed the check digit, so each must stay within 0 to 99.
   /// </summary>
   public enum UICCountryCode : short
   {
      Unbekannt = 0,
      DDR = 50,
      Polen = 51,
      Deutschland = 80,
      Oesterreich = 81,
      Luxemburg = 82,
      Italien = 83,
      Niederlande = 84,
      Schweiz = 85,
      Daenemark = 86,
      Frankreich = 87
   }
}
