using System.Numerics;
using Common.Helper;
using Common.Helper.Extension;
using ECommons.DalamudServices;
using ImGuiNET;

namespace AEAssist.MeleePos
{
    /// <summary>
    ///   Takes world positions and passes them to the ImGui path functions to form a convex shape, finished with Done(),
    ///   which strokes or fills the path with the brush.
    ///   CullObject stays true while none of the points is on screen, such that the object can be culled
    /// </summary>
    internal struct ConvexShape
    {
        internal readonly ImDrawListPtr DrawList;
        internal bool CullObject;
        private Brush brush;

        internal ConvexShape(Brush brush) {
            CullObject = true;
            this.brush = brush;
            this.DrawList = ImGui.GetWindowDrawList() ;
        }

        /// <summary>
        /// Off-screen points still join the path so the vertex order holds. Only an on-screen point
        /// clears CullObject.
        /// </summary>
        internal void Point(Vector3 worldPos) {
            bool isOnScreen = Svc.GameGui.WorldToScreen(worldPos, out Vector2 screenPos);
            DrawList.PathLineTo(screenPos);

            if (!isOnScreen)
                return;

            CullObject = false;
        }

        /// <summary>
        /// Angle 0 points along +Z and turns toward +X. For example, radius 2 at π/2 gives (X + 2,
        /// Y, Z).
        /// </summary>
        internal void PointRadial(Vector3 center, float radius, float radians) => Point(new Vector3(center.X + radius * (float)Math.Sin(radians), center.Y, center.Z + radius * (float)Math.Cos(radians)));


        /// <summary>
        /// Adds segments + 1 points so both ends are included. For example, 4 segments over 0..π
        /// give 5 points π/4 apart.
        /// </summary>
        internal void Arc(Vector3 center, float radius, float startRads, float endRads) {
            int segments = Maths.ArcSegments(startRads, endRads);
            float segRad = (endRads - startRads) / segments;
            for (int i = 0; i < segments + 1; i++) PointRadial(center, radius, startRads + segRad * i);
        }

        /// <summary>
        /// Draws straight onto the list, not the path, and the radius is in screen pixels rather
        /// than world units.
        /// </summary>
        internal void SolidCircle(Vector3 center, float radius, Vector4 color) {
            bool isOnScreen = Svc.GameGui.WorldToScreen(center, out Vector2 screenPos);

            if (!isOnScreen)
                return;

            DrawList.AddCircleFilled(screenPos, radius, ImGui.GetColorU32(color));
            CullObject = false;
        }

        /// <summary>
        /// PathClear runs even when culled, so no points carry over into the next shape.
        /// </summary>
        internal void Done() {
            ImDrawListPtr list = DrawList;

            if (!CullObject) {
                if (brush.HasFill()) {
                    list.PathFillConvex(ImGui.GetColorU32(brush.Color));
                } else {
                    list.PathStroke(ImGui.GetColorU32(brush.Color), default, brush.Thickness);
                }
            }

            list.PathClear();
        }
    }
}
