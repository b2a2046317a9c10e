using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace SenseAlgorithmFSI.Tests
{
    internal static class MonoDesktop
    {
        /// <summary>
        /// Mono's Windows Forms reads the GTK+ 2 colour scheme unless the desktop is KDE; once OpenCvSharp's
        /// native library (linked with GTK+ 3) is loaded, that aborts the test process. The tests use both.
        /// </summary>
        [ModuleInitializer]
        internal static void Init() => Environment.SetEnvironmentVariable("DESKTOP_SESSION", "kde");
    }
}
