using System;

namespace BioLib
{
	/// <summary>
	/// The ways the individuals of a new population are placed over its bounds.
	/// </summary>
	public class SpatialSeedMethods
	{
		public enum SpatialSeedMethodsEnum { Random, RegularGrid }
	}
}
