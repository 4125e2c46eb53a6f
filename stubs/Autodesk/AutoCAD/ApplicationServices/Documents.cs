// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.ApplicationServices): the open drawings
// (DocumentCollection), a drawing window (Document) and its lock. Only what VelveLor, the host example and
// tests call.
// Stand-in hooks: DocumentCollection.AddDocument(Database, string) opens a drawing built in code;
// MdiActiveDocument is settable; Document.PendingCommands holds the strings SendStringToExecute queued, for the
// host example to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>The drawings open in the host.</summary>
    public sealed partial class DocumentCollection : IEnumerable
    {
        private readonly List<Document> documents = new List<Document>();
        private Document active;
        private int untitled;

        internal DocumentCollection() { }

        /// <summary>The active drawing (settable in the stand-in); the working database follows it.</summary>
        public Document MdiActiveDocument
        {
            get => active;
            set
            {
                if (value != null && !documents.Contains(value)) documents.Add(value);
                active = value;
                if (value != null) HostApplicationServices.WorkingDatabase = value.Database;
            }
        }

        /// <summary>The drawing the current command runs in (the active one in the stand-in).</summary>
        public Document CurrentDocument => active;

        public int Count => documents.Count;

        public IEnumerator GetEnumerator() => documents.GetEnumerator();

        /// <summary>Opens a drawing file (the stand-in's text format, read by Database.ReadDwgFile) and makes it active.</summary>
        public Document Open(string fileName, bool forReadOnly)
        {
            if (fileName == null) throw new ArgumentNullException(nameof(fileName));
            string full = Path.GetFullPath(fileName);
            if (!File.Exists(full)) throw new FileNotFoundException("Drawing not found", full);
            var db = new Database(false, true);
            db.ReadDwgFile(full, forReadOnly ? FileShare.Read : FileShare.ReadWrite, true, "");
            var doc = new Document(db, full);
            MdiActiveDocument = doc;
            return doc;
        }

        /// <summary>Stand-in hook: opens a drawing built in code as a document and makes it active.</summary>
        public Document AddDocument(Database db, string name = null)
        {
            if (db == null) throw new ArgumentNullException(nameof(db));
            var doc = new Document(db, name ?? ("Drawing" + (++untitled) + ".dwg"));
            MdiActiveDocument = doc;
            return doc;
        }
    }

    /// <summary>A drawing open in the host: its database and its command line (editor).</summary>
    public sealed partial class Document
    {
        /// <summary>Stand-in hook: strings given to SendStringToExecute, in order; the host example runs them.</summary>
        public static Queue<string> PendingCommands { get; } = new Queue<string>();

        internal Document(Database database, string name)
        {
            Database = database;
            Name = name;
            Editor = new Editor(this);
        }

        public Database Database { get; }
        public Editor Editor { get; }
        public string Name { get; }

        public Autodesk.AutoCAD.DatabaseServices.TransactionManager TransactionManager => Database.TransactionManager;

        /// <summary>The current view of the drawing window (as <see cref="EditorInput.Editor.GetCurrentView"/>).</summary>
        public ViewTableRecord GetCurrentView() => Editor.GetCurrentView();

        /// <summary>Locks the drawing for changes from a modeless dialog; dispose the lock to release it.</summary>
        public DocumentLock LockDocument() => new DocumentLock(this);

        /// <summary>Queues a command string as if typed (stand-in: into <see cref="PendingCommands"/>).</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));
            PendingCommands.Enqueue(command);
        }
    }

    /// <summary>A lock on a document; released when disposed.</summary>
    public sealed partial class DocumentLock : IDisposable
    {
        internal DocumentLock(Document document) { Document = document; }

        public Document Document { get; }

        public void Dispose() { }
    }
}
