using System.Net.Http.Json;
using System.Numerics;

namespace Common.Helper
{
    /// <summary>
    /// ErrorCode 0 with the points of the path, or -2 when no path came back.
    /// </summary>
    public record PathResponse(int ErrorCode, Vector3[] Result);

    public static class PathFindingHelper
    {
        /// <summary>
        /// The path-finding service; this machine unless set otherwise.
        /// </summary>
        public static string Url { get; set; } = "http://127.0.0.1:5000/path";

        /// <summary>
        /// Asks the service for a walkable path on the map from start to end. It answers with the
        /// points as [x, y, z] arrays.
        /// </summary>
        public static PathResponse Request(string mapName, Vector3 start, Vector3 end)
        {
            try
            {
                using var client = new HttpClient();
                var request = new { mapName, start = new[] { start.X, start.Y, start.Z }, end = new[] { end.X, end.Y, end.Z } };
                var reply = client.PostAsJsonAsync(Url, request).Result.EnsureSuccessStatusCode();
                var points = reply.Content.ReadFromJsonAsync<float[][]>().Result;
                if (points is { Length: > 0 })
                {
                    return new PathResponse(0, points.Select(p => new Vector3(p[0], p[1], p[2])).ToArray());
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
            return new PathResponse(-2, Array.Empty<Vector3>());
        }
    }
}
