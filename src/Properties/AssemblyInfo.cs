using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("GrassTrack")]
[assembly: Guid("6f1d2b3c-8a4e-4c52-9b7d-2e5f0a1c3d47")]
[assembly: InternalsVisibleTo("GrassTrack.Tests")]
