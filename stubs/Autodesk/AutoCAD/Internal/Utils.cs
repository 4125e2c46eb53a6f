// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.Internal): the host utility that tells whether a
// command name is registered. The stand-in host is Civil 3D, so its commands (e.g. AeccToolSpace) are there.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Internal
{
    /// <summary>What kind of command a name is registered as.</summary>
    [Flags]
    public enum CommandTypeFlags
    {
        NoneCmd = 0,
        ARXCmd = 2,
    }

    public static partial class Utils
    {
        // Commands registered by the host's loaded applications (Civil 3D).
        private static readonly HashSet<string> applicationCommands = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "AeccToolSpace",
        };

        /// <summary>The kind of command the name is registered as, or NoneCmd.</summary>
        public static CommandTypeFlags IsCommandNameInUse(string name)
        {
            if (string.IsNullOrEmpty(name)) return CommandTypeFlags.NoneCmd;
            name = name.TrimStart('_', '.');
            if (applicationCommands.Contains(name)) return CommandTypeFlags.ARXCmd;
            return CommandTypeFlags.NoneCmd;
        }
    }
}
