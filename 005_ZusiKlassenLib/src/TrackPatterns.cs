namespace ZusiKlassenLib
{
    /// <summary>
    /// Grundstellung einer Weiche, relevant bei Kombinationsstellwerken (KSW)
    /// </summary>
    public enum HandweichenGrundstellung
    {
        /// <summary>
        /// Value 0 is not one of the named positions; it is what a field of this enum holds when no
        /// position was assigned.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Kopfstelle
        /// </summary>
        None = 1,
        /// <summary>
        /// Weiße Rechtsweiche
        /// </summary>
        RightWhite = 2,
        /// <summary>
        /// Weiße Linksweiche
        /// </summary>
        LeftWhite = 3,
        /// <summary>
        /// Gelbe Rechtsweiche
        /// </summary>
        RightYellow = 4,
        /// <summary>
        /// Gelbe Linksweiche
        /// </summary>
        LeftYellow = 5
    }

    /// <summary>
    /// Handweichenbauart
    /// </summary>
    public enum HandweichenBauart
    {
        /// <summary>
        /// Zero marks an unset type, so a default-initialised field never reads as a real switch.
        /// </summary>
        Undefined = 0,
        HandRechts = 1,
        HandLinks = 2,
        EOWRechts = 3,
        EOWLinks = 4,
        HandDKWLinks = 5,
        HandDKWRechts = 6,
        EOWDKWLinks = 7,
        EOWDKWRechts = 8,
        /// <summary>
        /// Track locks sit between the plain switches and the contact kinds, with the manual
        /// variant one below the EOW variant.
        /// </summary>
        HandGleissperre = 9,
        EOWGleissperre = 10,
        /// <summary>
        /// Herzstückschalter
        /// </summary>
        HET = 11,
        /// <summary>
        /// Umstellbarer Herzstückpolarisierungstrennschalter
        /// </summary>
        UT = 12,
        /// <summary>
        /// Zwangsläufiger Gleisschalter
        /// </summary>
        ZLB = 13
    }
}
