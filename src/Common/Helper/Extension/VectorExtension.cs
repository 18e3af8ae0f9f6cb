using System.Numerics;
using Dalamud.Game.ClientState.Objects.Types;

namespace Common.Helper.Extension
{
    public static class VectorExtension
    {
        /// <summary>
        /// The ground-plane part: X and Z.
        /// </summary>
        public static Vector2 ToVector2(this Vector3 v)
        {
            return new Vector2(v.X, v.Z);
        }

        extension(GameObject gameObject)
        {
            /// <summary>
            /// The object's position.
            /// </summary>
            public Vector3 Pos => gameObject.Position;
        }
    }
}
