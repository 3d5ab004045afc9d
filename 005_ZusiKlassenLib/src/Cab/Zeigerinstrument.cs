using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZusiKlassenLib.Cab
{
	/// <summary>
	/// An analog gauge; its scale is a sequence of arcs, each a value and its needle angle
	/// </summary>
	public class Zeigerinstrument : ZusiObject
	{
		private const float FullTurn = (float)(2 * Math.PI);

		public Zeigerinstrument(XElement x) : base(x, new string[0], new string[0])
		{
			Arcs = x.Elements("Bogen").Select(b => new Bogen(b) { Parent = this }).ToList();
		}

		/// <summary>
		/// On: only a fall of the needle angle by more than half a turn counts as broken.
		/// Off: every fall counts.
		/// </summary>
		public static bool ExtendedCheck { get; set; }

		public string InstrumentName => (string)Element.Attribute("Name");

		public List<Bogen> Arcs { get; }

		/// <summary>
		/// True when an angle falls below the one before it, so the needle would turn back
		/// </summary>
		public bool IsAscendingArcSequenceBroken
		{
			get
			{
				for (int i = 1; i < Arcs.Count; i++)
					if (IsFall(Arcs[i - 1].Winkel, Arcs[i].Winkel))
						return true;
				return false;
			}
		}

		/// <summary>
		/// From each fall on, the following angles get one full turn more, so that they ascend
		/// </summary>
		/// <param name="preview">true: only fill the arcs' preview angles</param>
		public void RepairArcSequence(bool preview)
		{
			float turns = 0, previous = 0;
			for (int i = 0; i < Arcs.Count; i++)
			{
				float angle = Arcs[i].Winkel;
				if (i > 0 && IsFall(previous, angle))
					turns += FullTurn;
				previous = angle;
				if (preview)
					Arcs[i].PreviewWinkel = angle + turns;
				else
					Arcs[i].Winkel = angle + turns;
			}
			if (!preview)
				IsDirty = true;
		}

		private static bool IsFall(float before, float angle)
		{
			return ExtendedCheck ? before - angle > Math.PI : angle < before;
		}
	}
}
