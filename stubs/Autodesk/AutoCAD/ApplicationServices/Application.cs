// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.ApplicationServices[.Core].Application): the
// application object of the CAD host. Only what VelveLor (and the host example, tests) call.
// Stand-in hooks: Core.Application.RaiseIdle() raises Idle; ApplicationServices.Application
// .GetObjectContextMenuExtensions(RXClass) lists the object context menus added for a class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    /// <summary>The host application (core part): documents, Idle, dialogs, system variables.</summary>
    public static partial class Application
    {
        private static readonly DocumentCollection documentManager = new DocumentCollection();

        private static readonly Dictionary<string, object> systemVariables =
            new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                // Main customization file, without its extension (the stand-in creates it on first load).
                ["MENUNAME"] = DefaultMenuName(),
            };

        /// <summary>The open drawings.</summary>
        public static DocumentCollection DocumentManager => documentManager;

        /// <summary>Raised when the host has nothing to do (stand-in: raised by <see cref="RaiseIdle"/>).</summary>
        public static event EventHandler Idle;

        /// <summary>Stand-in hook: the host example (and tests) raise the Idle event with this.</summary>
        public static void RaiseIdle() => Idle?.Invoke(null, EventArgs.Empty);

        /// <summary>Shows a form modally, as the host does: <c>form.ShowDialog()</c>.</summary>
        public static DialogResult ShowModalDialog(Form formToShow) => formToShow.ShowDialog();

        /// <summary>Shows a form modeless, as the host does: <c>form.Show()</c>.</summary>
        public static void ShowModelessDialog(Form formToShow) => formToShow.Show();

        /// <summary>The host's alert box; the stand-in writes the message to standard output.</summary>
        public static void ShowAlertDialog(string message) => Console.Out.WriteLine(message);

        /// <summary>Reads a system variable; an unknown name fails as in the host.</summary>
        public static object GetSystemVariable(string name)
        {
            if (name != null && systemVariables.TryGetValue(name, out object value)) return value;
            throw new ArgumentException("eInvalidInput: unknown system variable " + name, nameof(name));
        }

        /// <summary>Sets a system variable (the stand-in keeps any name it is given).</summary>
        public static void SetSystemVariable(string name, object value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("eInvalidInput", nameof(name));
            systemVariables[name] = value;
        }

        /// <summary>Default MENUNAME: "acad" in a user folder of the stand-in host.</summary>
        private static string DefaultMenuName()
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(root)) root = Path.GetTempPath();
            return Path.Combine(root, "VelveLorHost", "Support", "acad");
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>The host application (user-interface part); forwards to <see cref="Core.Application"/>.</summary>
    public static partial class Application
    {
        // One RXClass instance per managed type, so the class itself is the key.
        private static readonly Dictionary<RXClass, List<ContextMenuExtension>> objectContextMenus =
            new Dictionary<RXClass, List<ContextMenuExtension>>();

        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;

        public static event EventHandler Idle
        {
            add => Core.Application.Idle += value;
            remove => Core.Application.Idle -= value;
        }

        /// <summary>Stand-in hook: raises Idle (same as <see cref="Core.Application.RaiseIdle"/>).</summary>
        public static void RaiseIdle() => Core.Application.RaiseIdle();

        public static DialogResult ShowModalDialog(Form formToShow) => Core.Application.ShowModalDialog(formToShow);

        public static void ShowModelessDialog(Form formToShow) => Core.Application.ShowModelessDialog(formToShow);

        public static void ShowAlertDialog(string message) => Core.Application.ShowAlertDialog(message);

        public static object GetSystemVariable(string name) => Core.Application.GetSystemVariable(name);

        public static void SetSystemVariable(string name, object value) => Core.Application.SetSystemVariable(name, value);

        /// <summary>Adds a context menu shown when objects of the class are right-clicked.</summary>
        public static void AddObjectContextMenuExtension(RXClass rxClass, ContextMenuExtension extension)
        {
            if (rxClass == null) throw new ArgumentNullException(nameof(rxClass));
            if (extension == null) throw new ArgumentNullException(nameof(extension));
            if (!objectContextMenus.TryGetValue(rxClass, out var list))
                objectContextMenus[rxClass] = list = new List<ContextMenuExtension>();
            if (!list.Contains(extension)) list.Add(extension);
        }

        /// <summary>Removes a context menu added with <see cref="AddObjectContextMenuExtension"/>.</summary>
        public static void RemoveObjectContextMenuExtension(RXClass rxClass, ContextMenuExtension extension)
        {
            if (rxClass == null) throw new ArgumentNullException(nameof(rxClass));
            if (extension == null) throw new ArgumentNullException(nameof(extension));
            if (objectContextMenus.TryGetValue(rxClass, out var list)) list.Remove(extension);
        }

        /// <summary>Stand-in hook: the context menus added for objects of the class (host and tests open and click them).</summary>
        public static IList<ContextMenuExtension> GetObjectContextMenuExtensions(RXClass rxClass)
        {
            if (rxClass != null && objectContextMenus.TryGetValue(rxClass, out var list))
                return list.AsReadOnly();
            return new List<ContextMenuExtension>().AsReadOnly();
        }
    }
}
