/*
 * Defines an enum of explicitly numbered kinds, running without gaps from 0 to 22.
 */
namespace ZusiKlassenLib
{
	public enum TypLs3
	{
		/// <summary>
		/// Zero is the default for an unassigned field of this type, so such values read as None.
		/// </summary>
		None = 0,
		Grundplatte = 1,
		Bahndamm = 2,
		Stuetzmauer = 3,
		Gleisbett = 4,
		Schulter = 5,
		Randweg = 6,
		Gleiszwischenraum = 7,
		Schiene = 8,
		Radlenker = 9,
		Bahnsteig = 10,
		Strasse = 11,
		Wasser = 12,
		Tunnel = 13,
		Fahrleitung = 14,
		Wald = 15,
		Dummy = 16,	// muss zwischen wald und objekten sein
		Spitzenlicht_vorne = 17,
		Schlusslicht_vorne = 18,
		Spitzenlicht_hinten = 19,
		Schlusslicht_hinten = 20,
		Schiene_2D = 21,
		Radlenker_2D = 22
	}
}
