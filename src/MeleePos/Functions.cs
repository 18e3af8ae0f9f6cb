/*
 * Draws melee-position markers around a battle NPC. A cardinal direction becomes a 90-degree cone
 * whose angles are relative to the NPC's facing and are passed to DrawFunctions.ActorConeXz.
 * DrawCircle instead strokes a full circle around the NPC's position.
 */
using Common.Define;
using System.Numerics;
using Common.Enum;
using Common.Helper;
using Common.Helper.Extension;
using FFXIVClientStructs.FFXIV.Client.Game.Object;
using Dalamud.Game.ClientState.Objects.Types;
using ImGuiNET;

namespace AEAssist.MeleePos
{
	public static class Functions
	{
		/// <summary>
		/// ActorConeXz adds these angles to the NPC's rotation. South covers 135–225 degrees, East
		/// 225–315 and West 45–135. North draws nothing, and any other enum value throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		internal static void DrawAnticipatedPos(BattleNpc bnpc, CardinalDirection direction, Brush brush, float radius)
		{
			switch (direction)
			{
				case CardinalDirection.North:
					break;
				case CardinalDirection.South:
					DrawFunctions.ActorConeXz(bnpc, radius, Maths.Radians(135), Maths.Radians(225), brush);
					break;
				case CardinalDirection.East:
					DrawFunctions.ActorConeXz(bnpc, radius, Maths.Radians(225), Maths.Radians(315), brush);
					break;
				case CardinalDirection.West:
					DrawFunctions.ActorConeXz(bnpc, radius, Maths.Radians(45), Maths.Radians(135), brush);
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
			}
		}

		/// <summary>
		/// The range comes from GetAngleRangeForDirection, and the radius is scaled by percent:
		/// radius 3 with percent 0.5 gives a 1.5 cone. An unmapped direction yields (0, 0), a
		/// zero-width cone.
		/// </summary>
		internal static void DrawCurrentPos(BattleNpc bnpc, CardinalDirection cardinalDirection, Brush brush,Brush borderBrush, float radius, float percent)
		{
			var direction = Maths.GetAngle(bnpc);
			(int, int) directionRange = DrawFunctions.GetAngleRangeForDirection(cardinalDirection);
			
			DrawFunctions.ActorConeXz(bnpc, radius * percent, 
				Maths.Radians(directionRange.Item1),
				Maths.Radians(directionRange.Item2), brush);

		}
		internal static void DrawCircle(BattleNpc bnpc, Brush brush, float radius)
		{
			var shape = new ConvexShape(brush);
			// Arc only adds points to the window draw list's path. The stroke below draws them,
			// and PathClear empties the path for the next shape.
			shape.Arc(bnpc.Position, radius, 0, Maths.Radians(360));

			ImDrawListPtr list = ImGui.GetWindowDrawList();
			list.PathStroke(ImGui.GetColorU32(brush.Color), default, brush.Thickness);
			list.PathClear();
		}
	}
}
