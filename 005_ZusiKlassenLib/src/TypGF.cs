namespace ZusiKlassenLib
{
	/// <summary>
	/// Display type for geländeformenden Streckenbestandteilen
	/// </summary>
	public enum TypGF
	{
		/// <summary>
		/// 0 is the default value of the enum, so an unset TypGF reads as Ignore.
		/// </summary>
		Ignore = 0,
		/// <summary>Gelände- und OBD-"normal"</summary>
		Standard = 1,
		/// <summary>Gelände- und OBD-Tunnel</summary>
		Tunnel = 2,
		/// <summary>Tunnel-OBD + Oberbau- und Tunnelgewölbeobjekte</summary>
		Oberbau = 3,
		/// <summary>Selbsterklärend</summary>
		Waldrand = 4,
		Waldflaeche_GF = 5,
		Grundplatte_GF = 6,
		Hintergrund_GF = 7,
	};
}
