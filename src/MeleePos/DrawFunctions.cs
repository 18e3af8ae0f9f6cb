using System.Numerics;
using Common;
using Common.Define;
using Common.Helper;
using Common.Helper.Extension;
using Dalamud.Game.ClientState.Objects.Types;

namespace AEAssist.MeleePos
{
	internal static class DrawFunctions
	{


		/// <summary>
		///   Draw an actor-centered angle
		/// </summary>
		/// <param name="actor">Center actor</param>
		/// <param name="radius">Cone curvature radius. 0 is a sharp triangle.</param>
		/// <param name="startRads">Start angle relative to direction the actor is facing.</param>
		/// <param name="endRads">End angle relative to direction the actor is facing (endRads > startRads).</param>
		/// <param name="brush">Brush to use in drawing the angle.</param>
		/// <param name="lines">Whether to draw lines</param>
		internal static void ActorConeXz(GameObject actor, float radius, float startRads, float endRads, Brush brush,
			bool lines = true)
		{

			// Both ends are offset by the actor's rotation so the cone turns with it.
			ConeXz(actor.Position, radius, startRads + actor.Rotation, endRads + actor.Rotation, brush, lines);
		}

		internal static void ActorLineXz(GameObject actor, float radius, float rotation, Brush brush)
		{
			ConvexShape shape = new ConvexShape(brush);
			shape.Point(actor.Position);
			shape.Point(MathHelper.RotateWorldPoint(actor.Position, rotation - actor.Rotation + Maths.Radians(90),
				actor.Position + new Vector3(radius, 0, 0)));
			shape.Done();
		}

		/// <summary>
		/// The tip lands at radius and the head base sits at radius × (1 − scale). For example,
		/// radius 10 and scale 0.2 give a base at 8 with sides 2 long.
		/// </summary>
		internal static void ActorArrowXz(GameObject actor, float radius, float angle, float scale, Brush brush)
		{
			float arrowAngle = angle + actor.Rotation;

			//position of arrowhead
			float arrowBaseRadius = radius * (1 - scale);
			Vector3 arrowPos = actor.Position + new Vector3(arrowBaseRadius * (float)Math.Sin(arrowAngle), 0,
				arrowBaseRadius * (float)Math.Cos(arrowAngle));

			//side lengths of arrowhead
			float sideLength = radius - arrowBaseRadius;

			// Starting and ending at the base centre closes the head. At scale 1 only the three
			// head points are drawn.
			bool extendFullLine = scale != 1;

			ConvexShape shape = new ConvexShape(brush);
			if (extendFullLine)
				shape.Point(arrowPos);
			shape.PointRadial(arrowPos, sideLength, arrowAngle + Maths.Radians(90));
			shape.PointRadial(arrowPos, sideLength, arrowAngle + Maths.Radians(0));
			shape.PointRadial(arrowPos, sideLength, arrowAngle + Maths.Radians(-90));
			if (extendFullLine)
				shape.Point(arrowPos);
			shape.Done();
		}

		/// <summary>
		///   Draw a circle
		/// </summary>
		/// <param name="position">Circle position on the XZ plane.</param>
		/// <param name="radius">Circle radius.</param>
		/// <param name="brush">Brush to use in drawing the circle.</param>
		internal static void CircleXz(Vector3 position, float radius, Brush brush) =>
			CircleArcXz(position, radius, 0, 2 * MathF.PI, brush);

		/// <summary>
		/// Draws an "cone"XZ.
		/// </summary>
		/// <param name="center">Hub of the cone.</param>
		/// <param name="radius">Cone curvature radius. 0 is a sharp triangle.</param>
		/// <param name="startRads">Start angle in world coordinates. Measured in radians from positive z.</param>
		/// <param name="endRads">End angle in world coordinates. Measured in radians from positive z.</param>
		/// <param name="brush">Lines or fill are set from the brush. Filling is specified by a thickness <= 0.</param>
		/// <param name="lines">Whether to draw lines.</param>
		internal static void ConeXz(Vector3 center, float radius, float startRads, float endRads, Brush brush,
			bool lines = true)
		{
			// With lines, the centre opens and closes the path so both straight edges are stroked.
			// Without lines, only the arc is drawn.
			ConvexShape shape = new ConvexShape(brush);
			if (lines) shape.Point(center);
			shape.Arc(center, radius, startRads, endRads);
			if (lines) shape.Point(center);
			shape.Done();
		}

		/// <summary>
		/// Draws a centered cone. Eg, directionRads = 0, angleRads = TAU/3 => a 120 degree cone facing vertically upwards.
		/// </summary>
		/// <param name="center">Hub of the cone.</param>
		/// <param name="radius">Cone curvature radius. 0 is a sharp triangle.</param>
		/// <param name="directionRads">Direction the cone should be facing, in radians from vertically upwards. Between -PI and PI.</param>
		/// <param name="angleRads">Total angle that the cone spans, in radians. Between 0 and TAU.</param>
		/// <param name="brush">Lines or fill are set from the brush. Filling is specified by a thickness <= 0</param>
		internal static void ConeCenteredXz(Vector3 center, float radius, float directionRads, float angleRads, Brush brush)
		{
			// For example, direction 0 and angle 2π/3 give −π/3..π/3.
			var startRads = directionRads - (angleRads / 2);
			var endRads = directionRads + (angleRads / 2);
			ConeXz(center, radius, startRads, endRads, brush);
		}

		/// <summary>
		///   Draw a circular arc.
		/// </summary>
		/// <param name="gamePos">Center position on the XZ plane.</param>
		/// <param name="radius">Radius.</param>
		/// <param name="startRads">Angle to start the arc.</param>
		/// <param name="endRads">Angle to end the arc.</param>
		/// <param name="brush">Brush to use in drawing the circle.</param>
		internal static void CircleArcXz(Vector3 gamePos, float radius, float startRads, float endRads, Brush brush)
		{
			ConvexShape shape = new ConvexShape(brush);
			shape.Arc(gamePos, radius, startRads, endRads);
			shape.Done();
		}

		/// <summary>
		/// Draws one line on the XZ plane from startPos to endPos.
		/// </summary>
		/// <param name="startPos">Start ground vertex.</param>
		/// <param name="endPos">End ground vertext.</param>
		/// <param name="brush">Lines or fill are set from the brush. Filling is specified by a thickness <= 0</param>
		internal static void Segment(Vector3 startPos, Vector3 endPos, Brush brush)
		{
			ConvexShape shape = new ConvexShape(brush);
			shape.Point(startPos);
			shape.Point(endPos);
			shape.Done();
		}

		/// <summary>
		/// Ranges are in degrees with start below end, so North straddles 0 as −45..45. An unlisted
		/// direction gives (0, 0), an empty range.
		/// </summary>
		internal static (int, int) GetAngleRangeForDirection(CardinalDirection d)
		{
			switch (d)
			{
				case CardinalDirection.North:
					return (-45, 45);
				case CardinalDirection.South:
					return (135, 225);
				case CardinalDirection.East:
					return (45, 135);
				case CardinalDirection.West:
					return (225, 315);
			}

			return (0, 0);
		}

		/// <summary>
		/// Returns the 45° slice mirrored across 0: slice [lo, hi] maps to [−hi, −lo] wrapped, e.g.
		/// 50 gives (270, 315). A boundary value takes the first branch that matches. Angles
		/// outside 0..360 fall through to (0, 0).
		/// </summary>
		internal static (int,int) GetEighthPieForAngle(float a) {
			if (Maths.InRange(a, 315, 360)){
				return (0, 45);
			}else if (Maths.InRange(a, 0, 45)){
				return (-45, 0);
			}else if (Maths.InRange(a, 45, 90)){
				return (270, 315);
			}else if (Maths.InRange(a, 90, 135)){
				return (225, 270);
			}else if (Maths.InRange(a, 135, 180)){
				return (180, 225);
			}else if (Maths.InRange(a, 180, 225)){
				return (135, 180);
			}else if (Maths.InRange(a, 225, 270)){
				return (90, 135);
			}else if (Maths.InRange(a, 270, 315)){
				return (45, 90);
			}

			return (0, 0);
		}
	}
}
