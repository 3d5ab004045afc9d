using System;

namespace ZusiKlassenLib.Vehicle
{
	/// <summary>
	/// Category and traction of a vehicle; the German and English names of one category are one flag
	/// </summary>
	[Flags]
	public enum VehicleKind
	{
		None = 0,
		Locomotive = 1,
		Lok = Locomotive,
		Railcar = 2,
		Triebfahrzeug = Railcar,
		Coach = 4,
		Personenwagen = Coach,
		Freight = 8,
		/// <summary>
		/// The four category flags
		/// </summary>
		MASK_Lokomotive = Locomotive | Railcar | Coach | Freight,
		/// <summary>
		/// Traction, with Lok or Triebfahrzeug
		/// </summary>
		Elektrolok = 16,
		Diesellok = 32
	}
}
