// Stand-in for the Simple File Browser plugin (namespace SimpleFileBrowser, its 1.x API), a third-party
// Unity asset that no package registry serves. No dialog is drawn: the host answers the open dialog with
// a path or a cancel (FileBrowser.Answer). Success is true only for an existing file whose extension one
// of the filters allows; Result is then its full path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SimpleFileBrowser
{
    public static class FileBrowser
    {
        public class Filter
        {
            internal readonly string name;
            internal readonly string[] extensions;
            public Filter(string name, params string[] extensions) { this.name = name; this.extensions = extensions; }
        }

        static readonly List<Filter> filters = new List<Filter>();
        static bool answered;
        static string answer;

        public static bool Success { get; private set; }
        public static string Result { get; private set; }

        public static void SetFilters(bool showAllFilesFilter, params Filter[] newFilters)
        {
            filters.Clear();
            filters.AddRange(newFilters);
        }

        public static bool SetDefaultFilter(string defaultFilter) => filters.Any(f => f.extensions.Contains(defaultFilter));

        public static bool AddQuickLink(string name, string path, Sprite icon = null) => Directory.Exists(path);

        public static IEnumerator WaitForLoadDialog(bool folderMode = false, string initialPath = null, string title = "Load", string loadButtonText = "Select")
        {
            answered = false;
            Success = false;
            Result = null;
            while (!answered) yield return null;
            string ext = answer == null ? null : Path.GetExtension(answer).ToLowerInvariant();
            Success = answer != null && File.Exists(answer) && filters.Any(f => f.extensions.Contains(ext));
            Result = Success ? Path.GetFullPath(answer) : null;
        }

        /// <summary>Host entry: answers the open dialog with a path, or cancels it with null.</summary>
        public static void Answer(string path)
        {
            answer = path;
            answered = true;
        }
    }
}
