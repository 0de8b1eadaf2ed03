/*
 * Names the three kinds of landscape a project can hold: picture, data and point.
 */
using System;

namespace SpatialEngine
{
	public class LandscapeTypes
	{
		public enum LandscapeTypesEnum { Picture, Data, Point }
	}
}
