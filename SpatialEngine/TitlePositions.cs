using System;

namespace SpatialEngine
{
	/// <summary>Where a pie graph's title sits around its pie, clockwise from the top left; None (negative) for no title.</summary>
	public class TitlePositions
	{
		public enum TitlePositionsEnum { None = -1, TopLeft = 0, Top, TopRight, Right, BottomRight, Bottom, BottomLeft, Left }
	}
}
