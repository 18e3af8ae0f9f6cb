using Dalamud.Game.ClientState.Objects.SubKinds;
using ECommons.DalamudServices;

namespace Common
{
    /// <summary>
    /// Holds one instance per interface. The start registers each memory reader here, and combat
    /// routines reach them through Get.
    /// </summary>
    public static class Core
    {
        private static readonly Dictionary<Type, object> Instances = new();

        /// <summary>
        /// A second registration of the same interface replaces the first.
        /// </summary>
        public static void RegisterInstance<T>(T instance) where T : class
        {
            Instances[typeof(T)] = instance;
        }

        public static T Get<T>()
        {
            return (T)Instances[typeof(T)];
        }

        /// <summary>
        /// The local player. Only valid while one is logged in.
        /// </summary>
        public static PlayerCharacter Me => Svc.ClientState.LocalPlayer!;
    }

    public static class Share
    {
        /// <summary>
        /// The licence level, 0 unless a licence sets it.
        /// </summary>
        public static int KeyLevel { get; internal set; }
    }
}
