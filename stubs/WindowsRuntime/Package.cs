// Stand-in for the Windows Runtime's Windows.ApplicationModel.Package, which no package served here
// offers for .NET Framework. It behaves as Windows does for a program without package identity, as the
// programs here are: Package.Current throws.
using System;

namespace Windows.ApplicationModel
{
    public sealed class Package
    {
        public static Package Current
        {
            get { throw new InvalidOperationException("The process has no package identity."); }
        }

        public PackageId Id { get; }
    }

    public sealed class PackageId
    {
        public PackageVersion Version { get; }
    }

    public struct PackageVersion
    {
        public ushort Major;
        public ushort Minor;
        public ushort Build;
        public ushort Revision;
    }
}
