using System;

namespace SpatialEngine
{
	/// <summary>
	/// How a layer is painted onto what lies below it: Normal paints over it, alpha blends it at
	/// partial opacity.
	/// </summary>
	public class BlendMethods
	{
		public enum BlendMethodsEnum { Normal, eBlendMethodAlpha }
	}
}
