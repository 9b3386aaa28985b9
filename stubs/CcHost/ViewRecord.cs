/*
 * STAND-IN for the version-control host: the record of one view, a small text file (.ccview) at
 * the view's root. Its head gives the view (kind, tag, ucm, disconnected); each [path] section
 * gives one element, by its path relative to the root. The README documents the syntax.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CcVsiInterfaces.Interop;

namespace CcHost
{
    public class ViewRecord
    {
        public const string FileName = ".ccview";

        public string Root { get; private set; }
        public Dictionary<string, string> View { get; } = new Dictionary<string, string>();
        /// <summary>The elements by path relative to the root, '/' between names.</summary>
        public SortedDictionary<string, Dictionary<string, string>> Elements { get; } =
            new SortedDictionary<string, Dictionary<string, string>>(StringComparer.Ordinal);
        public DateTime LoadedWriteTime { get; private set; }

        /// <summary>The view root holding path: the nearest folder, path itself included, with a record.</summary>
        public static string FindRoot(string path)
        {
            string dir = Path.GetFullPath(path);
            while (dir != null && !File.Exists(Path.Combine(dir, FileName)))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        public static ViewRecord Load(string root)
        {
            ViewRecord record = new ViewRecord { Root = root };
            string file = Path.Combine(root, FileName);
            record.LoadedWriteTime = File.GetLastWriteTimeUtc(file);
            Dictionary<string, string> section = record.View;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = new Dictionary<string, string>();
                    record.Elements[line.Substring(1, line.Length - 2).Trim().Trim('/')] = section;
                    continue;
                }
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    section[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
            return record;
        }

        public void Save()
        {
            StringBuilder text = new StringBuilder();
            append(text, View);
            foreach (KeyValuePair<string, Dictionary<string, string>> element in Elements)
            {
                text.Append('\n').Append('[').Append(element.Key).Append("]\n");
                append(text, element.Value);
            }
            string file = Path.Combine(Root, FileName);
            File.WriteAllText(file, text.ToString());
            LoadedWriteTime = File.GetLastWriteTimeUtc(file);
        }

        private static void append(StringBuilder text, Dictionary<string, string> section)
        {
            foreach (KeyValuePair<string, string> field in section)
            {
                if (field.Value.Length > 0)
                {
                    text.Append(field.Key).Append(" = ").Append(field.Value).Append('\n');
                }
            }
        }

        public static string Get(Dictionary<string, string> section, string key)
        {
            string value;
            return section != null && section.TryGetValue(key, out value) ? value : "";
        }

        public static bool IsYes(Dictionary<string, string> section, string key)
        {
            string value = Get(section, key).ToLowerInvariant();
            return value == "yes" || value == "true";
        }

        public VSI_VIEW_TYPE ViewType
        {
            get
            {
                switch (Get(View, "kind").ToLowerInvariant())
                {
                    case "dynamic": return VSI_VIEW_TYPE.VSI_VIEW_TYPE_DYNAMIC;
                    case "snapshot": return VSI_VIEW_TYPE.VSI_VIEW_TYPE_SNAPSHOT;
                    case "web": return VSI_VIEW_TYPE.VSI_VIEW_TYPE_WEB;
                    case "dynamic web": return VSI_VIEW_TYPE.VSI_VIEW_TYPE_DYNAMIC_WEB;
                    case "automatic": return VSI_VIEW_TYPE.VSI_VIEW_TYPE_AUTOMATIC;
                    default: return VSI_VIEW_TYPE.VSI_VIEW_TYPE_INVALID;
                }
            }
        }

        public bool IsWan
        {
            get { return ViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_WEB || ViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_DYNAMIC_WEB; }
        }

        /// <summary>The path of fullPath relative to the root, '/' between names.</summary>
        public string Relative(string fullPath)
        {
            string relative = Path.GetFullPath(fullPath).Substring(Root.Length).Replace(Path.DirectorySeparatorChar, '/');
            return relative.Trim('/');
        }
    }
}
