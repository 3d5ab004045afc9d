/*
 * Holds the application state behind the window in one lazily created DependencyObject: the
 * allowed range for random ordinal numbers, the vehicle kind, the variant list and the
 * UICWagennummer being assembled. A dropped vehicle file is parsed on a worker thread. Back on the
 * caller's context, its kind, country and loco flags fill the number's country and exchange codes,
 * and its variants replace the list. Selecting a variant then derives the type code and ordinal
 * number from its BR and description. Property-changed callbacks keep the minimum from rising
 * above the maximum and turn the two button flags into one-shot resets.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using BrileLia;
using BrileLia.Utilities;
using UICWagennummerLib;
using ZusiKlassenLib.Common;
using ZusiKlassenLib.Vehicle;

namespace UICNummerGenerator.Data
{
    /// <summary>
    /// The three categories a loaded vehicle is sorted into; EvaluateFileAsync picks one from the
    /// file's kind bits, and only Loco gets a nonzero exchange code.
    /// </summary>
    public enum VehicleKindType
    {
        Loco,
        Freight,
        Coach
    }

    public class DataManager : DependencyObject
    {
        private static DataManager _instance = null;

        /// <summary>
        /// Lower bound for SetRandomOrdinalNumber, starting at 1; the coerce callback keeps it
        /// within 1..999 and the change callback raises the maximum when needed.
        /// </summary>
        public static readonly DependencyProperty OrdinalNumberMinProperty = DependencyProperty.Register("OrdinalNumberMin",
                                                                                                         typeof(uint),
                                                                                                         typeof(DataManager),
                                                                                                         new PropertyMetadata(1U, OnOrdinalNumberMinChanged,
                                                                                                                              CoerceOrdinalNumber));

        /// <summary>
        /// Upper bound, starting at 999 and coerced the same way; lowering it below the minimum
        /// drags the minimum down with it.
        /// </summary>
        public static readonly DependencyProperty OrdinalNumberMaxProperty = DependencyProperty.Register("OrdinalNumberMax",
                                                                                                         typeof(uint),
                                                                                                         typeof(DataManager),
                                                                                                         new PropertyMetadata(999U, OnOrdinalNumberMaxChanged,
                                                                                                                              CoerceOrdinalNumber));

        public static readonly DependencyProperty VehicleKindProperty = DependencyProperty.Register("VehicleKind",
                                                                                                    typeof(VehicleKindType),
                                                                                                    typeof(DataManager),
                                                                                                    new PropertyMetadata(VehicleKindType.Loco, OnVehicleKindChanged));

        /// <summary>
        /// Works as a one-shot trigger: writing true resets OrdinalNumberMax to 999, and the
        /// callback immediately sets the flag back to false.
        /// </summary>
        public static readonly DependencyProperty IsButtonDownOrdMaxProperty = DependencyProperty.Register("IsButtonDownOrdMax",
                                                                                                         typeof(bool),
                                                                                                         typeof(DataManager),
                                                                                                         new PropertyMetadata(false, OnIsButtonDownOrdMaxChanged));

        /// <summary>
        /// Same one-shot pattern as IsButtonDownOrdMax, but it resets OrdinalNumberMin to 1.
        /// </summary>
        public static readonly DependencyProperty IsButtonDownOrdMinProperty = DependencyProperty.Register("IsButtonDownOrdMin",
                                                                                                         typeof(bool),
                                                                                                         typeof(DataManager),
                                                                                                         new PropertyMetadata(false, OnIsButtonDownOrdMinChanged));

        /// <summary>
        /// Index into Variants, with -1 meaning nothing is selected; a valid index rewrites the
        /// type code and ordinal number of Wagennummer.
        /// </summary>
        public static readonly DependencyProperty SelectedVariantProperty = DependencyProperty.Register("SelectedVariant",
                                                                                                typeof(int),
                                                                                                typeof(DataManager),
                                                                                                new PropertyMetadata(-1, OnSelectedVariantChanged));

        /// <summary>
        /// Registered read-only so that only DataManager can set the vehicle name; outside code
        /// reads it through VehicleNameProperty.
        /// </summary>
        private static readonly DependencyPropertyKey _vehicleNameKey = DependencyProperty.RegisterReadOnly("VehicleName",
                                                                                                            typeof(string),
                                                                                                            typeof(DataManager),
                                                                                                            new PropertyMetadata(null));
        public static readonly DependencyProperty VehicleNameProperty = _vehicleNameKey.DependencyProperty;

        /// <summary>
        /// The same instance is cleared and refilled on each finished evaluation, so its
        /// collection-changed events reach anything bound to Variants.
        /// </summary>
        private readonly ObservableCollection<FahrzeugVariante> _variants = new ObservableCollection<FahrzeugVariante>();

        /// <summary>
        /// The number under construction: file evaluation sets its country and exchange codes,
        /// variant selection sets its type code and ordinal number, and the random command sets its
        /// ordinal number.
        /// </summary>
        private readonly UICWagennummer _wagenNummer = new UICWagennummer();

        /// <summary>
        /// Counts the files started; only the result of the last one is shown.
        /// </summary>
        private int _evaluation;

        /// <summary>
        /// Private, so Instance is the only way to obtain an object.
        /// </summary>
        private DataManager()
        {
        }

        public uint OrdinalNumberMin
        {
            get => (uint)GetValue(OrdinalNumberMinProperty);
            set => SetValue(OrdinalNumberMinProperty, value);
        }

        public uint OrdinalNumberMax
        {
            get => (uint)GetValue(OrdinalNumberMaxProperty);
            set => SetValue(OrdinalNumberMaxProperty, value);
        }

        public VehicleKindType VehicleKind
        {
            get => (VehicleKindType)GetValue(VehicleKindProperty);
            set => SetValue(VehicleKindProperty, value);
        }

        public bool IsButtonDownOrdMax {
            get => (bool)GetValue(IsButtonDownOrdMaxProperty);
            set => SetValue(IsButtonDownOrdMaxProperty, value); }

        public bool IsButtonDownOrdMin {
            get => (bool)GetValue(IsButtonDownOrdMinProperty);
            set => SetValue(IsButtonDownOrdMinProperty, value);
        }

        public int SelectedVariant {
            get => (int)GetValue(SelectedVariantProperty);
            set => SetValue(SelectedVariantProperty, value); }

        public string VehicleName {
            get => (string)GetValue(VehicleNameProperty);
            private set => SetValue(_vehicleNameKey, value); }

        public ObservableCollection<FahrzeugVariante> Variants => _variants;

        public UICWagennummer Wagennummer => _wagenNummer;

        public static DataManager Instance
        {
            get
            {
                // Created on first access and reused afterwards; the window's commands and its
                // drop handler all go through this one object.
                if (_instance == null) { _instance = new DataManager(); }
                return _instance;
            }
        }

        public void CopyUICNumber2Clipboard()
        {
            // Clears the clipboard first, then stores the number's ToString text as plain text.
            Clipboard.Clear();
            Clipboard.SetData(DataFormats.Text, _wagenNummer.ToString());
        }

        public void EvaluateFile(string filename)
        {
            // Starts the async evaluation without awaiting it, so the call returns at once and the
            // result arrives later through the properties.
            EvaluateFileAsync(filename);
        }

        /// <summary>
        /// Both bounds are coerced into 1..999, so the int casts cannot overflow and Max + 1 is at
        /// most 1000; with Min 100 and Max 105, the arguments are 100 and 106.
        /// </summary>
        public void SetRandomOrdinalNumber() => _wagenNummer.OrdinalNumber = (uint)Randomizer.Next((int)OrdinalNumberMin, (int)OrdinalNumberMax + 1);

        // Callbacks for min max ordinal numbers
        private static object CoerceOrdinalNumber(DependencyObject d, object baseValue)
        {
            // Forwards to the instance method, because PropertyMetadata takes the static form.
            return (d as DataManager)?.CoerceOrdinalNumber((uint)baseValue);
        }
        /// <summary>
        /// Clamps both bounds to the three-digit ordinal numbers 1..999, so a value of 0 becomes 1
        /// and 5000 becomes 999.
        /// </summary>
        private uint CoerceOrdinalNumber(uint baseValue) => Math.Min(Math.Max(1U, baseValue), 999U);

        private static void OnOrdinalNumberMinChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DataManager)?.OnOrdinalNumberMinChanged((uint)e.NewValue);
        }

        private void OnOrdinalNumberMinChanged(uint value)
        {
            // Raising the minimum above the maximum pushes the maximum up: with Max 300, setting
            // Min to 500 sets Max to 500. The resulting Max callback then finds Min equal rather
            // than greater, so the two callbacks stop there instead of calling each other.
            if (OrdinalNumberMax < value) OrdinalNumberMax = value;
        }

        private static void OnOrdinalNumberMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DataManager)?.OnOrdinalNumberMaxChanged((uint)e.NewValue);
        }

        private void OnOrdinalNumberMaxChanged(uint value)
        {
            // Mirror of the minimum rule: lowering Max to 50 while Min is 200 sets Min to 50.
            if (OrdinalNumberMin > value) OrdinalNumberMin = value;
        }

        private static void OnVehicleKindChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DataManager)?.OnVehicleKindChanged((VehicleKindType)e.NewValue);
        }

        private void OnVehicleKindChanged(VehicleKindType value)
        {
        }

        private static void OnIsButtonDownOrdMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DataManager)?.OnIsButtonDownOrdMaxChanged((bool)e.NewValue);
        }

        private void OnIsButtonDownOrdMaxChanged(bool value)
        {
            if(value)
            {
                OrdinalNumberMax = 999U;
                // Resetting the flag re-enters this callback with false, which does nothing, so
                // the flag can be set to true again.
                IsButtonDownOrdMax = false;
            }
        }

        private static void OnIsButtonDownOrdMinChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DataManager)?.OnIsButtonDownOrdMinChanged((bool)e.NewValue);
        }

        private void OnIsButtonDownOrdMinChanged(bool value)
        {
            if (value)
            {
                OrdinalNumberMin = 1U;
                IsButtonDownOrdMin = false;
            }
        }

        private static void OnSelectedVariantChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DataManager)?.OnSelectedVariantChanged((int)e.NewValue);
        }

        private void OnSelectedVariantChanged(int value)
        {
            // Out-of-range indices, including the -1 used while the list is rebuilt, leave
            // Wagennummer unchanged.
            if (value >= 0 && value < _variants.Count)
            {
                // The ordinal falls back to 1 whenever no three-digit number is found below.
                uint number = 1U;
                FahrzeugVariante variante = _variants[value];
                string br = variante.BR;
                if (!String.IsNullOrEmpty(br))
                {
                    // A BR that does not start with a digit is passed through
                    // PathHelper.StripPrefix with "BR" and trimmed before parsing.
                    if (!Char.IsDigit(br[0]))
                    {
                        br = PathHelper.StripPrefix(br, "BR").Trim();
                    }
                    // If the text does not parse as a number, TypeCode keeps its previous value
                    // and the ordinal becomes 1.
                    if(!String.IsNullOrEmpty(br) && UInt32.TryParse(br, out uint brU))
                    { 
                        _wagenNummer.TypeCode = brU;

                        // Looks for the type code followed by whitespace and exactly three digits;
                        // with type code 143 and a description containing "143 250", the ordinal
                        // becomes 250.
                        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(String.Format(@"{0}\s(?<ord>[0-9]{{3}})", brU));
                        System.Text.RegularExpressions.Match m = regex.Match(variante.Beschreibung);
                        if(m.Success)
                        {
                            // The named group is the only capture group, so it is group 1.
                            UInt32.TryParse(m.Groups[1].Value, out number);
                        }
                    }
                }
                _wagenNummer.OrdinalNumber = number;
            }
        }

        private async void EvaluateFileAsync(string filename)
        {
            int evaluation = ++_evaluation;
            // Parsing runs on the thread pool. The code after the await resumes on the calling
            // context, which for a drop is the UI thread, where the dependency properties are set.
            Fahrzeug vehicle = await Task.Run(() => {
                try
                {
                    FahrzeugDatei fileObj = new FahrzeugDatei(filename);
                    fileObj.Parse(true);
                    return fileObj.Root;
                }
                catch (Exception exc)
                {
                    // Any parse failure is only logged and turns into null, which clears
                    // VehicleName and the variants below.
                    Debug.WriteLine(exc.Message);
                }
                return null;
            });
            // A file dropped later has taken over; its result is the one to show.
            if (evaluation != _evaluation)
                return;
            if(vehicle != null)
            {
                VehicleName = vehicle.Name;

                // Only the bits under MASK_Lokomotive decide the kind: Lok and Triebfahrzeug
                // become Loco, Personenwagen becomes Coach, and anything else becomes Freight.
                switch (vehicle.Kind & ZusiKlassenLib.Vehicle.VehicleKind.MASK_Lokomotive)
                {
                    case ZusiKlassenLib.Vehicle.VehicleKind.Lok:
                    case ZusiKlassenLib.Vehicle.VehicleKind.Triebfahrzeug:
                        VehicleKind = VehicleKindType.Loco;
                        break;
                    case ZusiKlassenLib.Vehicle.VehicleKind.Personenwagen:
                        VehicleKind = VehicleKindType.Coach;
                        break;
                    default:
                        VehicleKind = VehicleKindType.Freight;
                        break;
                }

                _wagenNummer.CountryCode = UICWagennummer.Parse(vehicle.Country);

                if(VehicleKind == VehicleKindType.Loco)
                {
                    // Electric is checked before diesel, so a vehicle with both flags counts as
                    // electric; with neither flag, the code is 90.
                    bool isElectric = vehicle.Kind.HasFlag(ZusiKlassenLib.Vehicle.VehicleKind.Elektrolok);
                    bool isDiesel = vehicle.Kind.HasFlag(ZusiKlassenLib.Vehicle.VehicleKind.Diesellok);
                    // A vehicle with the Lok flag gets 91 or 92; any other loco-class vehicle gets
                    // 94 or 95.
                    if (vehicle.Kind.HasFlag(ZusiKlassenLib.Vehicle.VehicleKind.Lok))
                    {
                        _wagenNummer.ExchangeCode = isElectric ? 91U : isDiesel ? 92U : 90U;
                    }
                    else
                    {
                        _wagenNummer.ExchangeCode = isElectric ? 94U : isDiesel ? 95U : 90U;
                    }
                }
                else
                {
                    // Coaches and freight wagons get 0, which replaces any exchange code left from
                    // the previous file.
                    _wagenNummer.ExchangeCode = 0U;
                }

                // Setting -1 before refilling matters because property callbacks only fire on a
                // change. If the old selection was already 0, setting 0 afterwards would otherwise
                // not recompute the number for the new first variant.
                SelectedVariant = -1;
                _variants.Clear();
                vehicle.Varianten.ForEach((fv) => _variants.Add(fv));
                if(_variants.Count > 0)
                {
                    // Selecting the first variant derives the type code and ordinal from it; an
                    // empty variant list leaves the selection at -1.
                    SelectedVariant = 0;
                }
            }
            else
            {
                // A file that failed to parse clears the name and the list, while the codes in
                // Wagennummer keep their previous values.
                VehicleName = null;
                SelectedVariant = -1;
                _variants.Clear();
            }
        }
    }
}
