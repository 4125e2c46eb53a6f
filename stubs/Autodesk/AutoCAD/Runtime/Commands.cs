// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.Runtime): command registration attribute,
// command flags and the extension-application interface the host calls on load. Only what VelveLor uses.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>How a command runs (only the flags VelveLor uses).</summary>
    [Flags]
    public enum CommandFlags
    {
        Modal = 0,
    }

    /// <summary>Marks a method as a command the host runs when its name is typed.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed partial class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) : this(globalName, CommandFlags.Modal) { }

        public CommandMethodAttribute(string globalName, CommandFlags flags)
        {
            GlobalName = globalName;
            Flags = flags;
        }

        /// <summary>The name typed to run the command.</summary>
        public string GlobalName { get; }
        public CommandFlags Flags { get; }
    }

    /// <summary>A class the host creates when it loads the add-in; Initialize runs on load, Terminate on unload.</summary>
    public partial interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}
