using System.Numerics;
using Dalamud.Game.ClientState.Objects.Types;

namespace Common.Helper
{
    public static class Maths
    {
        public static float Radians(float degrees)
        {
            return degrees * MathF.PI / 180;
        }

        /// <summary>
        /// One segment per 5 degrees of the arc, and at least one.
        /// </summary>
        public static int ArcSegments(float startRads, float endRads)
        {
            return Math.Max(1, (int)MathF.Ceiling(MathF.Abs(endRads - startRads) / Radians(5)));
        }

        /// <summary>
        /// Both ends are inside.
        /// </summary>
        public static bool InRange(float value, float min, float max)
        {
            return value >= min && value <= max;
        }

        /// <summary>
        /// The player's angle around the target from the way it faces, in degrees 0..360: 0 in
        /// front, 180 behind. Angles run the same way as the target's rotation.
        /// </summary>
        public static float GetAngle(GameObject target)
        {
            var offset = Core.Me.Position - target.Position;
            var degrees = (MathF.Atan2(offset.X, offset.Z) - target.Rotation) * 180 / MathF.PI;
            return (degrees % 360 + 360) % 360;
        }
    }

    public static class MathHelper
    {
        /// <summary>
        /// Turns the point around the origin on the XZ plane, the same way as PointRadial's angles.
        /// </summary>
        public static Vector3 RotateWorldPoint(Vector3 origin, float angle, Vector3 point)
        {
            var offset = point - origin;
            var (sin, cos) = MathF.SinCos(angle);
            return new Vector3(origin.X + offset.X * cos + offset.Z * sin, point.Y, origin.Z - offset.X * sin + offset.Z * cos);
        }
    }
}
