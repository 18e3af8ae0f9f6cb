using System.Numerics;

namespace AEAssist.MeleePos
{
	/// <summary>
	///   Describes the visual brush for an Arena.
	/// </summary>
	public struct Brush
	{
		/// <summary>
		///   Line thickness. If zero or less, line will be filled solid.
		/// </summary>
		public float Thickness;

		/// <summary>
		///   RGBA color. Alpha and color should be between 0 .. 1.
		/// </summary>
		public Vector4 Color;

		#region constructors

		public Brush()
		{
			Thickness = 1f;
			// Components are given in 0..255 and divided by 255. Alpha 51 becomes 0.2, a
			// translucent green.
			Color = new Vector4(76, 175, 80, 51) / 255.0f;
		}
		#endregion

		/// <summary>
		///   Gets whether the brush has a fill color.
		/// </summary>
		public bool HasFill() => Thickness <= 0;

		/// <summary>
		///   Returns a copy of this brush with thickness 0.
		/// </summary>
		public Brush GetNoThicknessBrush()
		{
			// Same colour with zero thickness, so the shape is filled instead of stroked.
			return new Brush
			{
				Thickness = 0,
				Color = new Vector4(this.Color.X, this.Color.Y, this.Color.Z, this.Color.W)
			};
		}
	}
}
