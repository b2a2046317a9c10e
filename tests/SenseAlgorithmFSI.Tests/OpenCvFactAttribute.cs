using System.Runtime.InteropServices;
using Xunit;

namespace SenseAlgorithmFSI.Tests
{
    /// <summary>A test that loads OpenCvSharp's native runtime, which exists for x86-64 only.</summary>
    public sealed class OpenCvFactAttribute : FactAttribute
    {
        public OpenCvFactAttribute()
        {
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                Skip = "OpenCvSharp's native runtime exists for x86-64 only; this processor is " + RuntimeInformation.ProcessArchitecture;
        }
    }
}
