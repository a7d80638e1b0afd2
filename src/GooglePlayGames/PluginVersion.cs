namespace GooglePlayGames
{
    /// <summary>
    /// Version identifiers for the plugin to make it easier to track builds
    /// and compare users with and without the lateste code.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// The version of the code generated for Unity 4.6.
        /// </summary>
        public const string VersionKeyCPP = "00911";

        /// <summary>
        /// The version of the code generated for Unity 5.x.
        /// </summary>
        public const string VersionKeyU5 = "00915";

        /// <summary>
        /// The version of changes after the 2.7 release. This includes a patch
        /// to Security.cs for Mono 2.x compatibility issues.
        /// </summary>
        public const string VersionKey27Patch = "00927a";

        /// <summary>
        /// The version of changes after the 2.7 release and after jar resolution is working.
        /// </summary>
        public const string VersionKeyJarResolver = "00928";

        /// <summary>
        /// The version of changes with mandatory and increment able achievements.
        /// </summary>
        public const string VersionKeyNativeCRM = "00930";

        /// <summary>
        /// The version of the code that used JNI for fetching server auth code.
        /// </summary>
        public const string VersionKeyJNIStats = "00934";

        /// <summary>
        /// The version with the plugin using Unity for jarResolution.
        /// </summary>
        public const string VersionKeyJarResolverDLL = "00935";

        /// <summary>
        /// The version of changes with number corresponding to the release integer.
        /// The last two digits are reserved for internal releases/hotfixes.
        /// </summary>
        public const int VersionInt = 2358;

        /// <summary>
        /// The version of changes with number corresponding to the release string.
        /// The last two digits are reserved for internal releases/hotfixes.
        /// </summary>
        public const string VersionString = "0.9.36";

        /// <summary>
        /// The version of the code
        /// </summary>
        public const string VersionKey = "00936";

        /// <summary>
        /// The minimum supported gmscore version. It must match the manifest
        /// </summary>
        public const int MinGmsCoreVersionCode = 8487000;

        /// <summary>
        /// The play services version this plugin is compatible with.
        /// </summary>
        public const string PlayServicesVersionConstraint = "9+";
    }
}
