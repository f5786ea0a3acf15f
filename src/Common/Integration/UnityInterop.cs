/*
 * Static registry of platform service implementations: bridge, store, share, social and
 * notifications. Each property stays null until its Register method is called, and a later call
 * replaces the earlier implementation. Code must register a service before anything reads its
 * property.
 */
namespace PelroNia.Common.Integration
{
    public static class UnityInterop
    {
        public enum Platform
        {
            Android,
            IOS,
            Other
        }

        public enum AdType
        {
            Short,
            Long
        }

        /// <summary>
        /// The setters are private, so the Register methods are the only way to assign these
        /// properties.
        /// </summary>
        public static IUnityBridge Bridge { get; private set; }

        public static IUnityStore Store { get; private set; }

        public static IUnityShare Share { get; private set; }
        public static IUnitySocial Social { get; private set; }
        public static IUnityNotifications Notifications { get; private set; }

        public static void RegisterUnityBridge(IUnityBridge unityBridge)
        {
            Bridge = unityBridge;
        }

        public static void RegisterStore(IUnityStore unityStore)
        {
            Store = unityStore;
        }

        public static void RegisterShare(IUnityShare unityShare)
        {
            Share = unityShare;
        }

        public static void RegisterSocial(IUnitySocial unitySocial)
        {
            Social = unitySocial;
        }

        public static void RegisterNotifications(IUnityNotifications unityNotifications)
        {
            Notifications = unityNotifications;
        }
    }
}
