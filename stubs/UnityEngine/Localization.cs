// Stand-in for Unity's Localization package, not the package: locales and asset tables are read
// from Localization.txt beside the program at the end of the first frame, and the first locale is
// selected. A LocalizedAsset loads the entry of its table for the selected locale and raises
// AssetChanged, and again when the selected locale changes. Video entries are blank placeholder
// clips.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Video;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    internal sealed class Operation
    {
        internal bool done;
    }

    public struct AsyncOperationHandle<TObject> : IYieldWait
    {
        private readonly Operation operation;

        internal AsyncOperationHandle(Operation operation)
        {
            this.operation = operation;
        }

        public bool IsDone => operation.done;

        bool IYieldWait.Done => IsDone;
    }
}

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string code)
        {
            Code = code;
        }

        public string Code { get; }

        public override string ToString() => Code;
    }

    public class Locale
    {
        internal Locale(string code, string name)
        {
            Identifier = new LocaleIdentifier(code);
            LocaleName = name;
        }

        public LocaleIdentifier Identifier { get; }

        public string LocaleName { get; }
    }

    internal interface ILocalizedAsset
    {
        void Refresh();
    }

    public class LocalizedAsset<TObject> : ILocalizedAsset where TObject : Object
    {
        public delegate void ChangeHandler(TObject value);

        private ChangeHandler handlers;

        public string TableReference { get; set; }

        public string TableEntryReference { get; set; }

        public event ChangeHandler AssetChanged
        {
            add
            {
                // Adding a handler only registers the asset for locale changes. Unity's
                // LocalizedAsset starts loading when its first handler is added, while here
                // nothing loads until LoadAssetAsync is called or the selected locale changes.
                handlers += value;
                Settings.LocalizationSettings.assets.Add(this);
            }
            remove
            {
                handlers -= value;
                if (handlers == null) Settings.LocalizationSettings.assets.Remove(this);
            }
        }

        public AsyncOperationHandle<TObject> LoadAssetAsync()
        {
            var asset = Settings.LocalizationSettings.Find(TableReference, TableEntryReference) as TObject;
            handlers?.Invoke(asset);
            // The lookup and the handler calls happen before this returns, so the handle is
            // already done. Unity's load can still be running when the handle comes back.
            return new AsyncOperationHandle<TObject>(new Operation { done = true });
        }

        void ILocalizedAsset.Refresh()
        {
            if (!string.IsNullOrEmpty(TableReference) && !string.IsNullOrEmpty(TableEntryReference)) LoadAssetAsync();
        }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
    }

    public class LocalizationSettings
    {
        internal static readonly HashSet<ILocalizedAsset> assets = new HashSet<ILocalizedAsset>();
        private static readonly Dictionary<(string table, string key, string locale), Object> entries = new Dictionary<(string, string, string), Object>();
        private static Operation initialization;
        private static Locale selected;

        public static LocalizationSettings Instance { get; } = new LocalizationSettings();

        public static AsyncOperationHandle<LocalizationSettings> InitializationOperation => new AsyncOperationHandle<LocalizationSettings>(initialization);

        public static LocalesProvider AvailableLocales { get; private set; } = new LocalesProvider();

        public static Locale SelectedLocale
        {
            get => selected;
            set
            {
                if (selected == value) return;
                selected = value;
                foreach (ILocalizedAsset asset in new List<ILocalizedAsset>(assets)) Engine.Run(asset.Refresh);
            }
        }

        internal static Object Find(string table, string key) =>
            selected != null && entries.TryGetValue((table, key, selected.Identifier.Code), out Object asset) ? asset : null;

        internal static void Reset()
        {
            assets.Clear();
            entries.Clear();
            AvailableLocales = new LocalesProvider();
            selected = null;
            initialization = new Operation();
        }

        internal static void CompleteInitialization()
        {
            if (initialization.done) return;
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Localization.txt")))
            {
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] cells = line.Split('\t');
                if (cells[0] == "locale")
                {
                    AvailableLocales.Locales.Add(new Locale(cells[1], cells[2]));
                }
                else
                {
                    entries[(cells[0], cells[1], cells[2])] = new VideoClip(cells[3], double.Parse(cells[4], System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            selected = AvailableLocales.Locales[0];
            initialization.done = true;
        }
    }
}
