using System;
using UnityEngine;

namespace BuyerHighlight
{
	internal struct ContourSegment
	{
		public Vector2Int Start;
		public Vector2Int Direction;
		public int Length;
	}

	// How a stack of items stands with the law.
	[Flags]
	internal enum ItemMarks
	{
		None = 0,
		Wanted = 1 << 0,          // something a customer would pay for
		Contraband = 1 << 1,      // the goods themselves are regulated
		Stolen = 1 << 2,          // flagged as stolen
		HoldsWanted = 1 << 3,     // a container with a sellable item somewhere inside
		HoldsContraband = 1 << 4, // a container with contraband somewhere inside
		HoldsStolen = 1 << 5,     // a container holding stolen goods somewhere inside
	}

	internal enum RiskDisplay
	{
		/// <summary>
		/// As member 0, this is the value of an unset field.
		/// </summary>
		WhenInspectionPending,
		Always,
		Off
	}
}
